// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The external tool programs the host can start.
    /// </summary>
    public enum ToolkitId
    {
        HandWrite,
        Magnifier,
        ScreenRecord
    }
}
