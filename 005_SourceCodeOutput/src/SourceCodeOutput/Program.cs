using System.ServiceProcess;

namespace time.track
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new timetrackService());
        }
    }
}
