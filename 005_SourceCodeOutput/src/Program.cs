using System.ServiceProcess;

namespace time.track
{
    internal static class Program
    {
        private static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            ServiceBase.Run(new timetrackService());
        }
    }
}
