namespace Pathfinding {
	/** Interface for custom graph inspectors to enable graph settings to be serialized.
	 *
	 * \see AstarSerializer
	 */
	public interface ISerializableGraphEditor {

		/** Serializes the settings of the graph the editor is for to the serializer.
		 */
		void SerializeSettings (NavGraph target, AstarSerializer serializer);

		/** Deserializes the settings of the graph the editor is for from the serializer.
		 */
		void DeSerializeSettings (NavGraph target, AstarSerializer serializer);
	}
}
