// Stand-in (small working replacement) for the SmartFox client API: the logout request.
using System.Text.Json.Nodes;

namespace Sfs2X.Requests
{
    public class LogoutRequest : BaseRequest
    {
        internal override JsonObject Message()
        {
            return new JsonObject { ["t"] = "logout" };
        }
    }
}
