using time.track.logic;

/// <summary>
///     What the portal keeps in a user's session.
/// </summary>
public class TimeTrackLogic
{
    public Logic Logic { get; set; }
}
