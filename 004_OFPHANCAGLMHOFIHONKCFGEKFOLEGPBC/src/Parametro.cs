using System;
using System.Windows.Forms;
using time.track.framework;
using time.track.logic;

namespace time.track
{
    public class AppParameters
    {
        public string AppInstanceName { get; set; }
        public string AppLanguage { get; set; }
        public string AssemblyVersion { get; set; }
        public string BrandAppGuid { get; set; }
        public string BrandAppName { get; set; }
        public bool BrandConfig { get; set; }
        public string DefaultLookAndFeel { get; set; }
        public string PathBrandIco { get; set; }
        public string ProductName { get; set; }
        public bool ShowWindowsToast { get; set; }
    }

    public class AppLogic
    {
        public Logic Logic { get; set; }
        public FLicence FLicence { get; set; }
    }

    /// <summary>
    ///     The desktop program's parameters and its session's logic.
    /// </summary>
    public class Parametro
    {
        public static AppParameters appParameters { get; set; }
        public static AppLogic appLogic { get; set; }

        public void LoadParameters()
        {
            throw new NotImplementedException("issue 11");
        }

        public static bool LoadParametro()
        {
            throw new NotImplementedException("issue 11");
        }

        public static void InitializeLanguageResource()
        {
            throw new NotImplementedException("issue 11");
        }

        public static DialogResult hie(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
