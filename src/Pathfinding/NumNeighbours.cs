/*
 * Selects four- or eight-neighbour connectivity, stored as 0 and 1.
 */
namespace Pathfinding {
	public enum NumNeighbours {
		Four = 0,
		Eight = 1
	}
}
