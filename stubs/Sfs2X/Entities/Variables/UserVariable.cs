// Stand-in (small working replacement) for the SmartFox client API: a user variable.
namespace Sfs2X.Entities.Variables
{
    public interface UserVariable
    {
        string Name { get; }

        string GetStringValue();
    }
}
