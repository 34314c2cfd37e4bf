// Stands in for the BelraRio host program.
namespace BelraRio
{
    /// <summary>
    /// Hands out the host's version resources (icons, texts) by key.
    /// </summary>
    public interface IVersionService
    {
        T Get<T>(string key);
    }
}
