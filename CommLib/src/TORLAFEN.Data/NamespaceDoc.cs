namespace TORLAFEN.Data {
	/// <summary>
	/// The TORLAFEN.Data name space contains the data containers exchanged with the server.
	/// </summary>
	class NamespaceDoc {
	}
}
