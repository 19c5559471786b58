/*
 * Lets a user list, add, rename and delete skill entries, titled as competencies, in a DevExpress
 * grid bound to the Skills list in TimeTrackLogic.Logic.AuxiliarTables. Page_Load checks access,
 * does first-request setup, then rebinds on every request. The grid handlers and the bulk delete
 * button each call the matching database method, apply the same change to the in-memory list, and
 * rebind the grid so it shows the list's current contents.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

public partial class AuxiliaryTables_Skills : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Denied access ends the load before any binding.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkills))
            {
                return;
            }

            // The audit entry, labels, grid resources and button visibility are only set on the
            // first full load.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Competencies");
                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsDelete)) ASPxButtonDelete.Visible = false;
            }

            // Binding is repeated each request because a DataSource assigned in code is not kept
            // between requests.
            BindGridView();
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }
    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resources.Localization.Resx.Competencies;
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsCreate);
    }
    private void BindGridView()
    {
        // The grid reads the shared Skills list, keyed by IdSkill in the handlers below.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Skills;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // ToString is reached only after RowValidating has rejected a null Name.
        var auxTableEntry = new SkillDto
        {
            Name = e.NewValues["Name"].ToString(),
        };
        // Database first, then the list, so a failed insert leaves the list as it was.
        TimeTrackLogic.Logic.Datatabase.AddSkillDto(auxTableEntry);
        TimeTrackLogic.Logic.AuxiliarTables.Skills.Add(auxTableEntry);
        // Cancelling stops the grid's own insert into its data source; CancelEdit closes the edit
        // form before the rebind.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The key arrives under IdSkill and must be a boxed Guid for the cast to succeed.
        Guid id = (Guid)e.Keys["IdSkill"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == id);
        // A missing id skips both deletes, and the grid is just rebound.
        if (auxTableEntry != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteSkillDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.Skills.Remove(auxTableEntry);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdSkill"];
        var auxTableEntry = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == id);
        if (auxTableEntry != null)
        {
            // The list entry takes the new name before UpdateSkillDto runs, so it keeps that name
            // even if the database call throws.
            auxTableEntry.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Datatabase.UpdateSkillDto(auxTableEntry);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        var validationMessage = string.Empty;
        // A null Name is the only rejected input; the error keeps the edit form open.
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

            // Returns the IdSkill value of each checked row; none checked means a warning and no
            // deletion.
            var checked_list = ASPxGridView1.GetSelectedFieldValues("IdSkill");

            if (checked_list.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            else
            {
                foreach (var entityId in checked_list)
                {

                    // Keys go through ToString and Guid.Parse; a failure jumps to the catch,
                    // leaving earlier deletions in place.
                    Guid idToDelete = Guid.Parse(entityId.ToString());
                    SkillDto entityToDelete = TimeTrackLogic.Logic.AuxiliarTables.Skills.FirstOrDefault(x => x.IdSkill == idToDelete);


                    // Ids not in the list are passed over, while the success alert still appears
                    // afterwards.
                    if (entityToDelete != null)
                    {
                        TimeTrackLogic.Logic.Datatabase.DeleteSkillDto(idToDelete);
                        TimeTrackLogic.Logic.AuxiliarTables.Skills.Remove(entityToDelete);
                    }

                }

                ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.Competencies), "Success");
                BindGridView();
                return;
            }

        }
        catch (Exception ex)
        {
            // The error is only logged; no alert is shown and the grid is not rebound.
            Shared.Log.Error("Error delete! ", ex);
        }

    }

}
