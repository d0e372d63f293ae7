// Stand-in (small working replacement) for the SmartFox client API: a typed key-value object.
namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        void PutInt(string key, int value);

        void PutLong(string key, long value);

        void PutBool(string key, bool value);

        void PutText(string key, string value);

        void PutUtfString(string key, string value);

        void PutSFSArray(string key, ISFSArray value);

        int GetInt(string key);

        long GetLong(string key);

        bool GetBool(string key);

        string GetText(string key);

        ISFSArray GetSFSArray(string key);

        bool ContainsKey(string key);

        string[] GetKeys();
    }
}
