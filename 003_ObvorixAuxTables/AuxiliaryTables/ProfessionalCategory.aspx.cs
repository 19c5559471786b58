/*
 * Lets a user maintain the career function entries, shown under the professional category title,
 * in a DevExpress grid backed by the CareerFunctions list in TimeTrackLogic.Logic.AuxiliarTables.
 * After the access check, the first request sets up the title, grid resources and delete button,
 * and every request rebinds the grid from that list. Insert, update and delete handlers each call
 * the matching database method, apply the same change to the list, cancel the grid's own data
 * operation and rebind. The bulk delete button repeats the delete path for each checked row.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

public partial class AuxiliaryTables_ProfessionalCategory : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A failed access check ends the load before the grid is bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategory))
            {
                return;
            }

            // Setup that only the first full page load needs; postbacks and grid callbacks go
            // straight to binding.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ProfessionalCategory");
                loadLanguageResources();

                // Without the delete function the bulk delete button is hidden, so its click
                // handler cannot be reached from this page.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryDelete)) ASPxButtonDelete.Visible = false;
            }

            // The grid is rebound on each request because a DataSource set in code does not
            // survive between requests.
            BindGridView();
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }

    }
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.ProfessionalCategory;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryCreate);
    }
    private void BindGridView()
    {
        // The page binds the CareerFunctions list, and the key field used by the handlers below is
        // IdCareerFunction.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Name is taken as non-null because RowValidating rejects a null Name first; a null Code
        // is stored as an empty string.
        var auxTableEntry = new CareerFunctionDto
        {
            Name = e.NewValues["Name"].ToString(),
            Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString()
        };
        // The database insert comes before the list add, so a failing insert leaves the list
        // unchanged.
        TimeTrackLogic.Logic.Datatabase.AddCareerFunctionDto(auxTableEntry);
        TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Add(auxTableEntry);
        // The grid's own insert is cancelled because the entry is already saved; CancelEdit then
        // closes the edit form before the rebind.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
       

        // The cast needs the grid key to arrive as a boxed Guid under the IdCareerFunction field
        // name.
        Guid id = (Guid)e.Keys["IdCareerFunction"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == id);
        // When the id is not found in the list, nothing is deleted and the grid is only refreshed.
        if (auxTableEntry != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteCareerFunctionDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Remove(auxTableEntry);
        }
        e.Cancel = true;
        BindGridView();


    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdCareerFunction"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == id);
        if (auxTableEntry != null)
        {
            // The list entry is edited in place before the database update, so a failing
            // UpdateCareerFunctionDto leaves the new values in memory.
            auxTableEntry.Name = e.NewValues["Name"].ToString();
            // A cleared Code becomes an empty string, the same rule as on insert.
            auxTableEntry.Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString();

            TimeTrackLogic.Logic.Datatabase.UpdateCareerFunctionDto(auxTableEntry);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        var validationMessage = string.Empty;
        // Only Name is required; Code may be left empty.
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

            // Gives the IdCareerFunction value of each checked row; an empty result leads to the
            // warning below.
            var checked_list = ASPxGridView1.GetSelectedFieldValues("IdCareerFunction");

            if (checked_list.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            else
            {
                foreach (var entityId in checked_list)
                {

                    // Keys are parsed from their string form; a parse failure jumps to the catch,
                    // leaving earlier deletions in place.
                    Guid idToDelete = Guid.Parse(entityId.ToString());
                    CareerFunctionDto entityToDelete = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == idToDelete);


                    // Entries not in the list are skipped without notice, and the success alert
                    // still shows.
                    if (entityToDelete != null)
                    {
                        TimeTrackLogic.Logic.Datatabase.DeleteCareerFunctionDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Remove(entityToDelete);
                    }

                }

                ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.ProfessionalCategory), "Success");
                BindGridView();
                return;
            }

        }
        catch (Exception ex)
        {
            // A failure is only logged, with no message to the user and no rebind.
            Shared.Log.Error("Error delete! ", ex);
        }

    }

}
