/// <summary>
/// Score run types; DEF, value 0, is the only member.
/// </summary>
public enum ESCORE_RUN_TYPE
{
	DEF
}
