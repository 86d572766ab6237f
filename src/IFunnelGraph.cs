using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/** Interface for graphs that use a corridor-based funnel algorithm.
 */
public interface IFunnelGraph {

	/** Build a funnel corridor from a node list.
	 *
	 * \param path List of nodes to use for path.
	 * \param sIndex Starting index for path in list of nodes.
	 * \param eIndex Ending index for path in list of nodes.
	 * \param left List of the left vertices to be used by funnel.
	 * \param right List of the right vertices to be used by funnel.
	 */
	void BuildFunnelCorridor (Node[] path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);

	/** Add edge from two nodes for the graph.
	 * This method should add left and right vertices as required to the list.
	 */
	void AddPortal (Node n1, Node n2, List<Vector3> left, List<Vector3> right);
}
