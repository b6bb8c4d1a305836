
/// <summary>
/// Declares the ways to create or join a game, and byte-coded lobby types where AsyncRandomLobby is
/// 3.
/// </summary>
internal enum JoinType
{
	CreateGame,
	JoinGame,
	JoinRandomGame,
	JoinOrCreateOnDemand
}

public enum LobbyType : byte
{
	Default,
	SqlLobby = 2,
	AsyncRandomLobby
}
