// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Reads and saves named configs.
    /// </summary>
    public interface IProfileService
    {
        T Get<T>(SettingsType type, string name);

        void Update(object config, string name);
    }
}
