/// <summary>
/// Bit-flag enum with no named members; only 0 is its default.
/// </summary>
[System.Flags]
public enum EEDITOR_MODE
{
}
