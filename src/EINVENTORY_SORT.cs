/// <summary>
/// Three values numbered 0 to 2; None is zero and the default.
/// </summary>
public enum EINVENTORY_SORT
{
	None,
	ItemTypeOrder,
	ItemTypeSelect
}
