// Stand-in (small working replacement) for the SmartFox client API: a request to the server.
using System.Text.Json.Nodes;

namespace Sfs2X.Requests
{
    public abstract class BaseRequest
    {
        internal abstract JsonObject Message();
    }
}
