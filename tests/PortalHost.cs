using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using time.track.logic;

namespace time.track.tests
{
    /// <summary>
    ///     The portal served by its own start script (fastcgi-mono-server4 behind nginx) on a fresh database.
    /// </summary>
    public sealed class PortalHost : IDisposable
    {
        public const string Url = "http://127.0.0.1:18080";
        private readonly string webRoot;

        public PortalHost()
        {
            webRoot = TestDatabase.RepositoryPath("003_ObvorixAuxTables");
            Script("stop");
            File.Delete(Path.Combine(webRoot, "App_Data", "timetrack.db"));
            Script("");
            using (var client = new HttpClient())
            {
                for (int i = 0; i < 120 && !client.GetAsync(Url + "/Login.aspx").ContinueWith(t => t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && t.Result.IsSuccessStatusCode).Result; i++)
                    Thread.Sleep(500);
            }
        }

        /// <summary>
        ///     The portal's database, opened by the product's own logic.
        /// </summary>
        public Logic Database()
        {
            var logic = new Logic("", "", "Data Source=" + Path.Combine(webRoot, "App_Data", "timetrack.db"), false, "", "pt_PT", "");
            logic.LoadParameters("");
            return logic;
        }

        private void Script(string argument)
        {
            var start = new ProcessStartInfo("sh", Path.Combine(webRoot, "portal.sh") + " " + argument) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "18080";
            start.EnvironmentVariables["FCGI_PORT"] = "19099";
            Process.Start(start).WaitForExit();
        }

        public void Dispose()
        {
            Script("stop");
        }
    }

    /// <summary>
    ///     A browser: follows redirects, keeps the session cookie, and posts forms back with their hidden fields.
    /// </summary>
    public sealed class Browser
    {
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public string Html { get; private set; }
        public HttpResponseMessage Response { get; private set; }

        public Browser Get(string path)
        {
            return Send(client.GetAsync(PortalHost.Url + path).Result);
        }

        public Browser Post(Dictionary<string, string> values)
        {
            var form = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (var value in values)
                form[value.Key] = value.Value;
            return Send(client.PostAsync(Response.RequestMessage.RequestUri, new FormUrlEncodedContent(form)).Result);
        }

        public Browser Command(string target, string argument, params (string Name, string Value)[] values)
        {
            var form = values.ToDictionary(v => v.Name, v => v.Value);
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            return Post(form);
        }

        public Browser SignIn(string page, string user, string password)
        {
            Get(page);
            return Post(new Dictionary<string, string> { ["TextBoxUsername"] = user, ["TextBoxPassword"] = password, ["ButtonLogin"] = "Entrar" });
        }

        private Browser Send(HttpResponseMessage response)
        {
            Response = response;
            Html = WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
            return this;
        }
    }
}
