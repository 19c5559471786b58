// Stand-in for DevExpress.Web (ASPxGridView, ASPxButton): only the members time.track's pages call.
// The grid renders a plain HTML table of its DataSource, with a selection check box on each row, the New, Edit
// and Delete commands, and an edit row; it raises RowValidating, then RowInserting, RowUpdating or RowDeleting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web
{
    public enum GridViewRowType
    {
        Data
    }

    public class GridViewColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }

    public class GridViewDataTextColumn : GridViewColumn
    {
    }

    public class GridViewDataComboBoxColumn : GridViewColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox { get; } = new ComboBoxProperties();
    }

    public class ComboBoxProperties
    {
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public object DataSource { get; set; }
        public string ValueField { get; set; }
        public string TextField { get; set; }

        internal IEnumerable<ListEditItem> AllItems => Items.Concat(((IEnumerable)DataSource ?? new object[0]).Cast<object>()
            .Select(o => new ListEditItem { Value = ASPxGridView.Field(o, ValueField), Text = ASPxGridView.Field(o, TextField)?.ToString() }));
    }

    public class ListEditItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : List<ListEditItem>
    {
    }

    public class GridViewColumnCollection : List<GridViewColumn>
    {
        public GridViewColumn this[string name] => this.FirstOrDefault(c => c.FieldName == name);
    }

    /// <summary>
    ///     The grid's rights, kept in its view state across postbacks.
    /// </summary>
    public class GridViewDataSecurity
    {
        private readonly StateBag state;

        internal GridViewDataSecurity(StateBag state)
        {
            this.state = state;
        }

        public bool AllowInsert { get { return (bool?)state["AllowInsert"] ?? true; } set { state["AllowInsert"] = value; } }
        public bool AllowEdit { get { return (bool?)state["AllowEdit"] ?? true; } set { state["AllowEdit"] = value; } }
        public bool AllowDelete { get { return (bool?)state["AllowDelete"] ?? true; } set { state["AllowDelete"] = value; } }
    }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        public GridViewRowType RowType { get; set; }
        public object KeyValue { get; set; }
        public TableRow Row { get; set; }
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, IPostBackEventHandler
    {
        private string rowError;

        public string KeyFieldName { get; set; }
        public object DataSource { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        public GridViewDataSecurity SettingsDataSecurity => new GridViewDataSecurity(ViewState);

        public event EventHandler<ASPxDataValidationEventArgs> RowValidating;
        public event EventHandler<ASPxDataInsertingEventArgs> RowInserting;
        public event EventHandler<ASPxDataUpdatingEventArgs> RowUpdating;
        public event EventHandler<ASPxDataDeletingEventArgs> RowDeleting;
        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;

        /// <summary>
        ///     The key of the row being edited: "" for a new row, null when no row is.
        /// </summary>
        private string EditingKey
        {
            get { return (string)ViewState["EditingKey"]; }
            set { ViewState["EditingKey"] = value; }
        }

        private IEnumerable<object> Rows => ((IEnumerable)DataSource ?? new object[0]).Cast<object>();

        internal static object Field(object row, string field)
        {
            return row.GetType().GetProperty(field)?.GetValue(row);
        }

        private object Key(string key)
        {
            return Rows.Select(r => Field(r, KeyFieldName)).FirstOrDefault(k => k?.ToString() == key);
        }

        /// <summary>
        ///     The rows that the grid shows: those that HtmlRowPrepared leaves visible.
        /// </summary>
        public List<object> GetVisibleRows()
        {
            return Rows.Where(r =>
            {
                var tableRow = new TableRow();
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs { RowType = GridViewRowType.Data, KeyValue = Field(r, KeyFieldName), Row = tableRow });
                return tableRow.Visible;
            }).ToList();
        }

        /// <summary>
        ///     The text that the grid shows in the column of a row.
        /// </summary>
        public string GetRowDisplayText(object row, GridViewColumn column)
        {
            return DisplayText(column, Field(row, column.FieldName));
        }

        public void CancelEdit()
        {
            EditingKey = null;
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            string[] keys = Page.Request.Form.GetValues(UniqueID + "$Select") ?? new string[0];
            return Rows.Where(r => keys.Contains(Field(r, KeyFieldName)?.ToString())).Select(r => Field(r, fieldNames[0])).ToList();
        }

        #region Commands

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            string command = eventArgument.Split(':')[0];
            string key = eventArgument.Substring(command.Length).TrimStart(':');
            if (command == "New" && SettingsDataSecurity.AllowInsert || command == "Edit" && SettingsDataSecurity.AllowEdit)
                EditingKey = key;
            else if (command == "Cancel")
                CancelEdit();
            else if (command == "Delete" && SettingsDataSecurity.AllowDelete)
            {
                var deleting = new ASPxDataDeletingEventArgs();
                deleting.Keys[KeyFieldName] = Key(key);
                RowDeleting?.Invoke(this, deleting);
            }
            else if (command == "Update")
                Update();
        }

        private void Update()
        {
            var validation = new ASPxDataValidationEventArgs();
            foreach (GridViewColumn column in Columns)
            {
                string value = Page.Request.Form[UniqueID + "$Edit$" + column.FieldName];
                validation.NewValues[column.FieldName] = string.IsNullOrEmpty(value) ? null : value;
            }
            RowValidating?.Invoke(this, validation);
            if (validation.Errors.Count > 0 || !string.IsNullOrEmpty(validation.RowError))
            {
                rowError = validation.RowError;
                return;
            }

            if (EditingKey == "")
            {
                var inserting = new ASPxDataInsertingEventArgs();
                Copy(validation.NewValues, inserting.NewValues);
                RowInserting?.Invoke(this, inserting);
            }
            else
            {
                var updating = new ASPxDataUpdatingEventArgs();
                updating.Keys[KeyFieldName] = Key(EditingKey);
                Copy(validation.NewValues, updating.NewValues);
                RowUpdating?.Invoke(this, updating);
            }
        }

        private static void Copy(OrderedDictionary from, OrderedDictionary to)
        {
            foreach (DictionaryEntry entry in from)
                to[entry.Key] = entry.Value;
        }

        #endregion

        #region Rendering

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var table = new Table();
            var header = new TableHeaderRow();
            header.Cells.Add(new TableHeaderCell());
            foreach (GridViewColumn column in Columns)
                header.Cells.Add(new TableHeaderCell { Text = HttpUtility.HtmlEncode(column.Caption ?? column.FieldName) });
            header.Cells.Add(new TableHeaderCell { Text = SettingsDataSecurity.AllowInsert ? Command("New", "", "Novo") : "" });
            table.Rows.Add(header);

            if (EditingKey == "")
                table.Rows.Add(EditRow(null));
            foreach (object row in Rows)
            {
                string key = Field(row, KeyFieldName)?.ToString();
                if (key == EditingKey)
                {
                    table.Rows.Add(EditRow(row));
                    continue;
                }
                var tableRow = new TableRow();
                tableRow.Cells.Add(new TableCell { Text = $"<input type=\"checkbox\" name=\"{UniqueID}$Select\" value=\"{key}\" />" });
                foreach (GridViewColumn column in Columns)
                    tableRow.Cells.Add(new TableCell { Text = HttpUtility.HtmlEncode(DisplayText(column, Field(row, column.FieldName))) });
                tableRow.Cells.Add(new TableCell { Text = (SettingsDataSecurity.AllowEdit ? Command("Edit", key, "Editar") : "") + " " + (SettingsDataSecurity.AllowDelete ? Command("Delete", key, "Eliminar") : "") });
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs { RowType = GridViewRowType.Data, KeyValue = Field(row, KeyFieldName), Row = tableRow });
                table.Rows.Add(tableRow);
            }
            table.RenderControl(writer);
        }

        private TableRow EditRow(object row)
        {
            var tableRow = new TableRow();
            tableRow.Cells.Add(new TableCell { Text = HttpUtility.HtmlEncode(rowError) });
            foreach (GridViewColumn column in Columns)
            {
                string name = UniqueID + "$Edit$" + column.FieldName;
                string value = row == null ? "" : Field(row, column.FieldName)?.ToString();
                if (column is GridViewDataComboBoxColumn combo)
                    tableRow.Cells.Add(new TableCell { Text = $"<select name=\"{name}\"><option value=\"\"></option>" + string.Concat(combo.PropertiesComboBox.AllItems.Select(i =>
                        $"<option value=\"{HttpUtility.HtmlAttributeEncode(i.Value?.ToString())}\"{(i.Value?.ToString() == value ? " selected=\"selected\"" : "")}>{HttpUtility.HtmlEncode(i.Text)}</option>")) + "</select>" });
                else
                    tableRow.Cells.Add(new TableCell { Text = $"<input type=\"text\" name=\"{name}\" value=\"{HttpUtility.HtmlAttributeEncode(value)}\" />" });
            }
            tableRow.Cells.Add(new TableCell { Text = Command("Update", "", "Gravar") + " " + Command("Cancel", "", "Cancelar") });
            return tableRow;
        }

        private static string DisplayText(GridViewColumn column, object value)
        {
            if (column is GridViewDataComboBoxColumn combo)
                return combo.PropertiesComboBox.AllItems.FirstOrDefault(i => i.Value?.ToString() == value?.ToString())?.Text ?? value?.ToString();
            return value?.ToString();
        }

        private string Command(string command, string key, string text)
        {
            string argument = key == "" ? command : command + ":" + key;
            return $"<a href=\"{HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, argument, true))}\">{text}</a>";
        }

        #endregion
    }

    public class ASPxButton : WebControl, IPostBackEventHandler
    {
        public string Text { get; set; }

        public event EventHandler Click;

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Input;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Page.ClientScript.RegisterForEventValidation(UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            base.AddAttributesToRender(writer);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.Web.Data
{
    public class ASPxDataValidationEventArgs : EventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
        public Dictionary<GridViewColumn, string> Errors { get; } = new Dictionary<GridViewColumn, string>();
        public string RowError { get; set; }
    }

    public class ASPxDataInsertingEventArgs : EventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
        public bool Cancel { get; set; }
    }

    public class ASPxDataUpdatingEventArgs : EventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
        public bool Cancel { get; set; }
    }

    public class ASPxDataDeletingEventArgs : EventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public bool Cancel { get; set; }
    }
}
