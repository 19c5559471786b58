using System;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic.Resources.Localization;

/// <summary>
///     Base of the portal's pages: the session's logic, access checks, audit and messages.
/// </summary>
public class BasePageExtended : Page
{
    public TimeTrackLogic TimeTrackLogic => (TimeTrackLogic)Session["TimeTrackLogic"];

    /// <summary>
    ///     Sends a visitor without a session to the sign-in page, and refuses a user without the page's function.
    /// </summary>
    public bool ValidateUserAccess(Guid idFunction)
    {
        if (TimeTrackLogic == null)
        {
            Response.Redirect("~/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl), false);
            Context.ApplicationInstance.CompleteRequest();
            return false;
        }
        if (!TimeTrackLogic.Logic.FunctionExists(idFunction))
        {
            Response.StatusCode = 403;
            return false;
        }
        return true;
    }

    protected override void Render(HtmlTextWriter writer)
    {
        if (Response.StatusCode == 403)
            writer.Write(HttpUtility.HtmlEncode(Resx.YouDoNotHavePermissionToUseTheApplication));
        else
            base.Render(writer);
    }

    public void AddViewPageAudit(string pageName)
    {
        TimeTrackLogic.Logic.Datatabase.GenericRepository.Audit("View", pageName, null);
    }

    /// <summary>
    ///     Offers the grid's new, edit and delete commands to the user who holds their functions.
    /// </summary>
    public void ConfigureGridResources(ASPxGridView grid, Guid idFunctionUpdate, Guid idFunctionDelete, Guid idFunctionCreate)
    {
        grid.SettingsDataSecurity.AllowEdit = TimeTrackLogic.Logic.FunctionExists(idFunctionUpdate);
        grid.SettingsDataSecurity.AllowDelete = TimeTrackLogic.Logic.FunctionExists(idFunctionDelete);
        grid.SettingsDataSecurity.AllowInsert = TimeTrackLogic.Logic.FunctionExists(idFunctionCreate);
    }

    public void ShowAlertBox(string message, string type, string title = "")
    {
        Form.Controls.Add(new LiteralControl($"<div class=\"alert alert-{type.ToLowerInvariant()}\">{HttpUtility.HtmlEncode(string.IsNullOrEmpty(title) ? message : title + ": " + message)}</div>"));
    }
}
