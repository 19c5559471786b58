using System;

namespace time.track.logic
{
    public static class Globals
    {
        /// <summary>
        ///     The settings file's text, kept encrypted as the product's private fields are.
        /// </summary>
        public static string Decode(string text, string path)
        {
            return time.track.utils.CryptorEngine.Decrypt(text);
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
