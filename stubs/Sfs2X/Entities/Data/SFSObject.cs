// Stand-in (small working replacement) for the SmartFox client API: a typed key-value object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Only a few of the API's Put and Get methods are here, and there is no GetUtfString, so no
    /// getter can read back a value put with PutUtfString.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, (string Type, object Value)> data = new Dictionary<string, (string Type, object Value)>();

        public void PutInt(string key, int value) { data[key] = ("int", value); }

        public void PutLong(string key, long value) { data[key] = ("long", value); }

        public void PutBool(string key, bool value) { data[key] = ("bool", value); }

        public void PutText(string key, string value) { data[key] = ("text", value); }

        public void PutUtfString(string key, string value) { data[key] = ("utf", value); }

        public void PutSFSArray(string key, ISFSArray value) { data[key] = ("array", value); }

        public int GetInt(string key) { return (int)Get(key, "int"); }

        public long GetLong(string key) { return (long)Get(key, "long"); }

        public bool GetBool(string key) { return (bool)Get(key, "bool"); }

        public string GetText(string key) { return (string)Get(key, "text"); }

        public ISFSArray GetSFSArray(string key) { return (ISFSArray)Get(key, "array"); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        public string[] GetKeys() { return data.Keys.ToArray(); }

        // A missing key gives null (so a value getter throws); a value of another type throws.
        private object Get(string key, string type)
        {
            (string Type, object Value) entry;
            if (!data.TryGetValue(key, out entry))
                return null;
            if (entry.Type != type)
                throw new InvalidCastException("\"" + key + "\" holds " + entry.Type + ", read as " + type);
            return entry.Value;
        }
    }
}
