using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using time.track.logic.Dtos;

namespace time.track
{
	/// <summary>
	///     The splash shown while the program starts: its version, what it is doing, and the licensed company.
	/// </summary>
	public class SplashScreenAppLoading : SplashScreen
	{
		public enum SplashScreenCommand
		{
			Version,
			Text,
			Company
		}

		private readonly Label _labelVersion = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleRight };
		private readonly Label _labelText = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleLeft };
		private readonly Label _labelCompany = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleLeft };

		public SplashScreenAppLoading()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(450, 250);
			Controls.Add(new Label { Text = "time.track", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 24) });
			Controls.Add(_labelCompany);
			Controls.Add(_labelText);
			Controls.Add(_labelVersion);
		}

		public override void ProcessCommand(Enum cmd, object arg)
		{
			switch ((SplashScreenCommand)cmd)
			{
				case SplashScreenCommand.Version:
					_labelVersion.Text = arg.ToString();
					break;
				case SplashScreenCommand.Text:
					_labelText.Text = arg.ToString();
					break;
				case SplashScreenCommand.Company:
					_labelCompany.Text = arg.ToString();
					break;
			}
		}
	}

	/// <summary>
	///     A dialog that holds one control.
	/// </summary>
	public class FormDefault : Form
	{
		public FormDefault()
		{
			StartPosition = FormStartPosition.CenterScreen;
		}

		public void setMainParametro(string appVersionName, int width, int height, Control control)
		{
			Text = appVersionName;
			ClientSize = new Size(width, height);
			control.Dock = DockStyle.Fill;
			Controls.Add(control);
		}

		public void FixSize(int width, int height)
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(width, height);
			MinimumSize = MaximumSize = Size;
		}

		public void SetControlBox(bool value)
		{
			ControlBox = value;
		}

		public void AllowMaximizeBox(bool value)
		{
			MaximizeBox = value;
		}

		public void AlloMinimizeBox(bool value)
		{
			MinimizeBox = value;
		}
	}

	/// <summary>
	///     Sign-in with username and password.
	/// </summary>
	public class FormLogin : Form
	{
		private readonly TextBox _textBoxUsername = new TextBox { Dock = DockStyle.Top };
		private readonly TextBox _textBoxPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
		private readonly Label _labelMessage = new Label { Dock = DockStyle.Top, ForeColor = Color.Red };

		public FormLogin()
		{
			Text = Parametro.appLogic.Logic.Parameters.AppVersionName;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(320, 170);
			Button buttonLogin = new Button { Text = "Entrar", Dock = DockStyle.Bottom };
			Button buttonCancel = new Button { Text = "Cancelar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
			buttonLogin.Click += (sender, e) =>
			{
				UserDto user = _textBoxUsername.Text == "" || _textBoxPassword.Text == "" ? null : Parametro.appLogic.Logic.Datatabase.GetUserDto(null, _textBoxUsername.Text, _textBoxPassword.Text);
				if (user == null)
					_labelMessage.Text = "Utilizador ou palavra-passe inválidos.";
				else
					DialogResult = SignIn(user);
			};
			Controls.Add(_labelMessage);
			Controls.Add(_textBoxPassword);
			Controls.Add(new Label { Text = "Palavra-passe", Dock = DockStyle.Top });
			Controls.Add(_textBoxUsername);
			Controls.Add(new Label { Text = "Utilizador", Dock = DockStyle.Top });
			Controls.Add(buttonLogin);
			Controls.Add(buttonCancel);
			AcceptButton = buttonLogin;
			CancelButton = buttonCancel;
		}

		/// <summary>
		///     Builds the session of the user who signed in.
		/// </summary>
		public static DialogResult SignIn(UserDto user)
		{
			Parametro.appLogic.Logic.LoadEmployeeDetails("time.track", user);
			Parametro.appLogic.Logic.LoadDetails();
			return DialogResult.OK;
		}
	}

	/// <summary>
	///     Sign-in as the Windows user; No when that user has no time.track user, so that the username sign-in follows.
	/// </summary>
	public class FormLoginActiveDirectory : Form
	{
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UserDto user = Parametro.appLogic.Logic.Datatabase.GetUserDto(null, Environment.UserDomainName + "\\" + Environment.UserName);
			DialogResult = user == null ? DialogResult.No : FormLogin.SignIn(user);
		}
	}

	/// <summary>
	///     The main window.
	/// </summary>
	public class FormMain : Form
	{
		public FormMain(Parametro parametro)
		{
			Text = Parametro.appLogic.Logic.Parameters.AppVersionName;
			WindowState = FormWindowState.Maximized;
			Controls.Add(new Label { Text = Parametro.appLogic.Logic.EmployeeDetails.HeaderName, Dock = DockStyle.Top });
		}
	}
}
