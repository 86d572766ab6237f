/// <summary>
/// A two-valued category, numbered 0 and 1: a connection, or a node modification.
/// </summary>
public enum ConnectionType {
	Connection = 0,
	ModifyNode = 1
}
