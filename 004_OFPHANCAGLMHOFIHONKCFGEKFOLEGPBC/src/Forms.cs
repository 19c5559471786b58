using System;
using System.Windows.Forms;

namespace time.track
{
    public class SplashScreenAppLoading : Form
    {
        public enum SplashScreenCommand
        {
            Version,
            Text,
            Company
        }
    }

    public class FormDefault : Form
    {
        public void setMainParametro(string appVersionName, int width, int height, Control control)
        {
            throw new NotImplementedException("issue 11");
        }

        public void FixSize(int width, int height)
        {
            throw new NotImplementedException("issue 11");
        }

        public void SetControlBox(bool value)
        {
            throw new NotImplementedException("issue 11");
        }

        public void AllowMaximizeBox(bool value)
        {
            throw new NotImplementedException("issue 11");
        }

        public void AlloMinimizeBox(bool value)
        {
            throw new NotImplementedException("issue 11");
        }
    }

    public class FormLogin : Form
    {
    }

    public class FormLoginActiveDirectory : Form
    {
    }

    public class FormMain : Form
    {
        public FormMain(Parametro parametro)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
