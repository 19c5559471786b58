using System;
using DevExpress.Web;

/// <summary>
///     Base of the portal's pages: the session's logic, access checks, audit and messages.
/// </summary>
public class BasePageExtended : System.Web.UI.Page
{
    public TimeTrackLogic TimeTrackLogic
    {
        get { throw new NotImplementedException("issue 4"); }
    }

    public bool ValidateUserAccess(Guid idFunction)
    {
        throw new NotImplementedException("issue 4");
    }

    public void AddViewPageAudit(string pageName)
    {
        throw new NotImplementedException("issue 4");
    }

    public void ConfigureGridResources(ASPxGridView grid, Guid idFunctionUpdate, Guid idFunctionDelete, Guid idFunctionCreate)
    {
        throw new NotImplementedException("issue 4");
    }

    public void ShowAlertBox(string message, string type, string title = "")
    {
        throw new NotImplementedException("issue 4");
    }
}
