/*
 * Enumerations that choose the collision shape and the ray-cast direction for graph checks.
 */
namespace Pathfinding {
	/** Shape used for collision checks */
	public enum ColliderType {
		Sphere = 0,
		Capsule = 1,
		Ray = 2
	}

	/** Direction in which rays are cast */
	public enum RayDirection {
		Up = 0,
		Down = 1,
		Both = 2
	}
}
