// Stand-in for the SGM maintenance-management API: POST api/WorkOrderEmployeeTimes/Multiple takes a list of task times
// (workOrderId, date, duration in hours, employeeCode) and answers each one: result 0 when registered, 5 when its work
// order is closed, 1 when the time is not valid.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SgmServer
{
    public sealed class SgmServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> closedWorkOrders;

        public SgmServer(string url, IEnumerable<string> closedWorkOrders)
        {
            this.closedWorkOrders = new HashSet<string>(closedWorkOrders);
            listener.Prefixes.Add(url);
            listener.Start();
            listener.BeginGetContext(Answer, null);
        }

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(Answer, null);
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }

            string response;
            if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.EndsWith("/api/WorkOrderEmployeeTimes/Multiple"))
            {
                JArray times = JArray.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                foreach (JObject time in times)
                    time["responseData"] = Check(time);
                response = times.ToString();
            }
            else
            {
                context.Response.StatusCode = 404;
                response = "[]";
            }
            byte[] body = Encoding.UTF8.GetBytes(response);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private JObject Check(JObject time)
        {
            string workOrder = (string)time["workOrderId"];
            bool valid = long.TryParse(workOrder, out long _) && DateTime.TryParse((string)time["date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _)
                && double.TryParse((string)time["duration"], NumberStyles.Float, CultureInfo.InvariantCulture, out double hours) && hours > 0
                && !string.IsNullOrEmpty((string)time["employeeCode"]);
            if (!valid)
                return new JObject { ["result"] = "1", ["message"] = "Tempo inválido" };
            if (closedWorkOrders.Contains(workOrder))
                return new JObject { ["result"] = "5", ["message"] = "A ordem de trabalho " + workOrder + " está fechada" };
            return new JObject { ["result"] = "0", ["message"] = "Tempo registado" };
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static void Main()
        {
            string url = ConfigurationManager.AppSettings["Url"];
            using (new SgmServer(url, ConfigurationManager.AppSettings["ClosedWorkOrders"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim())))
            {
                Console.WriteLine("SGM stand-in on " + url);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
