/// <summary>
/// Three values: YES_NO is 0 and the default, OK 1, UNKNOWN 2.
/// </summary>
public enum EMSG_BOX_STYLE
{
	YES_NO,
	OK,
	UNKNOWN
}
