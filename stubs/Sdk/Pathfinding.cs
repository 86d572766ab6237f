// Stand-in for the A* Pathfinding Project's types that the game's Pathfinding files only name in signatures.
namespace Pathfinding
{
    public class Path { }
    public class NavGraph { }
    public class Node { }
    public struct Int3 { }
    public class BBTree { }
    public struct GraphHitInfo { }
    public class GraphUpdateObject { }
    public class AstarSerializer { }
}

public class AstarPath { }
