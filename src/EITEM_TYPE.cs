/// <summary>
/// Four values numbered 0 to 3; Unknown is zero and the default.
/// </summary>
public enum EITEM_TYPE
{
	Unknown,
	Undo,
	Upgrade,
	Clean
}
