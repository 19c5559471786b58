using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using OFPHANCAGLMHOFIHONKCFGEKFOLEGPBCBDHB;
using time.track.IntellilockWS;
using time.track.logic;
using Resources = time.track.logic.Resources;

namespace time.track.framework
{
	/// <summary>
	///     What the licence allows. The licence is IntelliLock's, signed by its maker and read only by the maker's runtime,
	///     which this build does not hold: no licence is ever read, so the program has the FREE version.
	/// </summary>
	public class FLicence
	{
		public string Company { get; set; } = "";
		public DataTable DtLicenceKeys { get; set; } = new DataTable();
		public DateTime UpdateExpiringDate { get; set; } = DateTime.MinValue;

		public AppPermitions GetLicenceInfo(string productName)
		{
			AppPermitions permitions = new AppPermitions(logic.Version.VersionType.FREE.ToString(), "false", "false", "false", 0, 0, productName);
			permitions.AppVersionType = logic.Version.VersionType.FREE;
			return permitions;
		}
	}

	public static class Licence
	{
		public static string LicenceFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ACAGKODPNDMKBMAAHOGHNMCHKFKAFDFKHBOL.GCDOKJJDMEILBBLJGIDIIJCFDCHPINBPHLHB(16024)); }
		}

		/// <summary>
		///     This machine's id, as the activation service knows it: a hash of the machine's name, system and processors.
		/// </summary>
		public static string GetHardwareID()
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.OSVersion + Environment.ProcessorCount));
				string hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
				return hex.Substring(0, 4) + "-" + hex.Substring(4, 4) + "-" + hex.Substring(8, 4) + "-" + hex.Substring(12, 4);
			}
		}

		/// <summary>
		///     The version of the licence in force: none, as no licence is read (see FLicence).
		/// </summary>
		public static string GetVersion()
		{
			return "";
		}

		public static bool NeedToRegister()
		{
			return !File.Exists(LicenceFile);
		}
	}

	public static class ShellHelper
	{
		private static string ShortcutPath(string appName)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), appName + ".lnk");
		}

		public static bool IsApplicationShortcutExist(string appName)
		{
			return File.Exists(ShortcutPath(appName));
		}

		/// <summary>
		///     Creates the Start menu shortcut through the Windows shell, which the Windows toasts need.
		/// </summary>
		public static void TryCreateShortcut(string exePath, string appId, string appName, string iconPath)
		{
			Type shellType = Type.GetTypeFromProgID("WScript.Shell");
			if (shellType == null)
				throw new PlatformNotSupportedException("The Windows shell is not available.");
			object shell = Activator.CreateInstance(shellType);
			object shortcut = shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { ShortcutPath(appName) });
			Type shortcutType = shortcut.GetType();
			shortcutType.InvokeMember("TargetPath", BindingFlags.SetProperty, null, shortcut, new object[] { exePath });
			if (!string.IsNullOrEmpty(iconPath))
				shortcutType.InvokeMember("IconLocation", BindingFlags.SetProperty, null, shortcut, new object[] { iconPath });
			shortcutType.InvokeMember("Save", BindingFlags.InvokeMethod, null, shortcut, null);
			// The shell's shortcut object has no application id: it goes into the saved shortcut's property store (System.AppUserModel.ID, a VT_LPWSTR)
			object link = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00021401-0000-0000-C000-000000000046")));
			((IPersistFile)link).Load(ShortcutPath(appName), 2); // STGM_READWRITE
			PropertyKey appIdKey = new PropertyKey { FormatId = new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), PropertyId = 5 };
			PropVariant appIdValue = new PropVariant { Type = 31, Value = Marshal.StringToCoTaskMemUni(appId) };
			try
			{
				((IPropertyStore)link).SetValue(ref appIdKey, ref appIdValue);
				((IPropertyStore)link).Commit();
				((IPersistFile)link).Save(ShortcutPath(appName), true);
			}
			finally
			{
				Marshal.FreeCoTaskMem(appIdValue.Value);
			}
		}

		[ComImport, Guid("886D8EEB-8CF2-4446-8D02-CDBA1DBDCF99"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IPropertyStore
		{
			void GetCount(out uint count);
			void GetAt(uint index, out PropertyKey key);
			void GetValue(ref PropertyKey key, out PropVariant value);
			void SetValue(ref PropertyKey key, ref PropVariant value);
			void Commit();
		}

		private struct PropertyKey
		{
			public Guid FormatId;
			public uint PropertyId;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct PropVariant
		{
			public ushort Type;
			public ushort Reserved1, Reserved2, Reserved3;
			public IntPtr Value;
			public IntPtr Value2;
		}
	}

	/// <summary>
	///     Holds a lock on a file named after the instance while the program runs; a second instance finds it taken.
	/// </summary>
	public class SingleProgramInstance : IDisposable
	{
		private readonly FileStream _lockFile;

		public bool IsSingleInstance { get; }

		public SingleProgramInstance(string appInstanceName)
		{
			_lockFile = new FileStream(Path.Combine(Path.GetTempPath(), appInstanceName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			try
			{
				_lockFile.Lock(0, 1);
				IsSingleInstance = true;
			}
			catch (IOException)
			{
				IsSingleInstance = false;
			}
		}

		public void Dispose()
		{
			_lockFile.Dispose();
		}
	}
}

namespace time.track
{
	using time.track.framework;

	/// <summary>
	///     The registration dialog: this machine's id, and the activation of its licence by the maker's service.
	/// </summary>
	public class LicenceForm : UserControl
	{
		private readonly FormDefault _formDefault;
		private readonly Label _labelLicence = new Label { Dock = DockStyle.Fill, Padding = new Padding(20) };

		public LicenceForm(FormDefault formDefault)
		{
			_formDefault = formDefault;
			Button buttonActivate = new Button { Text = "Activar", DialogResult = DialogResult.None, AutoSize = true };
			Button buttonCancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Abort, AutoSize = true };
			buttonActivate.Click += (sender, e) => ActivateLicence();
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			buttons.Controls.Add(buttonActivate);
			buttons.Controls.Add(buttonCancel);
			Controls.Add(_labelLicence);
			Controls.Add(buttons);
			formDefault.AcceptButton = buttonActivate;
			formDefault.CancelButton = buttonCancel;
		}

		public void LoadLicenceData()
		{
			_labelLicence.Text = Parametro.appLogic.Logic.Parameters.AppVersionName + Environment.NewLine + Environment.NewLine
				+ "Hardware ID: " + Licence.GetHardwareID() + Environment.NewLine
				+ "Versão: " + Parametro.appLogic.Logic.Parameters.TimeTrackPermitions.AppVersionType;
		}

		/// <summary>
		///     The server's name for the licence's version type.
		/// </summary>
		public string dkh(int appVersionType)
		{
			return ((logic.Version.VersionType)appVersionType).ToString();
		}

		private void ActivateLicence()
		{
			byte[] licence = new ActivationService().GetCurrentLicenceVersionWithCompareKeys(Licence.GetHardwareID(), Licence.GetVersion(), null, Parametro.appLogic.FLicence.DtLicenceKeys);
			if (licence.Length == 0)
			{
				XtraMessageBox.Show(Resources.Localization.Resx.TheLicenceWasNotActivated, Resources.Localization.Resx.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				_formDefault.DialogResult = DialogResult.Cancel;
				return;
			}
			File.WriteAllBytes(Licence.LicenceFile, licence);
			XtraMessageBox.Show(Resources.Localization.Resx.YourLicenceHasBeenUpdated + Environment.NewLine + Resources.Localization.Resx.TheSoftwareWillRestartForItComesIntoUse, Resources.Localization.Resx.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			_formDefault.DialogResult = DialogResult.Abort;
		}
	}
}

namespace LNOLHKKLEINNDBLGPHMFPLFAHFIJHMJMLKJD
{
	/// <summary>
	///     The obfuscator's type resolver: the metadata tokens that main.cs names.
	/// </summary>
	internal static class AHPPOCDMJEJEPGKOCJNFCIBALEPHBNAEFEPD
	{
		internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token)
		{
			switch (token)
			{
				case 33555061:
					return typeof(time.track.Program).TypeHandle;
				case 33555258:
					return typeof(time.track.SplashScreenAppLoading).TypeHandle;
				default:
					throw new ArgumentOutOfRangeException(nameof(token));
			}
		}
	}
}

/// <summary>
///     IntelliLock's licence provider, which the obfuscator puts on the licensed type. It grants the program its start;
///     what the program may do is the licence's version type (FLicence).
/// </summary>
internal static class EPHOLCAKICGCLHDFLDFIEEMABBLMPDJPBOMD
{
	internal class CJLEACDABJELOOAADEBCODINGMFIDMCGHFNP : System.ComponentModel.LicenseProvider
	{
		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return new StartLicense(type.FullName);
		}

		private class StartLicense : System.ComponentModel.License
		{
			public StartLicense(string key)
			{
				LicenseKey = key;
			}

			public override string LicenseKey { get; }

			public override void Dispose()
			{
			}
		}
	}
}
