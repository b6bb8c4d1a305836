
/// <summary>
/// Byte-sized codes naming the custom authentication provider, with 255 meaning none.
/// </summary>
public enum CustomAuthenticationType : byte
{
	Custom = 0,

	Steam = 1,

	Facebook = 2,

	None = 255
}
