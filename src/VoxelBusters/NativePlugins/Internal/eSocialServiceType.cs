/*
 * Selects which social service a request targets: Twitter, FB, or all of them.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public enum eSocialServiceType
	{
		TWITTER,
		FB,
		ALL
	}
}
