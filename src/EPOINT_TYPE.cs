/// <summary>
/// Two values, Coin as 0 and the default, and Item as 1.
/// </summary>
public enum EPOINT_TYPE
{
	Coin,
	Item
}
