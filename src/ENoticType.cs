/// <summary>
/// Two values, None as 0 and the default, and Quest as 1.
/// </summary>
public enum ENoticType
{
	None,
	Quest
}
