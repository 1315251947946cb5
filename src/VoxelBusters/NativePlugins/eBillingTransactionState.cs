/*
 * Billing transaction outcomes with fixed values 0 to 3, from purchased through refunded.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionState 
	{
		PURCHASED 	= 0,
		
		FAILED 		= 1,
		
		RESTORED	= 2,
		
		REFUNDED 	= 3
	}
}
