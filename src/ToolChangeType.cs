namespace BelraRio.Toolbox
{
    /// <summary>
    /// The kind of a toolbar change.
    /// </summary>
    public enum ToolChangeType
    {
        /// <summary>
        /// On Add, ToolChanged handlers place the new button on the panel.
        /// </summary>
        Add,
        Delete
    }
}
