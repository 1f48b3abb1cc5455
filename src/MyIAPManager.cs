/*
 * Sets up Unity IAP with one non-consumable product and passes store callbacks on to subscribers.
 * The constructor registers the product and starts initialization, with itself as the listener.
 * When the store reports success, OnInitialized keeps the controller and extensions that other
 * code uses to start purchases and restores. ProcessPurchase marks the game unlocked and saves
 * only when that flag changes, then raises OnPurchaseSucceededEvent. Failures raise
 * OnPurchaseFailedEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class MyIAPManager : IStoreListener
{
	/// <summary>
	/// Stays null until OnInitialized runs, so a purchase started before then has no controller.
	/// </summary>
	public IStoreController controller;
	public IExtensionProvider extensions;

	public System.Action<PurchaseEventArgs> OnPurchaseSucceededEvent;
	public System.Action<Product, PurchaseFailureReason> OnPurchaseFailedEvent;

    public MyIAPManager()
    {
        Debug.Log("Starting InApp - unlockalllevels");
        var module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        builder.AddProduct("removeads", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
        this.controller = controller;
        this.extensions = extensions;
		Debug.Log("Success - InApp Started");
		foreach (var pr in controller.products.all)
		{
			Debug.Log(pr.metadata.localizedTitle);
			Debug.Log(pr.metadata.localizedDescription);
			Debug.Log(pr.metadata.localizedPriceString);
		}
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("InApp initialization failed - " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (Main.main.SaveData.UnlockedGame == false)
        {
            Main.main.SaveData.UnlockedGame = true;
            Main.main.Save();
        }
		Debug.Log("Purchase Completed - Game Unlocked");
		OnPurchaseSucceededEvent?.Invoke(e);
        // Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
        // again on the next launch.
        return PurchaseProcessingResult.Complete;
    }

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
		Debug.Log("Purchase Failed - " + i.transactionID + " - " + p);
		OnPurchaseFailedEvent?.Invoke(i,p);
    }
}
