// Stand-in for the road tool's namespace, which GUIController names in a using; a namespace needs a type to be kept.
namespace EasyRoads3D
{
    internal class Placeholder { }
}
