using System;

public static class Shared
{
    public static object Translate { get; set; }

    /// <summary>
    ///     The resource text of that name in that language; the texts ship in pt-PT only, which every language falls back to.
    /// </summary>
    public static string Rm_GetString(string name, string language)
    {
        return (string)typeof(time.track.logic.Resources.Localization.Resx).GetProperty(name).GetValue(null);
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
