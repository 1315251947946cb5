/// <summary>
/// Tile flag enum with no members; its default value is 0.
/// </summary>
public enum ETILE_FLAG
{
}
