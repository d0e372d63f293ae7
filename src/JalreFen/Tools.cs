// Header and HoverButton import this namespace but use nothing from it.
namespace JalreFen.Tools
{
}
