/*
 * Defines cloud region codes, combinable region flags and connection lifecycle states.
 */
using System;

public enum CloudRegionCode
{
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	/// <summary>
	/// Codes are set explicitly, so au is 5 while none is 4.
	/// </summary>
	au = 5,
	none = 4
}

[Flags]
public enum CloudRegionFlag
{
	eu = 1,
	us = 2,
	asia = 4,
	jp = 8,
	au = 0x10
}

public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
