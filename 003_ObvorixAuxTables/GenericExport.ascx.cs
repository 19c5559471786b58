using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;

/// <summary>
///     The export control of the grid pages: sends the rows that the page's grid shows as a CSV file.
/// </summary>
public class GenericExport : UserControl
{
    protected Button ButtonExport;

    protected void Page_Load(object sender, EventArgs e)
    {
        ScriptManager.GetCurrent(Page)?.RegisterPostBackControl(ButtonExport);
    }

    protected void ButtonExport_Click(object sender, EventArgs e)
    {
        ASPxGridView grid = FindGrid(Page);
        var csv = new StringBuilder();
        csv.AppendLine(string.Join(",", grid.Columns.Select(c => Quote(c.Caption ?? c.FieldName))));
        foreach (object row in grid.GetVisibleRows())
            csv.AppendLine(string.Join(",", grid.Columns.Select(c => Quote(grid.GetRowDisplayText(row, c)))));

        Response.Clear();
        Response.ContentType = "text/csv";
        Response.ContentEncoding = Encoding.UTF8;
        Response.AddHeader("Content-Disposition", "attachment; filename=" + Path.GetFileNameWithoutExtension(Request.Path) + ".csv");
        Response.Write(csv.ToString());
        Response.End();
    }

    private static ASPxGridView FindGrid(Control control)
    {
        return control as ASPxGridView ?? control.Controls.Cast<Control>().Select(FindGrid).FirstOrDefault(g => g != null);
    }

    private static string Quote(string value)
    {
        return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
    }
}
