/*
 * Maintains the cached list of contracts, which have only a Name, through a DevExpress grid.
 * Page_Load checks access and binds the grid to TimeTrackLogic.Logic.AuxiliarTables.Contracts.
 * Insert, update, row delete and the bulk delete button each persist to the database first and
 * then apply the change to the cached list. Each then cancels the grid's own data operation and
 * rebinds from the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils.Shared;
using DevExpress.Web.Data;

public partial class AuxiliaryTables_Contracts : BasePageExtended
{
    /// <summary>
    /// Returns early when ValidateUserAccess fails. Auditing, localized texts and delete button
    /// visibility are handled only on the first non-callback request, and the grid is bound on
    /// every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContracts)) return;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Contracts");
                loadLanguageResources();

                // Hides the bulk delete button when FunctionExists reports false for the contracts
                // delete function id.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsDelete))
                    this.ASPxButtonDelete.Visible = false;
            }

            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resx.Contracts;
        ConfigureGridResources(ASPxGridView1,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Contracts;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Name is converted with no null check, relying on RowValidating to reject a missing Name.
        ContractDto newContract = new ContractDto()
        {
            Name = e.NewValues["Name"].ToString(),
        };

        // Database first, so an exception from AddContractDto leaves the cache unchanged.
        TimeTrackLogic.Logic.Datatabase.AddContractDto(newContract);
        TimeTrackLogic.Logic.AuxiliarTables.Contracts.Add(newContract);

        // Cancelling stops the grid from inserting into its data source itself; the rebind shows
        // the cached list with the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        Guid idContract = (Guid)e.Keys["IdContract"];
        // A key missing from the cache changes nothing but still triggers a rebind.
        ContractDto Contract = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == idContract);

        if (Contract != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteContractDto(idContract);
            TimeTrackLogic.Logic.AuxiliarTables.Contracts.Remove(Contract);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        // idCity holds the IdContract key of the edited row.
        Guid idCity = (Guid)e.Keys["IdContract"];
        ContractDto Contract = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == idCity);

        if (Contract != null)
        {
            // Changes the cached object in place, then persists it.
            Contract.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Datatabase.UpdateContractDto(Contract);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        string message = string.Empty;

        // Name is the only required field; its error goes on the column and into the row message.
        if (e.NewValues["Name"] == null)
        {
            e.Errors[ASPxGridView1.Columns["Name"]] = "O campo 'Nome' é obrigatório.";
            message += "O campo 'Nome' é obrigatório. ";
        }

        if (e.Errors.Count > 0)
        {
            e.RowError = message;
        }
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Each selected IdContract value is parsed from its string form and deleted from the
            // database and then from the cache; keys not in the cache are skipped.
            List<object> selectedRows = ASPxGridView1.GetSelectedFieldValues("IdContract");

            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (var id in selectedRows)
            {
                Guid idToDelete = Guid.Parse(id.ToString());

                ContractDto Contract = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == idToDelete);
                if (Contract != null)
                {
                    TimeTrackLogic.Logic.Datatabase.DeleteContractDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Contracts.Remove(Contract);
                }
            }

            // Shown once at least one row was selected, regardless of how many keys were actually
            // found.
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Contracts),"Success","");

            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete EmployeeWorkCity! ", ex);
        }
    }
}
