// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener and store interfaces, products and
// the result/failure enums the game's MyIAPManager uses.
using System;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public class ProductMetadata
	{
		public string localizedTitle;
		public string localizedDescription;
		public string localizedPriceString;
	}

	public class Product
	{
		internal readonly string id;
		public ProductMetadata metadata { get; }
		/// <summary>Set when a purchase is paid; null before.</summary>
		public string transactionID { get; internal set; }

		internal Product(string id)
		{
			this.id = id;
			// The metadata is fixed here: the title is the product id, the description is a
			// constant and the price string is empty. In Unity IAP these values come from the
			// store.
			metadata = new ProductMetadata
			{
				localizedTitle = id,
				localizedDescription = "(stand-in billing: no store)",
				localizedPriceString = string.Empty
			};
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
