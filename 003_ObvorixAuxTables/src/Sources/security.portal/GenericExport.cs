using System.Web.UI;

/// <summary>
///     The export control of the grid pages.
/// </summary>
public class GenericExport : UserControl
{
}
