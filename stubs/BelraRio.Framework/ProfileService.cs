// Stands in for the BelraRio host program.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelraRio.Framework
{
    /// <summary>
    /// Reads configs through their configurators: the shipped files in the data folder,
    /// or the user's saved copy; saves only into the user folder.
    /// </summary>
    public class ProfileService : IProfileService
    {
        #region Field

        private readonly string dataFolder;
        private readonly string userFolder;
        private readonly List<ProfileConfigurator> configurators;

        #endregion

        #region Constructor

        public ProfileService(string dataFolder, string userFolder, IEnumerable<ProfileConfigurator> configurators)
        {
            this.dataFolder = dataFolder;
            this.userFolder = userFolder;
            this.configurators = configurators.ToList();
        }

        #endregion

        #region IProfileService

        public T Get<T>(SettingsType type, string name)
        {
            ProfileConfigurator configurator = this.configurators.First(c => c.Name == name);
            object config = null;
            if (type == SettingsType.System || type == SettingsType.User)
            {
                config = configurator.Load(this.userFolder);
            }
            if (config == null)
            {
                config = configurator.Load(this.dataFolder);
            }
            return config is T ? (T)config : default(T);
        }

        public void Update(object config, string name)
        {
            ProfileConfigurator configurator = this.configurators.First(c => c.Name == name);
            Directory.CreateDirectory(this.userFolder);
            configurator.Save(config, this.userFolder);
        }

        #endregion
    }
}
