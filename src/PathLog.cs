/** How much path information is written to the log */
public enum PathLog {
	/// <summary>
	/// Explicit numbers keep stored integer values stable if the members are reordered.
	/// </summary>
	None = 0,
	Normal = 1,
	Heavy = 2,
	InGame = 3,
	OnlyErrors = 4
}
