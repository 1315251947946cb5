/*
 * Reasons a cloud data store value changed, from a server update to an account change.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eCloudDataStoreValueChangeReason 
	{
		SERVER,

		INITIAL_SYNC,

		QUOTA_VIOLATION,

		STORE_ACCOUNT
	}
}
