/// <summary>
/// Window selection enum with no members; default value is 0.
/// </summary>
public enum EWINDOW_SELECT
{
}
