// Stand-in (small working replacement) for the SmartFox client API: event listener type.
using Sfs2X.Core;

namespace Sfs2X.Delegates
{
    public delegate void EventListenerDelegate(BaseEvent evt);
}
