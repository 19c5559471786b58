using System;

public static class Shared
{
    public static object Translate { get; set; }

    public static string Rm_GetString(string name, string language)
    {
        throw new NotImplementedException("issue 11");
    }

    /// <summary>
    ///     Same log as time.track.utils.Shared.Log, under the name the Core files use.
    /// </summary>
    public static class Log
    {
        public static void Debug(object message)
        {
            time.track.utils.Shared.Log.Debug(message);
        }

        public static void Info(object message)
        {
            time.track.utils.Shared.Log.Info(message);
        }

        public static void Error(object message, Exception exception = null)
        {
            time.track.utils.Shared.Log.Error(message, exception);
        }
    }
}
