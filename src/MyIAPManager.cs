/*
 * Wraps Unity Purchasing around one non-consumable product, "unlockalllevels". Building an
 * instance registers the product and starts store initialization, with the instance as the
 * listener. OnInitialized stores the controller and extension provider, and other code then uses
 * them to start purchases or restores; until then both fields are null. Results return through
 * ProcessPurchase or OnPurchaseFailed, which log, update save data on success, and then forward to
 * the two public callback fields so open screens can react.
 */
using System;
using UnityEngine;

	public class MyIAPManager : UnityEngine.Purchasing.IStoreListener {

		public UnityEngine.Purchasing.IStoreController controller;
		public UnityEngine.Purchasing.IExtensionProvider extensions;

		public Action<UnityEngine.Purchasing.PurchaseEventArgs> OnPurchaseSucceededEvent;
		public Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason> OnPurchaseFailedEvent;

		public MyIAPManager()
		{
			Debug.Log ("Starting InApp - unlockalllevels");

			UnityEngine.Purchasing.ConfigurationBuilder builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance()); 
			builder.AddProduct("unlockalllevels", UnityEngine.Purchasing.ProductType.NonConsumable);

			// Initialization is asynchronous; the outcome arrives later through OnInitialized or
			// OnInitializeFailed.
			UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
		}

		public void OnInitialized(UnityEngine.Purchasing.IStoreController controller, UnityEngine.Purchasing.IExtensionProvider extensions)
		{
			this.controller = controller;
			this.extensions = extensions;
            Debug.Log ("Success - InApp Started");

			foreach (UnityEngine.Purchasing.Product product in this.controller.products.all)
			{
				Debug.Log (product.metadata.localizedTitle);
				Debug.Log (product.metadata.localizedDescription);
				Debug.Log (product.metadata.localizedPriceString); 
			}
				
		}

		public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error) {
            Debug.Log ("InApp initialization failed - " + error.ToString());
		}

		public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs e)
		{
			Debug.Log ("Purchase Completed - Game Unlocked");
            // The unlock flag is written and saved only when not already set; a repeated or
            // restored purchase skips the save but still raises the success callback.
            if (!Main.main.SaveData.UnlockedGame)
            {
                Main.main.SaveData.UnlockedGame = true;
                Main.main.Save();
            }
			if (OnPurchaseSucceededEvent != null) { OnPurchaseSucceededEvent (e); }
            // Complete tells Unity Purchasing that the purchase has been fully processed.
            return UnityEngine.Purchasing.PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
		{
			Debug.Log ("Purchase Failed - " + i.transactionID + " - " + p.ToString());
			if (OnPurchaseFailedEvent != null) { OnPurchaseFailedEvent (i, p); }
		}
	}
