/// <summary>
/// Declares options for which rigidbody and transform data is serialized, ownership handling, log
/// verbosity and which server is connected.
/// </summary>
public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}

public enum OnSerializeTransform
{
	OnlyPosition,
	OnlyRotation,
	OnlyScale,
	PositionAndRotation,
	All
}

public enum OwnershipOption
{
	Fixed,
	Takeover,
	Request
}

public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}

public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
