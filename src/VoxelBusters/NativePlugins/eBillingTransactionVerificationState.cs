/*
 * Verification result of a billing transaction, where zero means it has not been checked.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionVerificationState 
	{
		NOT_CHECKED	= 0,
		
		SUCCESS		= 1,
		
		FAILED		= 2
	}
}
