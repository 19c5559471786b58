using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    [CollectionDefinition("portal")]
    public class PortalCollection : ICollectionFixture<PortalHost>
    {
    }

    [Collection("portal")]
    public class PortalTests
    {
        private const string Grid = "ASPxGridView1";
        private readonly PortalHost host;

        public PortalTests(PortalHost host)
        {
            this.host = host;
        }

        private static string[] Keys(Browser browser)
        {
            return Regex.Matches(browser.Html, "name=\"ASPxGridView1\\$Select\" value=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static Browser Save(Browser browser, string command, params (string Field, string Value)[] values)
        {
            browser.Command(Grid, command);
            return browser.Command(Grid, "Update", values.Select(v => (Grid + "$Edit$" + v.Field, v.Value)).ToArray());
        }

        /// <summary>
        ///     Adds two rows, edits one, deletes one with its command and one through the selection, and returns the page.
        /// </summary>
        private Browser KeepTable(string page, string deletedMessage, params (string Field, string Value)[] row)
        {
            Browser browser = new Browser().SignIn(page, "admin", "admin");
            Assert.Empty(Keys(browser));

            Save(browser, "New", row);
            Save(browser, "New", row.Select(v => v.Field == "Name" ? (v.Field, "Segunda") : v).ToArray());
            string[] keys = Keys(browser);
            Assert.Equal(2, keys.Length);
            Assert.Contains("Segunda", browser.Html);

            Save(browser, "Edit:" + keys[0], row.Select(v => v.Field == "Name" ? (v.Field, "Editada") : v).ToArray());
            Assert.Contains("Editada", browser.Html);
            browser.Command(Grid, "Delete:" + keys[1]);
            Assert.Equal(new[] { keys[0] }, Keys(browser));

            browser.Command("", "", (Grid + "$Select", keys[0]), ("ASPxButtonDelete", "Eliminar selecionados"));
            Assert.Empty(Keys(browser));
            Assert.Contains(deletedMessage, browser.Html);
            return browser;
        }

        [Fact]
        public void Skills()
        {
            Browser browser = KeepTable("/AuxiliaryTables/Skills.aspx", "Competências: eliminado com sucesso.", ("Name", "Primeira"));
            Save(browser, "New", ("Name", ""));
            Assert.Contains("O campo 'Nome' é obrigatório.", browser.Html);
        }

        [Fact]
        public void OperationalRequirements()
        {
            KeepTable("/AuxiliaryTables/OperationalRequirements.aspx", "Requisito operacional: eliminado com sucesso.", ("Name", "Primeira"));
        }

        [Fact]
        public void ProfessionalCategoriesKeepTheirEditedCode()
        {
            Browser browser = KeepTable("/AuxiliaryTables/ProfessionalCategory.aspx", "Categorias profissionais: eliminado com sucesso.", ("Code", "C1"), ("Name", "Primeira"));
            Save(browser, "New", ("Code", "C1"), ("Name", "Primeira"));
            Save(browser, "Edit:" + Keys(browser).Single(), ("Code", "C2"), ("Name", "Primeira"));
            Assert.Contains("<td>C2</td>", browser.Html);
            Assert.Equal("C2", host.Database().AuxiliarTables.CareerFunctions.Single().Code);
        }

        [Fact]
        public void Contracts()
        {
            KeepTable("/AuxiliaryTables/Contracts.aspx", "Contratos: eliminado com sucesso.", ("Name", "Primeira"));
        }

        [Fact]
        public void QualificationsKeepTheDefaultHidden()
        {
            Browser browser = KeepTable("/AuxiliaryTables/Qualifications.aspx", "Habilitações: eliminado com sucesso.", ("Name", "Primeira"), ("Description", "D"));
            browser.Command("", "", (Grid + "$Select", Oids.idAcademicDegree.ToString()), ("ASPxButtonDelete", "Eliminar selecionados"));
            Assert.DoesNotContain(Oids.idAcademicDegree.ToString(), browser.Html);
            Assert.Contains(host.Database().AuxiliarTables.AcademicDegrees, a => a.IdAcademicDegree == Oids.idAcademicDegree);
        }

        [Fact]
        public void CitiesKeepTheDefaultHiddenAlsoInTheirExport()
        {
            Browser browser = KeepTable("/AuxiliaryTables/Cities.aspx", "Cidade de trabalho: eliminado com sucesso.", ("Name", "Primeira"));
            browser.Command("", "", (Grid + "$Select", Oids.idCity.ToString()), ("ASPxButtonDelete", "Eliminar selecionados"));
            Assert.DoesNotContain(Oids.idCity.ToString(), browser.Html);
            Assert.Contains(host.Database().AuxiliarTables.Cities, c => c.IdCity == Oids.idCity);

            Save(browser, "New", ("Name", "Exportada"));
            browser.Post(new Dictionary<string, string> { ["btnExport$ButtonExport"] = "Exportar" });
            Assert.Equal("attachment; filename=Cities.csv", browser.Response.Content.Headers.GetValues("Content-Disposition").Single());
            Assert.Equal(new[] { "\"Nome\"", "\"Exportada\"" }, browser.Html.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void ContingentsAskForTheirRequiredFields()
        {
            Browser browser = KeepTable("/AuxiliaryTables/Contingents.aspx", "Contingentes: eliminado com sucesso.",
                ("Name", "Primeira"), ("FixedValue", "2"), ("CalcValues", "1"), ("DaysOrHours", "1"), ("Period", "1"));
            Save(browser, "New", ("Name", "Sem valores"));
            foreach (string field in new[] { "Valor fixo", "Tipo cálculos", "Dias ou horas", "Periodo" })
                Assert.Contains($"O campo '{field}' é obrigatório.", browser.Html);
            Assert.Contains("<option value=\"6\">Sem validade</option>", browser.Html);
        }

        [Fact]
        public void VisitorWithoutSessionIsSentToSignIn()
        {
            Browser browser = new Browser().Get("/AuxiliaryTables/Skills.aspx");
            Assert.EndsWith("/Login.aspx?ReturnUrl=%2fAuxiliaryTables%2fSkills.aspx", browser.Response.RequestMessage.RequestUri.ToString());
        }

        [Fact]
        public void SignInRefusesAWrongOrEmptyPassword()
        {
            foreach (string password in new[] { "errada", "" })
            {
                Browser browser = new Browser().SignIn("/AuxiliaryTables/Skills.aspx", "admin", password);
                Assert.Contains("Utilizador ou palavra-passe inválidos.", browser.Html);
                Assert.Contains("/Login.aspx", browser.Response.RequestMessage.RequestUri.ToString());
            }
        }

        [Fact]
        public void SignInReturnsOnlyToAPageOfThePortal()
        {
            Browser browser = new Browser().SignIn("/Login.aspx?ReturnUrl=" + WebUtility.UrlEncode("http://example.org/"), "admin", "admin");
            Assert.StartsWith(PortalHost.Url + "/Login.aspx", browser.Response.RequestMessage.RequestUri.ToString());
            Assert.Contains(Grid, browser.Get("/AuxiliaryTables/Skills.aspx").Html);
        }

        [Fact]
        public void UserGetsOnlyThePagesAndCommandsOfItsRole()
        {
            Logic database = host.Database();
            Guid employee = Guid.NewGuid();
            TestDatabase.Execute(database, @"INSERT INTO Employees (idEmployees, number, name, idDepartment) VALUES (@E, 2, 'Ana', '623e6c22-5f51-469d-851e-818b95d5bf33');
                INSERT INTO Users (idUsers, idEmployees, username, password) VALUES (@U, @E, 'ana', @P);
                INSERT INTO UsersRoles (idUsersRoles, idUsers, idRoles) VALUES (@UR, @U, @R);
                INSERT INTO FunctionsRoles (idFunctionsRoles, idFunctions, idRoles) VALUES (@F1, @Read, @R), (@F2, @Create, @R), (@F3, @Update, @R)",
                new { E = employee, U = Guid.NewGuid(), P = SharedUtils.GetMd5Hash("ana"), UR = Guid.NewGuid(), R = Oids.idRolesEmployee, F1 = Guid.NewGuid(), F2 = Guid.NewGuid(), F3 = Guid.NewGuid(),
                    Read = Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkills, Create = Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsCreate, Update = Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsUpdate });

            Browser browser = new Browser().SignIn("/AuxiliaryTables/Cities.aspx", "ana", "ana");

            Assert.Equal(HttpStatusCode.Forbidden, browser.Response.StatusCode);
            Assert.DoesNotContain(Grid, browser.Html);

            browser = new Browser().SignIn("/AuxiliaryTables/Skills.aspx", "ana", "ana");
            Save(browser, "New", ("Name", "Da Ana"));
            string key = Keys(browser).Single();
            Save(browser, "Edit:" + key, ("Name", "Editada"));
            Assert.Contains("Editada", browser.Html);
            Assert.DoesNotContain("Eliminar", browser.Html);
            browser.Command(Grid, "Delete:" + key);
            browser.Get("/AuxiliaryTables/Skills.aspx").Command("", "", (Grid + "$Select", key), ("ASPxButtonDelete", "Eliminar selecionados"));
            Assert.Contains(host.Database().AuxiliarTables.Skills, s => s.IdSkill.ToString() == key);
            TestDatabase.Execute(database, "DELETE FROM Skills");
        }
    }
}
