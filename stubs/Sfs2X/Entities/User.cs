// Stand-in (small working replacement) for the SmartFox client API: a user.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }

        string Name { get; }

        bool IsItMe { get; }

        List<UserVariable> GetVariables();
    }
}
