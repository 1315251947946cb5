/*
 * Share targets, with UNDEFINED as the zero default ahead of message, mail and social services.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eShareOptions
	{
		UNDEFINED,

		MESSAGE,

		MAIL,
		
		FB,
		
		TWITTER,

		WHATSAPP
	}
}
