/*
 * Implementers expose the AssetStoreProduct that describes them through a read-only property.
 */
namespace VoxelBusters.UASUtils
{
	public interface IAssetStoreProduct
	{
		AssetStoreProduct AssetStoreProduct {
			get;
		}
	}
}
