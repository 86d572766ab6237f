/** Heuristic used for estimating the remaining cost of a path */
public enum Heuristic {
	/// <summary>
	/// Manhattan sums the per-axis distances; Euclidean uses the straight-line distance between
	/// points.
	/// </summary>
	Manhattan = 0,
	DiagonalManhattan = 1,
	Euclidean = 2,
	None = 3
}
