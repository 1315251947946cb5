/// <summary>
/// Tile run types; DEFAULT, value 0, is the only member.
/// </summary>
public enum ETILE_RUN_TYPE
{
	DEFAULT
}
