/*
 * Loads localized strings from this assembly's embedded resources under one fixed base name, and
 * can fill format placeholders in them.
 */
using System.Text;
using System.Reflection;
using System.Resources;

namespace BelraRio.Toolbox
{
    static class SR
    {
        static readonly string BaseName = "BelraRio.Toolbox.Core.Resources";

        static ResourceManager reader;

        public static ResourceManager Reader
        {
            get
            {
                // The ResourceManager is built on first access and then reused for every later
                // lookup.
                if (reader == null)
                {
                    reader = new ResourceManager(SR.BaseName, Assembly.GetExecutingAssembly());
                }
                return reader;
            }
        }

        public static string Get(string name)
        {
            return Reader.GetString(name);
        }

        public static string Get(string name, params object[] args)
        {
            // GetString yields null for an unknown name, and string.Format rejects a null format
            // with ArgumentNullException.
            string format = Get(name);
            return string.Format(format, args);
        }
    }
}
