// Stand-in (small working replacement) for the SmartFox client API: a user and its variables.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public SFSUser(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public bool IsItMe { get; private set; }

        public List<UserVariable> GetVariables()
        {
            return new List<UserVariable>(variables.Values);
        }

        /// <summary>
        /// Stores every variable as given, where the API's SFSUser removes a variable whose value
        /// is null.
        /// </summary>
        internal void SetVariable(UserVariable variable)
        {
            variables[variable.Name] = variable;
        }
    }
}
