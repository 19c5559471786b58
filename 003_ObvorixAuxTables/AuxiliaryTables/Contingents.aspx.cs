/*
 * Maintains the cached contingents list through a DevExpress grid whose rows carry a name, code,
 * description, fixed value and three coded choices: calculation type, period and days-or-hours.
 * Each bind refills the three combo box columns from the GetData lists of their DTO types and then
 * binds the grid to TimeTrackLogic.Logic.AuxiliarTables.Contingents. Insert, update, delete and
 * the bulk delete button each write to the database first and then apply the change to that cached
 * list. Each handler cancels the grid's own data operation and rebinds, so the grid always shows
 * the cache.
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

public partial class AuxiliaryTables_Contingents : BasePageExtended
{
    /// <summary>
    /// Returns early when ValidateUserAccess fails. Auditing, localized texts and hiding the delete
    /// button happen only on the first non-callback request, but BindGridView runs on every
    /// request, so the combo lookups and rows are present during callbacks too.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingents)) return;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Contingents");
                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsDelete))
                    this.ASPxButtonDelete.Visible = false;
            }

            BindGridView();
        }
        catch (Exception ex)
        {
            // Exceptions are logged and not rethrown.
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        LabelPageTitle.Text = Resx.Contingents;
        ConfigureGridResources(ASPxGridView1,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsCreate);
    }

    /// <summary>
    /// Runs on every bind, so the combo box lookups are rebuilt each time before the grid reads its
    /// rows.
    /// </summary>
    private void BindGridView()
    {

        //Adicionar os items da dropdownlist
        GridViewDataComboBoxColumn comboBoxColumn = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "CalcValues");
        // A column whose FieldName is not found is skipped without error.
        if (comboBoxColumn != null)
        {
            // Items are cleared so the column lists only the GetData rows. ValueField names the
            // property whose value is stored in the contingent, and TextField names the one shown
            // to the user.
            comboBoxColumn.PropertiesComboBox.Items.Clear();
            comboBoxColumn.PropertiesComboBox.DataSource = ContingentCalcValuesDto.GetData();
            comboBoxColumn.PropertiesComboBox.ValueField = "CalcValues";
            comboBoxColumn.PropertiesComboBox.TextField = "Name";
        }

        //Adicionar os items da dropdownlist
        GridViewDataComboBoxColumn comboBoxColumnPeriod = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "Period");
        if (comboBoxColumnPeriod != null)
        {
            comboBoxColumnPeriod.PropertiesComboBox.Items.Clear();
            comboBoxColumnPeriod.PropertiesComboBox.DataSource = ContingentPeriodDto.GetData();
            comboBoxColumnPeriod.PropertiesComboBox.ValueField = "Period";
            comboBoxColumnPeriod.PropertiesComboBox.TextField = "Name";
        }

        //Adicionar os items da dropdownlist
        GridViewDataComboBoxColumn comboBoxColumnDaysOrHours = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "DaysOrHours");
        if (comboBoxColumnDaysOrHours != null)
        {
            comboBoxColumnDaysOrHours.PropertiesComboBox.Items.Clear();
            comboBoxColumnDaysOrHours.PropertiesComboBox.DataSource = ContingentDaysOrHoursDto.GetData();
            comboBoxColumnDaysOrHours.PropertiesComboBox.ValueField = "DaysOrHours";
            comboBoxColumnDaysOrHours.PropertiesComboBox.TextField = "Name";
        }

        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Contingents;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        // Optional inputs fall back to defaults: a null FixedValue becomes 0, null CalcValues,
        // DaysOrHours or Period become 0, and a null Code or Description becomes an empty string.
        // Name is converted without a null check, relying on RowValidating.
        ContingentDto newContingent = new ContingentDto()
        {
            Name = e.NewValues["Name"].ToString(),
            FixedValue = e.NewValues["FixedValue"] == null ? 0 : Convert.ToDouble(e.NewValues["FixedValue"]),
            CalcValues = e.NewValues["CalcValues"] == null ? 0 : Convert.ToInt32(e.NewValues["CalcValues"]),
            Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString(),
            DaysOrHours = e.NewValues["DaysOrHours"] == null ? 0 : Convert.ToInt32(e.NewValues["DaysOrHours"]),
            Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString(),
            Period = e.NewValues["Period"] == null ? 0 : Convert.ToInt32(e.NewValues["Period"]),
        };

        // Persisted before the cache is changed, so an exception from AddContingentDto leaves the
        // cached list unchanged.
        TimeTrackLogic.Logic.Datatabase.AddContingentDto(newContingent);
        TimeTrackLogic.Logic.AuxiliarTables.Contingents.Add(newContingent);

        // Cancels the grid's own insert, closes the edit form and rebinds from the updated cache.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        Guid idContingent = (Guid)e.Keys["IdContingent"];
        // An unknown key changes nothing; the grid is still rebound.
        ContingentDto Contingent = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == idContingent);

        if (Contingent != null)
        {
            TimeTrackLogic.Logic.Datatabase.DeleteContingentDto(idContingent);
            TimeTrackLogic.Logic.AuxiliarTables.Contingents.Remove(Contingent);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        Guid idContingent = (Guid)e.Keys["IdContingent"];
        ContingentDto Contingent = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == idContingent);

        if (Contingent != null)
        {
            // The cached object is modified in place before UpdateContingentDto runs, so if that
            // call throws, the cache already holds the new values.
            Contingent.Name = e.NewValues["Name"].ToString();
            Contingent.CalcValues = Convert.ToInt32(e.NewValues["CalcValues"]);
            Contingent.FixedValue = Convert.ToDouble(e.NewValues["FixedValue"]);
            Contingent.DaysOrHours = Convert.ToInt32(e.NewValues["DaysOrHours"]);
            Contingent.Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString();
            Contingent.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();
            Contingent.Period = Convert.ToInt32(e.NewValues["Period"]);
            TimeTrackLogic.Logic.Datatabase.UpdateContingentDto(Contingent);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        string message = string.Empty;

        // Name, FixedValue, CalcValues, DaysOrHours and Period are required, while Code and
        // Description are not. For example, if both Name and Period are missing, each column gets
        // its own error and the row message joins the two texts.
        if (e.NewValues["Name"] == null)
        {
            e.Errors[ASPxGridView1.Columns["Name"]] = "O campo 'Nome' é obrigatório.";
            message += "O campo 'Nome' é obrigatório. ";
        }

        if (e.NewValues["FixedValue"] == null)
        {
            e.Errors[ASPxGridView1.Columns["FixedValue"]] = "O campo 'Valor fixo' é obrigatório.";
            message += "O campo 'Valor fixo' é obrigatório. ";
        }

        if (e.NewValues["CalcValues"] == null)
        {
            e.Errors[ASPxGridView1.Columns["CalcValues"]] = "O campo 'Tipo cálculos' é obrigatório.";
            message += "O campo 'Tipo cálculos' é obrigatório. ";
        }

        if (e.NewValues["DaysOrHours"] == null)
        {
            e.Errors[ASPxGridView1.Columns["DaysOrHours"]] = "O campo 'Dias ou horas' é obrigatório.";
            message += "O campo 'Dias ou horas' é obrigatório. ";
        }

        if (e.NewValues["Period"] == null)
        {
            e.Errors[ASPxGridView1.Columns["Period"]] = "O campo 'Periodo' é obrigatório.";
            message += "O campo 'Periodo' é obrigatório. ";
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
            // Reads the IdContingent value of every selected row; unlike the cities page, no key
            // is exempt from deletion.
            List<object> selectedRows = ASPxGridView1.GetSelectedFieldValues("IdContingent");

            if (selectedRows.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (var id in selectedRows)
            {
                // Selected values are parsed from their string form, so every one must be a valid
                // Guid text.
                Guid idToDelete = Guid.Parse(id.ToString());

                ContingentDto Contingent = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == idToDelete);
                if (Contingent != null)
                {
                    TimeTrackLogic.Logic.Datatabase.DeleteContingentDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Contingents.Remove(Contingent);
                }
            }

            // Reports success once at least one row was selected, whether or not every key was
            // found in the cache.
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Contingents), "Success", "");

            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }
}
