// Stand-in (small working replacement) for the SmartFox client API: an event and its parameters.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args;
        }

        public string Type { get; private set; }

        public IDictionary<string, object> Params { get; private set; }
    }
}
