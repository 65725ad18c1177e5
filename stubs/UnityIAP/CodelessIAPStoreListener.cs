// Stand-in for Unity IAP's store (CodelessIAPStoreListener): it answers unpaid; only a test's call to payNextPurchase lets one purchase pay.
namespace UnityEngine.Purchasing {
	public class CodelessIAPStoreListener {
		public static readonly CodelessIAPStoreListener Instance = new CodelessIAPStoreListener();
		bool paysNext;
		int generation = EngineLoop.generation;

		CodelessIAPStoreListener() { }

		/// <summary>For tests only: the next purchase asked for is paid.</summary>
		public void payNextPurchase() { paysNext = true; generation = EngineLoop.generation; }

		/// <summary>Answers at once through the button's events; the pay flag is used up by the purchase.</summary>
		public void InitiatePurchase(IAPButton button) {
			var product = new Product(new ProductDefinition(button.productId));
			bool paid = paysNext && generation == EngineLoop.generation;
			paysNext = false;
			if (paid) {
				button.onPurchaseComplete.Invoke(product);
			} else {
				button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
