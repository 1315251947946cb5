/*
 * Stands in for the native plugins' store (VoxelBusters.NativePlugins.Billing): it sells the coin
 * packs of NPSettings.Billing; a purchase answers unpaid (the transaction FAILED) unless a test
 * sets Billing.Paid; restoring finds nothing. The store sheet takes the player out of the app, so a
 * purchase pauses and resumes it.
 */
using System;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class BillingProduct
	{
		public BillingProduct(string productIdentifier, string localizedPrice, bool isConsumable = true)
		{
			ProductIdentifier = productIdentifier;
			LocalizedPrice = localizedPrice;
			IsConsumable = isConsumable;
		}

		public string ProductIdentifier { get; }
		public string LocalizedPrice { get; }
		public bool IsConsumable { get; }
	}

	public class BillingTransaction
	{
		public string ProductIdentifier { get; set; }
		public eBillingTransactionState TransactionState { get; set; }
		public eBillingTransactionVerificationState VerificationState { get; set; }
	}

	public class Billing
	{
		/// <summary>Set by tests alone: purchases are then paid. Unpaid by default.</summary>
		public static bool Paid;

		public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
		public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
		public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

		public bool IsAvailable() { return true; }

		public void RequestForBillingProducts(BillingProduct[] products)
		{
			var known = NPSettings.Billing.Products.Where(p => products.Any(r => r.ProductIdentifier == p.ProductIdentifier)).ToArray();
			DidFinishRequestForBillingProductsEvent?.Invoke(known, null);
		}

		public void BuyProduct(BillingProduct product)
		{
			var transaction = new BillingTransaction { ProductIdentifier = product.ProductIdentifier };
			if (Paid)
			{
				transaction.TransactionState = eBillingTransactionState.PURCHASED;
				transaction.VerificationState = eBillingTransactionVerificationState.SUCCESS;
			}
			else
			{
				transaction.TransactionState = eBillingTransactionState.FAILED;
				transaction.VerificationState = eBillingTransactionVerificationState.NOT_CHECKED;
			}
			Host.Pause(true);
			Host.Pause(false);
			DidFinishProductPurchaseEvent?.Invoke(transaction);
		}

		public void RestorePurchases()
		{
			DidFinishRestoringPurchasesEvent?.Invoke(new BillingTransaction[0], null);
		}
	}
}
