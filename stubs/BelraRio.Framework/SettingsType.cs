// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Which copy of a config to read: the shipped one or the user's.
    /// </summary>
    public enum SettingsType
    {
        Application,
        Shared,
        System,
        User
    }
}
