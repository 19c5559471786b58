using System;

namespace time.track.logic
{
    public static class Globals
    {
        public static string Decode(string text, string path)
        {
            throw new NotImplementedException("issue 9");
        }

        public static string GetApplicationName(bool brandConfig, string brandAppName)
        {
            throw new NotImplementedException("issue 11");
        }

        public static object GetItensToTranslateOnResources()
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
