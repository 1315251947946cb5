/// <summary>
/// Four values numbered 0 to 3, with None as zero and the default.
/// </summary>
public enum EFromToServer
{
	None,
	SessionToInDun,
	InDunToSession,
	SessionToSession
}
