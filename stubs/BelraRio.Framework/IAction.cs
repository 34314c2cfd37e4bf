// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// An undoable action a verb may return.
    /// </summary>
    public interface IAction
    {
    }
}
