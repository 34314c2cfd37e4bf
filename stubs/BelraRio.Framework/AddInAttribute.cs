// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// Marks a class the host finds and creates as an add-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AddInAttribute : Attribute
    {
        public AddInAttribute(string name = null, string version = null)
        {
            this.Name = name;
            this.Version = version;
        }

        public string Name { get; private set; }

        public string Version { get; private set; }
    }
}
