/** How graph nodes are visualized in the scene view */
public enum GraphDebugMode {
	Areas = 0,
	/// <summary>
	/// G, H and F follow A* naming: the cost so far, the heuristic estimate, and their sum.
	/// </summary>
	G = 1,
	H = 2,
	F = 3,
	Penalty = 4,
	Connections = 5,
	Tags = 6
}
