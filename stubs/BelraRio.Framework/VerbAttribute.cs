// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// Gives a verb class its group and id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VerbAttribute : Attribute
    {
        public VerbAttribute(string group, string id)
        {
            this.Group = group;
            this.ID = id;
        }

        public string Group { get; private set; }

        public string ID { get; private set; }
    }
}
