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
        public static bool FormSkinsEnabled { get; private set; }

        public static void EnableFormSkins()
        {
            FormSkinsEnabled = true;
        }
    }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>
    ///     A splash form; SplashScreenManager hands it the commands that it is sent.
    /// </summary>
    public abstract class SplashScreen : Form
    {
        public abstract void ProcessCommand(Enum cmd, object arg);
    }

    /// <summary>
    ///     Shows one splash form at a time, on the calling thread.
    /// </summary>
    public class SplashScreenManager
    {
        private readonly SplashScreen _form;

        private SplashScreenManager(SplashScreen form)
        {
            _form = form;
        }

        public static SplashScreenManager Default { get; private set; }

        public static void ShowForm(Type splashFormType)
        {
            CloseForm();
            Default = new SplashScreenManager((SplashScreen)Activator.CreateInstance(splashFormType));
            Default._form.Show();
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            if (Default == null)
                return;
            Default._form.Close();
            Default = null;
        }

        public void SendCommand(Enum cmd, object arg)
        {
            _form.ProcessCommand(cmd, arg);
            Application.DoEvents();
        }
    }
}
