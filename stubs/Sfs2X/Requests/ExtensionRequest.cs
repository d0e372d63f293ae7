// Stand-in (small working replacement) for the SmartFox client API: a command to the server extension.
using System.Text.Json.Nodes;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
    public class ExtensionRequest : BaseRequest
    {
        private readonly string cmd;
        private readonly ISFSObject parameters;
        private readonly Room room;

        /// <summary>
        /// useUDP is ignored in this stub, while in SmartFox it sends the request over UDP.
        /// </summary>
        public ExtensionRequest(string cmd, ISFSObject parameters, Room room, bool useUDP)
        {
            this.cmd = cmd;
            this.parameters = parameters;
            this.room = room;
        }

        internal override JsonObject Message()
        {
            return new JsonObject { ["t"] = "ext", ["cmd"] = cmd, ["room"] = room == null ? -1 : room.Id, ["params"] = WireCodec.Encode(parameters) };
        }
    }
}
