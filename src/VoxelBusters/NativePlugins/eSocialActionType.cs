/*
 * Kinds of social request: status or story updates, image upload, contacts and feed.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eSocialActionType
	{
		UPDATE_STATUS,

		UPDATE_STORY,

		UPLOAD_IMAGE,

		GET_CONTACTS,

		GET_FEED
	}
}
