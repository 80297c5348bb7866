namespace CaltaDex.System
{
    /// <summary>
    /// The replay state of the scene gallery as the script commands reach it: the wrapper is
    /// ReplayMode itself (GetReplayMode, ReplaySet, ReplayEnd).
    /// </summary>
    public class ReplayModeWrapper : ReplayMode
    {
    }
}
