using System.Linq;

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
            return brandConfig ? brandAppName : "time.track";
        }

        /// <summary>
        ///     The resource texts by name.
        /// </summary>
        public static object GetItensToTranslateOnResources()
        {
            return typeof(Resources.Localization.Resx).GetProperties().ToDictionary(property => property.Name, property => (string)property.GetValue(null));
        }
    }
}
