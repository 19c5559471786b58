using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dapper;
using Xunit;

namespace time.track.tests
{
    public class DesktopTests
    {
        /// <summary>
        ///     Under Xvfb: the program starts on the database, a second instance is turned away, and the licence's
        ///     registration dialog is answered with Activate, which the activation service refuses, so the FREE version ends the run.
        /// </summary>
        [Fact]
        public void StartRunsTheStartUpStepsAndStopsAtTheLicence()
        {
            string exe = TestDatabase.RepositoryPath("004_OFPHANCAGLMHOFIHONKCFGEKFOLEGPBC", "bin", "Debug", "net48", "time.track.exe");
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "timetrack-desktop-" + Guid.NewGuid())).FullName;
            var logic = new time.track.logic.Logic("", "", "Data Source=" + Path.Combine(folder, "timetrack.db"), false, "", "pt_PT", "");
            TestDatabase.Execute(logic, @"INSERT INTO Devices (idDevices, name, type) VALUES ('11111111-1111-1111-1111-111111111111', 'Entrada', '8ee29a9c-3c15-434b-a35b-41405b338530');
                INSERT INTO Users (idUsers, username, password) VALUES ('22222222-2222-2222-2222-222222222222', 'ana', '');
                INSERT INTO UsersRoles (idUsersRoles, idUsers, idRoles) VALUES ('33333333-3333-3333-3333-333333333333', '22222222-2222-2222-2222-222222222222', '1eeecb80-adba-434c-8ac9-027c02991156')");

            string script = $@"key() {{ W=$(xdotool search --sync --name ""$1"" | head -1); sleep 1; xdotool windowfocus $W key Return; }}
                mono '{exe}' & FIRST=$!
                xdotool search --sync --name '^Activar$' >/dev/null
                mono '{exe}' & SECOND=$!
                key '^Aviso$'; wait $SECOND && echo second instance closed
                key '^Activar$'; key '^Aviso$'; key '^Informa'; wait $FIRST && echo first instance closed";
            File.WriteAllText(Path.Combine(folder, "run.sh"), script);
            Process run = Process.Start(new ProcessStartInfo("timeout", "120 xvfb-run -a bash run.sh") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder });
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();

            Assert.Equal(new[] { "second instance closed", "first instance closed" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            using (var connection = DataLayer.DataLayer.OpenConnection(logic.DbMethods.ConnectionString))
            {
                Assert.Equal(new[] { "Start", "Warning", "Start", "Error" }, connection.Query<string>("SELECT action FROM SystemAudit ORDER BY date, rowid"));
                Assert.Equal("Não tem permissão para usar a aplicação.", connection.QuerySingle<string>("SELECT descriptionPt FROM SystemAudit WHERE action = 'Error'"));
                Assert.Equal("Suprema BioStation 2", connection.QuerySingle<string>("SELECT brand || ' ' || model FROM Devices WHERE name = 'Entrada'"));
                Assert.Equal(new[] { "Administrador 1 1 0", "Funcionário 0 1 0", "Funcionário Marketing 0 1 0" },
                    connection.Query<string>("SELECT name || ' ' || desktopAccess || ' ' || portalAccess || ' ' || appAccess FROM Roles ORDER BY name"));
                Assert.Equal(new[] { "admin 1", "ana 0" }, connection.Query<string>("SELECT username || ' ' || adminApproval FROM Users ORDER BY username"));
                Assert.Equal(1, connection.QuerySingle<int>("SELECT COUNT(*) FROM AppsVersion WHERE app = 'time.track'"));
            }
        }
    }
}
