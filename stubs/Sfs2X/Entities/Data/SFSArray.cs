// Stand-in (small working replacement) for the SmartFox client API: an array of objects.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        private readonly List<ISFSObject> items = new List<ISFSObject>();

        public int Count { get { return items.Count; } }

        public void AddSFSObject(ISFSObject value) { items.Add(value); }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
