// Stand-in (not the package): the Spline namespace that Menu.cs names with a using directive. The
// game uses nothing from it.
namespace Spline
{
}
