namespace Resources.Localization
{
    /// <summary>
    ///     The application's texts, under the name that the global-namespace pages use.
    /// </summary>
    public class Resx : time.track.logic.Resources.Localization.Resx
    {
    }
}
