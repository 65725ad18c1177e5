// Stand-in for Unity IAP's codeless purchase button (IAPButton): a tap asks the store for productId and raises the matching event.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Purchasing {
	public class IAPButton : MonoBehaviour, IPointerClickHandler {
		[Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
		[Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		public void OnPointerClick(PointerEventData eventData) {
			CodelessIAPStoreListener.Instance.InitiatePurchase(this);
		}
	}
}
