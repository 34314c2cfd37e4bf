// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// A tool that runs a verb with its arguments.
    /// </summary>
    public class VerbTool : Tool
    {
        public VerbID VerbID { get; set; }

        public string Arguments { get; set; }

        public string Preview { get; set; }
    }
}
