namespace Pathfinding {
	/** Interface for inspectors (or other objects) which require custom serialization.
	 * \see AstarSerializer
	 */
	public interface ISerializableObject {
		/** Serializes the object using the specifid serializer */
		void SerializeSettings (AstarSerializer serializer);

		/** Deserializes the object using the specifid serializer */
		void DeSerializeSettings (AstarSerializer serializer);
	}
}
