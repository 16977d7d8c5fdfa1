/*
 * Connects Google in-app billing callbacks to the game's Store screen. Handlers are subscribed to
 * the static billing events while the component is enabled and removed when it is disabled. Start
 * caches the scene's Store, which the purchase handlers read for the product identifier and coin
 * amount, and which drives the loading and popup UI. A successful purchase consumes the product,
 * adds and saves coins, refreshes the coin display and starts a server update. Most other events
 * are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	
	/// <summary>
	/// Set once in Start. The purchase and consume handlers dereference it, so they assume Start
	/// has run and a Store exists in the scene.
	/// </summary>
	private Store refrence;
	
	void OnEnable()
	{
		// Listens to all the IAB events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	/// <summary>
	/// Each removal mirrors an addition in OnEnable. A handler added but not removed would stay on
	/// the static event after this component is disabled.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void Start()
	{
		refrence = FindObjectOfType(typeof(Store)) as Store;
	}
	
	
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		// Only when Store.testing is 1: every owned purchase whose string form contains the test
		// product ID gets a consume request, so the test item can be bought again. With two
		// purchases, one of them the test item, one request is made.
		if(purchases.Count>0)
		{
			IList ilist=(IList)purchases;
			int l = ilist.Count;
			foreach (var item in ilist)
			{
				string s=item.ToString();
				if(Store.testing==1){
					if(s.Contains("android.test.purchased"))
					{
						GoogleIAB.consumeProduct( "android.test.purchased");
					}
				}
				
			}
		}
		
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// Consumes the Store's current product_identifier, not an ID taken from the purchase
		// argument.
		GoogleIAB.consumeProduct( refrence.product_identifier);
		
		// Saved at once, so the new balance persists even if the later server update fails.
		GameData.TOTAL_COINS += refrence.coins_Count;
		Debug.Log("total coins:" + GameData.TOTAL_COINS);

		GameData.Instance.SaveData();

		refrence.refrence.loading.SetActive(false);
		refrence.popup_call("Purchase Successful!",true,false,"popup_created");
		refrence.refrence.currentPanel = refrence.popup_created;
		
		refrence.UpdateCions();
		
		
		//Update Coins on server
		Debug.Log("Updating coins on server !!!!!! ");
		StartCoroutine(api_general.update_CoinsWait());
		
		
	}
	
	void purchaseFailedEvent( string error )
	{
		refrence.refrence.loading.SetActive(false);
		refrence.popup_call("Purchase Failed.",true,false,"popup_created");
		Debug.Log( "purchaseFailedEvent: " + error );
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		// Requests consumption again, using the Store's current product identifier.
		GoogleIAB.consumeProduct( refrence.product_identifier);
	}
	
}
