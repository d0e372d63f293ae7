// Stand-in (small working replacement) for the SmartFox client API: connection settings.
namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string Zone { get; set; }

        public bool Debug { get; set; }

        public bool UseBlueBox { get; set; }
    }
}
