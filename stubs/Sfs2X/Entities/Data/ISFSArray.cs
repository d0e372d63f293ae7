// Stand-in (small working replacement) for the SmartFox client API: an array of objects.
using System.Collections;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray : IEnumerable
    {
        int Count { get; }

        void AddSFSObject(ISFSObject value);
    }
}
