using System;
using log4net;

namespace time.track.utils.Shared
{
    /// <summary>
    ///     Application log, written through log4net.
    /// </summary>
    public static class Log
    {
        private static readonly ILog logger = LogManager.GetLogger("time.track");

        public static void Debug(object message)
        {
            logger.Debug(message);
        }

        public static void Info(object message)
        {
            logger.Info(message);
        }

        public static void Error(object message, Exception exception = null)
        {
            logger.Error(message, exception);
        }

        public static void Fatal(object message)
        {
            logger.Fatal(message);
        }
    }
}
