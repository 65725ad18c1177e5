// Stand-in for Unity IAP (UnityEngine.Purchasing): a product as the store reports it, by id only.
namespace UnityEngine.Purchasing {
	public class ProductDefinition {
		public string id { get; private set; }
		public ProductDefinition(string id) { this.id = id; }
	}

	public class Product {
		public ProductDefinition definition { get; private set; }
		public Product(ProductDefinition definition) { this.definition = definition; }
	}

	public enum PurchaseFailureReason {
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}
}
