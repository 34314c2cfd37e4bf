// Stands in for the BelraRio host program.
using System.IO;

namespace BelraRio.Framework
{
    /// <summary>
    /// Reads and writes one named config as an XML file.
    /// </summary>
    public abstract class ProfileConfigurator
    {
        #region Property

        public abstract string Name { get; }

        protected abstract string ConfigName { get; }

        /// <summary>
        /// The file SaveConfig writes to.
        /// </summary>
        protected string Userfile { get; private set; }

        #endregion

        #region Method

        public object Load(string folder)
        {
            return LoadConfig(Path.Combine(folder, this.ConfigName + ".xml"));
        }

        public void Save(object config, string folder)
        {
            this.Userfile = Path.Combine(folder, this.ConfigName + ".xml");
            SaveConfig(config);
        }

        protected abstract object LoadConfig(string path);

        protected abstract void SaveConfig(object config);

        #endregion
    }
}
