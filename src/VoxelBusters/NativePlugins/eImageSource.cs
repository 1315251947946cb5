/*
 * Where an image may be picked from: the album, the camera, or either.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eImageSource
	{
		ALBUM,
		CAMERA,
		BOTH
	}
}
