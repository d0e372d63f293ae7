// Stand-in (small working replacement) for the SmartFox client API: the login request.
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
    public class LoginRequest : BaseRequest
    {
        private readonly string userName;
        private readonly string password;
        private readonly string zoneName;
        private readonly ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        internal override JsonObject Message()
        {
            // Sends the password as given, where the API's request sends it hashed with the
            // session token.
            return new JsonObject { ["t"] = "login", ["user"] = userName, ["pw"] = password, ["zone"] = zoneName, ["params"] = WireCodec.Encode(parameters) };
        }
    }
}
