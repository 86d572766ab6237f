/*
 * Contract for graphs that test a line segment; overloads add a starting node hint and an out
 * parameter that receives hit details.
 */
using UnityEngine;

namespace Pathfinding {

	/** Simple interface for raycastable graphs.
	 *
	 * \see NavGraph
	 */
	public interface IRaycastableGraph {
		bool Linecast (Vector3 start, Vector3 end);
		bool Linecast (Vector3 start, Vector3 end, Node hint);
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}
}
