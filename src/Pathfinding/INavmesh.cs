/*
 * Contract for navmesh graphs that expose an integer vertex array and a bounding-box tree.
 */
using UnityEngine;

namespace Pathfinding {
	/** Interface for navmesh-based graphs.
	 */
	public interface INavmesh {

		Int3[] vertices { get; set; }

		BBTree bbTree { get; set; }
	}
}
