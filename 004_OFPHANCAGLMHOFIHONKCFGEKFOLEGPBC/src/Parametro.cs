using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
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
	///     The desktop program's parameters (its .config's appSettings) and its session's logic.
	/// </summary>
	public class Parametro
	{
		public static AppParameters appParameters { get; set; }
		public static AppLogic appLogic { get; set; }

		public Parametro()
		{
			log4net.Config.XmlConfigurator.Configure();
			appParameters = new AppParameters();
			foreach (PropertyInfo property in typeof(AppParameters).GetProperties())
			{
				string value = ConfigurationManager.AppSettings[property.Name];
				if (value != null)
					property.SetValue(appParameters, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
			}
			appParameters.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		/// <summary>
		///     Opens the database; appLogic stays empty when it can't.
		/// </summary>
		public void LoadParameters()
		{
			try
			{
				Logic logic = new Logic("", "", ConfigurationManager.ConnectionStrings["TimeTrack"].ConnectionString, false, AppDomain.CurrentDomain.BaseDirectory, "pt_PT", appParameters.AssemblyVersion);
				appLogic = new AppLogic { Logic = logic, FLicence = new FLicence() };
			}
			catch (Exception ex)
			{
				utils.Shared.Log.Error("Error opening the database!", ex);
			}
		}

		public static bool LoadParametro()
		{
			try
			{
				appLogic.Logic.LoadParameters("");
				appLogic.Logic.Parameters.AppVersionName = appParameters.ProductName + " " + appParameters.AssemblyVersion;
				return true;
			}
			catch (Exception ex)
			{
				utils.Shared.Log.Error("Error loading the parameters!", ex);
				return false;
			}
		}

		public static void InitializeLanguageResource()
		{
			if (appParameters.AppLanguage != "")
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(appParameters.AppLanguage);
		}

		public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return XtraMessageBox.Show(text, caption, buttons, icon);
		}
	}
}
