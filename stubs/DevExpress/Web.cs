// Stand-in for DevExpress.Web (ASPxGridView, ASPxButton): only the members time.track's pages call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI.WebControls;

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

    public class GridViewDataColumn : GridViewColumn
    {
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
    }

    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        public ComboBoxProperties PropertiesComboBox { get; } = new ComboBoxProperties();
    }

    public class ComboBoxProperties
    {
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public object DataSource { get; set; }
        public string ValueField { get; set; }
        public string TextField { get; set; }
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
        public GridViewColumn this[string name]
        {
            get { return this.FirstOrDefault(c => c.FieldName == name); }
        }
    }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        public GridViewRowType RowType { get; set; }
        public object KeyValue { get; set; }
        public TableRow Row { get; set; }
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);

    public class ASPxGridView : WebControl
    {
        public string KeyFieldName { get; set; }
        public object DataSource { get; set; }
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        public event EventHandler<Data.ASPxDataValidationEventArgs> RowValidating;
        public event EventHandler<Data.ASPxDataInsertingEventArgs> RowInserting;
        public event EventHandler<Data.ASPxDataUpdatingEventArgs> RowUpdating;
        public event EventHandler<Data.ASPxDataDeletingEventArgs> RowDeleting;
        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;

        public void CancelEdit()
        {
            throw new NotImplementedException("issue 4");
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            throw new NotImplementedException("issue 4");
        }
    }

    public class ASPxButton : WebControl
    {
        public string Text { get; set; }
        public event EventHandler Click;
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
