// Stand-in for the DevExpress WinForms suite (look and feel, skins, splash screen, message box): only the members time.track's start calls.
using System;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public static class CurrencyDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
    }

    public class DefaultLookAndFeel
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins()
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager
    {
        public static SplashScreenManager Default { get; private set; }

        public static void ShowForm(Type splashFormType)
        {
            throw new NotImplementedException("issue 11");
        }

        public static void CloseForm()
        {
            throw new NotImplementedException("issue 11");
        }

        public void SendCommand(Enum cmd, object arg)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
