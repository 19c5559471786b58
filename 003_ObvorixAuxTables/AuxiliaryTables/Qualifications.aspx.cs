/*
 * Lets a user maintain academic degree entries, shown as qualifications, in a DevExpress grid
 * bound to the AcademicDegrees list in TimeTrackLogic.Logic.AuxiliarTables. After the access
 * check, the first request sets up the title, grid resources and delete button, and every request
 * rebinds the grid. Grid insert, update and delete handlers write to the database, mirror the
 * change in the list, cancel the grid's own operation and rebind. The entry whose id equals
 * Oids.idAcademicDegree is kept out of view by HtmlRowPrepared and skipped by the bulk delete.
 * ButtonNew_Click sends the user to a separate details page instead.
 */
using DevExpress.Web;
using System;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;

public partial class AuxiliaryTables_Qualifications : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Returns before binding when access is denied; unlike the other handlers here, Page_Load
        // has no try block, so its exceptions are not logged by this page.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualifications))
        {
            return;
        }

        // First-load setup only; postbacks and callbacks skip it and just rebind.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Qualifications");
            loadLanguageResources();

            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsDelete)) ASPxButtonDelete.Visible = false;
        }

        // Rebinding each request is needed because the grid's DataSource is assigned in code and
        // not kept between requests.
        BindGridView();
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees;
        ASPxGridView1.DataBind();
    }
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.Qualifications;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsCreate);
    }

    /// <summary>
    /// Navigates away to QualificationsDetails.aspx rather than opening the grid's inline insert
    /// form.
    /// </summary>
    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/AuxiliaryTables/QualificationsDetails.aspx");
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Name is non-null here because RowValidating rejects a null Name; a null Description
        // becomes an empty string.
        var auxTableEntry = new AcademicDegreeDto
        {
            Name = e.NewValues["Name"].ToString(),
            Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString()
        };
        // Saving to the database before the list means a failed insert never reaches the list.
        TimeTrackLogic.Logic.Datatabase.AddAcademicDegreeDto(auxTableEntry);
        TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Add(auxTableEntry);
        // The grid's own insert is cancelled since the entry is already stored; CancelEdit closes
        // the form and the rebind shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {


        // The key must come back as a boxed Guid named IdAcademicDegree, or the cast throws.
        Guid id = (Guid)e.Keys["IdAcademicDegree"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == id);
        // An unknown id changes nothing; the grid is only rebound.
        if (auxTableEntry != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteAcademicDegreeDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Remove(auxTableEntry);
        }
        e.Cancel = true;
        BindGridView();


    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdAcademicDegree"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == id);
        if (auxTableEntry != null)
        {
            auxTableEntry.Name = e.NewValues["Name"].ToString();
            // A cleared Description is stored as an empty string, as on insert; the list entry is
            // changed before the database call.
            auxTableEntry.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();

            TimeTrackLogic.Logic.Datatabase.UpdateAcademicDegreeDto(auxTableEntry);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        var validationMessage = string.Empty;
        // Description is optional; only a null Name keeps the edit form open with an error.
        if (e.NewValues["Name"] == null)
        {
            e.Errors[ASPxGridView1.Columns["Name"]] = "O campo 'Nome' é obrigatório.";
            validationMessage += "O campo 'Nome' é obrigatório. ";
        }


        if (e.Errors.Count > 0) e.RowError = validationMessage;
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {

            // Collects the IdAcademicDegree key of every checked row.
            var checked_list = ASPxGridView1.GetSelectedFieldValues("IdAcademicDegree");

            if (checked_list.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            else
            {
                foreach (var entityId in checked_list)
                {

                    // A key that does not parse as a Guid throws into the catch, leaving entries
                    // deleted earlier in the loop deleted.
                    Guid idToDelete = Guid.Parse(entityId.ToString());

                    // The entry with the id Oids.idAcademicDegree is never deleted from this
                    // button, and a checked id equal to it is skipped without a message.
                    if (idToDelete != time.track.logic.Oids.idAcademicDegree)
                    {
                        AcademicDegreeDto entityToDelete = TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.FirstOrDefault(x => x.IdAcademicDegree == idToDelete);
                        
                        if (entityToDelete != null)
                        {
                            TimeTrackLogic.Logic.Datatabase.DeleteAcademicDegreeDto(idToDelete);
                            TimeTrackLogic.Logic.AuxiliarTables.AcademicDegrees.Remove(entityToDelete);
                        }
                    }
                    
                }

                // The success alert appears after the loop even when some ids were skipped or not
                // found.
                ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.Qualifications), "Success");
                BindGridView();
                return;
            }

        }
        catch (Exception ex)
        {
            // Failures are only logged; the grid is not rebound and no alert is shown.
            Shared.Log.Error("Error delete EmployeeWorkCity! ", ex);
        }

    }


    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Only data rows carry a key, so header, group and footer rows are left alone.
        if (e.RowType == DevExpress.Web.GridViewRowType.Data)
        {
            // The key is parsed from its string form, so it must hold a Guid for every data row.
            if (Guid.Parse(e.KeyValue.ToString()) == time.track.logic.Oids.idAcademicDegree)
            {
                //removendo-o da grid
                e.Row.Style["display"] = "none";
                // With Visible false the row is left out of the rendered grid; the display style
                // also hides it wherever it is still rendered.
                e.Row.Visible = false;
            }
        }
    }
}
