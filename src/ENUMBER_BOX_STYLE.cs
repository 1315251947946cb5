/// <summary>
/// Four values numbered 0 to 3; BUY is zero and the default.
/// </summary>
public enum ENUMBER_BOX_STYLE
{
	BUY,
	SELL,
	MOVE,
	BootySell
}
