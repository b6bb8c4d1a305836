/// <summary>
/// Names the two application types a build can be tagged with.
/// </summary>
public enum AppType
{
	GooglePlay_iOsFree,
	Amazon_iOsFull
}
