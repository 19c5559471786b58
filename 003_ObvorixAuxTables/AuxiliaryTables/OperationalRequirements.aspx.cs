/*
 * Lets a user list, add, rename and delete operational requirement entries in a DevExpress grid,
 * keeping the database and the in-memory list under TimeTrackLogic.Logic.AuxiliarTables in step.
 * Page_Load checks access, prepares the title, grid resources and delete button on the first
 * request, then binds the grid from that list on every request. Each grid edit handler writes to
 * the database first, mirrors the change in the list, cancels the grid's own data operation and
 * rebinds. The bulk delete button does the same for each checked row.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

public partial class AuxiliaryTables_OperationalRequirements : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // When ValidateUserAccess returns false nothing else runs, not even the grid binding.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirements))
            {
                return;
            }

            // The audit entry, title, grid resources and button visibility are set up once, so
            // later postbacks and grid callbacks skip them.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("OperationalSkills");
                loadLanguageResources();

                // The bulk delete button is hidden when the delete function is not found; the
                // grid's own commands get their permissions through loadLanguageResources.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsDelete)) ASPxButtonDelete.Visible = false;
            }

            // Binding runs on every request, postbacks and callbacks included, because a
            // DataSource assigned in code is not kept between requests and the grid needs its rows
            // to handle callbacks.
            BindGridView();
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.OperationalSkills;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsCreate);
    }
    private void BindGridView()
    {
        // The grid reads the shared list directly, so its rows show whatever the handlers below
        // have added, renamed or removed.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // ToString on Name relies on RowValidating, which rejects a null Name before the grid
        // raises RowInserting.
        var auxTableEntry = new OperationalRequirementDto
        {
            Name = e.NewValues["Name"].ToString(),
        };
        // The database is written before the list, so if AddOperationalRequirementDto throws, the
        // list never gets the new entry.
        TimeTrackLogic.Logic.Datatabase.AddOperationalRequirementDto(auxTableEntry);
        TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Add(auxTableEntry);
        // Cancelling stops the grid from inserting through its own data source, since the row is
        // already stored; CancelEdit closes the edit form and the rebind shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {


        // The key name must match the grid's key field, and the cast only succeeds when the key
        // arrives as a boxed Guid.
        Guid id = (Guid)e.Keys["IdOperationalRequirements"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == id);
        // An id no longer in the list is ignored: no database delete runs and the grid is only
        // rebound.
        if (auxTableEntry != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteOperationalRequirementDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Remove(auxTableEntry);
        }
        e.Cancel = true;
        BindGridView();


    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdOperationalRequirements"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == id);
        if (auxTableEntry != null)
        {
            // The list entry is changed before the database call, so it keeps the new name even if
            // UpdateOperationalRequirementDto throws.
            auxTableEntry.Name = e.NewValues["Name"].ToString();
            
            TimeTrackLogic.Logic.Datatabase.UpdateOperationalRequirementDto(auxTableEntry);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        var validationMessage = string.Empty;
        // Only a null Name is rejected; while an error is set the grid keeps the edit form open
        // and raises neither RowInserting nor RowUpdating.
        if (e.NewValues["Name"] == null)
        {
            e.Errors[ASPxGridView1.Columns["Name"]] = "O campo 'Nome' é obrigatório.";
            validationMessage += "O campo 'Nome' é obrigatório. ";
        }


        // With one check, RowError holds at most one message, shown for the whole row.
        if (e.Errors.Count > 0) e.RowError = validationMessage;
    }
    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {

            // Returns the key of every selected row as an object, so the list is empty when
            // nothing is checked.
            var checked_list = ASPxGridView1.GetSelectedFieldValues("IdOperationalRequirements");

            if (checked_list.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            else
            {
                foreach (var entityId in checked_list)
                {

                    // Each boxed key goes through ToString and Guid.Parse; a value that fails to
                    // parse throws into the catch, and rows deleted earlier in the loop stay
                    // deleted.
                    Guid idToDelete = Guid.Parse(entityId.ToString());
                    OperationalRequirementDto entityToDelete = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == idToDelete);


                    // Ids missing from the list are skipped, and the success alert below still
                    // appears.
                    if (entityToDelete != null)
                    {
                        TimeTrackLogic.Logic.Datatabase.DeleteOperationalRequirementDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Remove(entityToDelete);
                    }

                }

                ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.OperationalRequirement), "Success");
                BindGridView();
                return;
            }

        }
        catch (Exception ex)
        {
            // Errors are only logged: the user gets no alert and the grid is not rebound.
            Shared.Log.Error("Error delete! ", ex);
        }

    }

}
