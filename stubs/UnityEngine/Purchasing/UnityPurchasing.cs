// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service with no store. Initialize
// hands the listener a controller with the configured products; every purchase answers unpaid
// (OnPurchaseFailed, PaymentDeclined) and every restore answers false, one second later as a store
// would. Only a test may make the next purchase paid, by setting UnityPurchasing.StandInPaysNextPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Test-only switch: when true, the next InitiatePurchase is paid (the listener's
		/// ProcessPurchase is called) and the switch goes back to false. Cleared on Engine.Resetting.
		/// </summary>
		public static bool StandInPaysNextPurchase;

		static int transactions;
		static readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

		static UnityPurchasing()
		{
			Engine.Resetting += () =>
			{
				StandInPaysNextPurchase = false;
				transactions = 0;
				answers.Clear();
			};
			Engine.Tick += () =>
			{
				foreach (KeyValuePair<float, Action> a in answers.ToArray())
					if (Time.unscaledTime >= a.Key && answers.Remove(a)) a.Value();
			};
		}

		/// <summary>Runs a store answer one second (unscaled) from now.</summary>
		internal static void Answer(Action answer)
		{
			answers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + 1f, answer));
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Engine.Log("[Billing] Initialize: " + builder.products.Count + " product(s)");
			var store = new StandInStore(listener, builder.products.ToArray());
			listener.OnInitialized(store, store);
		}

		internal static string NextTransactionID()
		{
			transactions++;
			return "standin-" + transactions;
		}
	}

	/// <summary>The controller and extension provider handed to the listener.</summary>
	class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; }

		public StandInStore(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		public void InitiatePurchase(string productId)
		{
			Product product = Array.Find(products.all, p => p.id == productId);
			if (product == null)
			{
				Engine.Log("[Billing] Purchase " + productId + ": unknown product");
				listener.OnPurchaseFailed(new Product(productId), PurchaseFailureReason.ProductUnavailable);
				return;
			}
			bool paid = UnityPurchasing.StandInPaysNextPurchase;
			UnityPurchasing.StandInPaysNextPurchase = false;
			UnityPurchasing.Answer(() =>
			{
				if (paid)
				{
					product.transactionID = UnityPurchasing.NextTransactionID();
					Engine.Log("[Billing] Purchase " + productId + ": paid (test switch)");
					listener.ProcessPurchase(new PurchaseEventArgs(product));
					return;
				}
				Engine.Log("[Billing] Purchase " + productId + ": not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			});
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			UnityPurchasing.Answer(() =>
			{
				Engine.Log("[Billing] RestoreTransactions: nothing to restore");
				if (callback != null)
					callback(false);
			});
		}
	}
}
