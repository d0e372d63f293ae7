// Stand-in (small working replacement) for the SmartFox client API: the request to leave a room.
using System.Text.Json.Nodes;
using Sfs2X.Entities;

namespace Sfs2X.Requests
{
    public class LeaveRoomRequest : BaseRequest
    {
        private readonly Room room;

        public LeaveRoomRequest(Room room)
        {
            this.room = room;
        }

        internal override JsonObject Message()
        {
            return new JsonObject { ["t"] = "leave", ["room"] = room.Id };
        }
    }
}
