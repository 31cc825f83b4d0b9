// Stand-in for the A* Pathfinding library's namespace: three AI state files import it and use none of its types.
namespace Pathfinding
{
}
