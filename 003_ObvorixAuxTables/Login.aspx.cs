using System;
using System.Configuration;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;

/// <summary>
///     The portal's sign-in: builds the session's logic and returns to the page that was asked for.
/// </summary>
public partial class Login : System.Web.UI.Page
{
    protected Label LabelMessage;
    protected TextBox TextBoxUsername;
    protected TextBox TextBoxPassword;

    protected void ButtonLogin_Click(object sender, EventArgs e)
    {
        var logic = new Logic("", "", ConfigurationManager.ConnectionStrings["TimeTrack"].ConnectionString, false, Server.MapPath("~"), "pt_PT", "");
        UserDto user = TextBoxUsername.Text == "" || TextBoxPassword.Text == "" ? null : logic.Datatabase.GetUserDto(null, TextBoxUsername.Text, TextBoxPassword.Text);
        if (user == null)
        {
            LabelMessage.Text = "Utilizador ou palavra-passe inválidos.";
            return;
        }

        logic.LoadParameters(Server.MapPath("~/App_Data"));
        logic.LoadEmployeeDetails("time.track.portal", user, null, true);
        logic.LoadDetails(true);
        Session["TimeTrackLogic"] = new TimeTrackLogic { Logic = logic };

        string returnUrl = Request.QueryString["ReturnUrl"];
        // Returns only to a path on this site: "/page", not "//host/page" nor "/\host/page"
        if (string.IsNullOrEmpty(returnUrl) || returnUrl[0] != '/' || returnUrl.Length > 1 && (returnUrl[1] == '/' || returnUrl[1] == '\\'))
            LabelMessage.Text = logic.EmployeeDetails.HeaderName;
        else
            Response.Redirect(returnUrl);
    }
}
