/// <summary>
/// Fourteen values numbered 0 to 13, with None as zero and the default.
/// </summary>
public enum EINVENTORY_MODE
{
	None,
	Use,
	Buy,
	Sell,
	Enhanced,
	Reforge,
	Craft,
	Polishing,
	Decompose,
	Alchemy,
	Descent,
	CraftCostume,
	Extract,
	Warehouse
}
