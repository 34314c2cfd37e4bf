// Stands in for the BelraRio host program.
using System.Drawing;

namespace BelraRio
{
    /// <summary>
    /// Hands out the host's version resources: "Window_Icon" is the program's icon.
    /// </summary>
    public class VersionService : IVersionService
    {
        public T Get<T>(string key)
        {
            if (key == "Window_Icon")
            {
                return (T)(object)SystemIcons.Application;
            }
            return default(T);
        }
    }
}
