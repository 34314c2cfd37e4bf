// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// Names a verb by group and id; its text form is "Group,Id".
    /// </summary>
    public class VerbID
    {
        public VerbID(string group, string id)
        {
            this.Group = group;
            this.Id = id;
        }

        public string Group { get; private set; }

        public string Id { get; private set; }

        public override string ToString()
        {
            return this.Group + "," + this.Id;
        }

        public static bool TryPrase(string text, out VerbID id)
        {
            id = null;
            string[] parts = text.Split(',');
            if (parts.Length != 2)
            {
                return false;
            }

            id = new VerbID(parts[0], parts[1]);
            return true;
        }
    }
}
