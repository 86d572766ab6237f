/*
 * Priority levels for nearest-node queries, where a smaller number means a higher priority.
 */
namespace Pathfinding {
	public enum NearestNodePriority {
		ReallyLow = 20,
		Low = 8,
		Normal = 5,
		High = 1,
		ReallyHigh = 0
	}
}
