/*
 * Contract for graphs that can apply a GraphUpdateObject to an area.
 */
using UnityEngine;

namespace Pathfinding {

	/** Interface for updatable graphs.
	 *
	 * \see NavGraph */
	public interface IUpdatableGraph {
		void UpdateArea (GraphUpdateObject o);
	}
}
