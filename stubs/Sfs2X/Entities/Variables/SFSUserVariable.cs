// Stand-in (small working replacement) for the SmartFox client API: a user variable.
namespace Sfs2X.Entities.Variables
{
    public class SFSUserVariable : UserVariable
    {
        private readonly object value;

        public SFSUserVariable(string name, object value)
        {
            Name = name;
            this.value = value;
        }

        public string Name { get; private set; }

        public string GetStringValue()
        {
            return (string)value;
        }
    }
}
