// Stand-in for the outside systems that time.track reaches over HTTP, on one listener:
// - SGM: POST api/WorkOrderEmployeeTimes/Multiple takes a list of task times (workOrderId, date, duration in hours,
//   employeeCode) and answers each one: result 0 when registered, 5 when its work order is closed, 1 when not valid;
// - SAP's web service: POST sap/movements takes the attendance movements;
// - the SMS gateway: POST sms takes { phone, text };
// - Eticadata: GET eticadata/workorders answers its work orders, [{ code, name }].
// What it takes is kept in Received and written on the console.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public sealed class OutsideServices : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> closedWorkOrders;
        private readonly Dictionary<string, string> workOrders;

        public List<string> Received { get; } = new List<string>();

        public OutsideServices(string url, IEnumerable<string> closedWorkOrders, IDictionary<string, string> workOrders = null)
        {
            this.closedWorkOrders = new HashSet<string>(closedWorkOrders);
            this.workOrders = new Dictionary<string, string>(workOrders ?? new Dictionary<string, string>());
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

            string path = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
            string request = new StreamReader(context.Request.InputStream).ReadToEnd();
            lock (Received)
                Received.Add(path + " " + request);
            Console.WriteLine(path + " " + request);

            string response = "[]";
            if (path.EndsWith("/api/WorkOrderEmployeeTimes/Multiple"))
            {
                JArray times = JArray.Parse(request);
                foreach (JObject time in times)
                    time["responseData"] = Check(time);
                response = times.ToString();
            }
            else if (path.EndsWith("/eticadata/workorders"))
                response = new JArray(workOrders.Select(w => new JObject { ["code"] = w.Key, ["name"] = w.Value })).ToString();
            else if (!path.EndsWith("/sap/movements") && !path.EndsWith("/sms"))
                context.Response.StatusCode = 404;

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
            var closed = ConfigurationManager.AppSettings["ClosedWorkOrders"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());
            var workOrders = ConfigurationManager.AppSettings["WorkOrders"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('='))
                .ToDictionary(x => x[0].Trim(), x => x[1].Trim());
            using (new OutsideServices(url, closed, workOrders))
            {
                Console.WriteLine("Outside services stand-in on " + url);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
