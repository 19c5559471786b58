using System;
using System.ComponentModel;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using time.track.logic;

namespace time.track.framework
{
    public class FLicence
    {
        public string Company { get; set; }
        public DataTable DtLicenceKeys { get; set; }
        public DateTime UpdateExpiringDate { get; set; }

        public AppPermitions GetLicenceInfo(string productName)
        {
            throw new NotImplementedException("issue 11");
        }
    }

    public static class Licence
    {
        public static string GetHardwareID()
        {
            throw new NotImplementedException("issue 11");
        }

        public static string GetVersion()
        {
            throw new NotImplementedException("issue 11");
        }

        public static bool NeedToRegister()
        {
            throw new NotImplementedException("issue 11");
        }
    }

    public static class ShellHelper
    {
        public static bool IsApplicationShortcutExist(string appName)
        {
            throw new NotImplementedException("issue 11");
        }

        public static void TryCreateShortcut(string exePath, string appId, string appName, string iconPath)
        {
            throw new NotImplementedException("issue 11");
        }
    }

    public class SingleProgramInstance : IDisposable
    {
        public bool IsSingleInstance { get; }

        public SingleProgramInstance(string appInstanceName)
        {
            throw new NotImplementedException("issue 11");
        }

        public void Dispose()
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

namespace time.track
{
    public class LicenceForm : UserControl
    {
        public LicenceForm(FormDefault formDefault)
        {
            throw new NotImplementedException("issue 11");
        }

        public void LoadLicenceData()
        {
            throw new NotImplementedException("issue 11");
        }

        public string dkh(int appVersionType)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

namespace OFPHANCAGLMHOFIHONKCFGEKFOLEGPBCBDHB
{
    internal partial class ACAGKODPNDMKBMAAHOGHNMCHKFKAFDFKHBOL
    {
        internal static byte[] yYwg3wtUN = new byte[0];

        internal static void ADNNHCJPDFAJKNJINDMDHMNEHOMBFKMINPGM()
        {
            throw new NotImplementedException("issue 11");
        }

        internal static bool HBJFKINCBHHMHFBCEHNPDEHGNIIMOFGLNGBK(int b)
        {
            throw new NotImplementedException("issue 11");
        }

        internal static string GCDOKJJDMEILBBLJGIDIIJCFDCHPINBPHLHB(int b)
        {
            throw new NotImplementedException("issue 11");
        }

        private static SymmetricAlgorithm HBOJAEGEGCBKADDCJKEHBAEKOMPHICMJEPIC()
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

namespace LNOLHKKLEINNDBLGPHMFPLFAHFIJHMJMLKJD
{
    internal static class AHPPOCDMJEJEPGKOCJNFCIBALEPHBNAEFEPD
    {
        internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}

internal static class EPHOLCAKICGCLHDFLDFIEEMABBLMPDJPBOMD
{
    internal class CJLEACDABJELOOAADEBCODINGMFIDMCGHFNP : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
