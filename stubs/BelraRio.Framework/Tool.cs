// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A tool the host defines: shown as a button or a menu item.
    /// </summary>
    public class Tool
    {
        public string ID { get; set; }

        public string Text { get; set; }
    }
}
