/// <summary>
/// Line run types; RECT, value 0, is the only member.
/// </summary>
public enum ELINE3D_RUN_TYPE
{
	RECT
}
