/*
 * Maintains the cached list of cities through a DevExpress grid. Page_Load checks access and binds
 * the grid. The row insert, update and delete handlers, plus the bulk delete button, each write to
 * the database first and then apply the same change to TimeTrackLogic.Logic.AuxiliarTables.Cities.
 * Each handler then cancels the grid's own data operation and rebinds from that cached list. The
 * row keyed by Oids.idCity is hidden from the grid and skipped by the bulk delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils.Shared;
using DevExpress.Web;
using DevExpress.Web.Data;

public partial class AuxiliaryTables_Cities : BasePageExtended
{
    /// <summary>
    /// Returns before any binding when ValidateUserAccess fails. The audit entry, the localized
    /// texts and the delete button's visibility are set only on the first non-callback request,
    /// while the grid is rebound on every request, callbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCities)) return;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Cities");
                loadLanguageResources();

                // Hides the bulk delete button when FunctionExists reports false for the cities
                // delete function id; the grid's own update, delete and create rights are passed
                // separately in loadLanguageResources.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete))
                    this.ASPxButtonDelete.Visible = false;
            }

            BindGridView();
        }
        catch (Exception ex)
        {
            // Any exception from access validation, setup or binding is logged and not rethrown.
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resx.Cities;
        ConfigureGridResources(ASPxGridView1,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Cities;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Name is converted with ToString and no null check, relying on RowValidating to reject a
        // missing Name.
        CityDto newCity = new CityDto()
        {
            Name = e.NewValues["Name"].ToString(),
        };

        // The database is written before the cache, so an exception from AddCityDto leaves the
        // cached list unchanged.
        TimeTrackLogic.Logic.Datatabase.AddCityDto(newCity);
        TimeTrackLogic.Logic.AuxiliarTables.Cities.Add(newCity);

        // Cancelling keeps the grid from applying the insert to its data source itself; CancelEdit
        // closes the edit form and the rebind shows the cached list, new row included.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        Guid idCity = (Guid)e.Keys["IdCity"];
        // A key not found in the cache changes nothing, but the grid is still rebound.
        CityDto city = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == idCity);

        if (city != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteCityDto(idCity);
            TimeTrackLogic.Logic.AuxiliarTables.Cities.Remove(city);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        Guid idCity = (Guid)e.Keys["IdCity"];
        CityDto city = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == idCity);

        if (city != null)
        {
            city.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Datatabase.UpdateCityDto(city);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        string message = string.Empty;

        if (e.NewValues["Name"] == null)
        {
            // Each missing field gets an error on its own column, and its text is also appended to
            // the row-level message.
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
            List<object> selectedRows = ASPxGridView1.GetSelectedFieldValues("IdCity");

            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (var id in selectedRows)
            {
                Guid idToDelete = Guid.Parse(id.ToString());
                // Keys equal to Oids.idCity are skipped even when selected. With two selected
                // keys, one of them Oids.idCity, only the other city is deleted.
                if(idToDelete == Oids.idCity)
                    continue;

                CityDto city = TimeTrackLogic.Logic.AuxiliarTables.Cities.FirstOrDefault(x => x.IdCity == idToDelete);
                if (city != null)
                {
                    TimeTrackLogic.Logic.Datatabase.DeleteCityDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Cities.Remove(city);
                }
            }

            // Shown whenever at least one row was selected, even if every selected key was skipped
            // or missing from the cache.
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success", "");

            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete city! ", ex);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Exibir/Ocultar o item default do sistema
        if (e.RowType == GridViewRowType.Data)
        {
            // A data row whose key equals Oids.idCity is hidden both by an inline display:none
            // style and by Visible = false.
            if (Guid.Parse(e.KeyValue.ToString()) == Oids.idCity)
            {
                e.Row.Style["display"] = "none";
                e.Row.Visible = false;
            }
        }
    }
}
