/*
 * Turns in-app billing events from GoogleIABManager into saved preferences. When billing is
 * reported as supported, it queries four fixed product ids, and the inventory result sets or
 * clears the remove-ads flag. A completed purchase either adds bonus bucks and consumes the item,
 * or sets remove-ads. Handlers are attached in OnEnable and detached in OnDisable, so only an
 * enabled instance hears events; the other handlers only log.
 */
using UnityEngine;
using System.Collections.Generic;

public class ACIABAndroidEventListener : MonoBehaviour
{
	/// <summary>
	/// Set by the two billing-support handlers; it stays false until one of them runs.
	/// </summary>
	public bool isBillingSupported;

	void OnEnable()
	{
		// Listen to all events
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
	/// Detaching every handler attached in OnEnable stops the static events from calling into a
	/// disabled or destroyed component.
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
	
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		
		isBillingSupported = true;
		
		// Query the inventory to discover what the user owns
		string[] skus = { "removeads", "20bonusbucks", "75bonusbucks", "200bonusbucks" };
		// The answer arrives later, through queryInventorySucceededEvent or
		// queryInventoryFailedEvent.
		GoogleIAB.queryInventory( skus );
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		
		isBillingSupported = false;
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		// Only the removeads entry is acted on: a purchased state turns ad removal on, a refunded
		// state turns it off, and any other state leaves the stored flag as it was.
		foreach( GooglePurchase purchase in purchases )
		{
			if(purchase.productId == "removeads")
			{
				//check if we purchased or not
				if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					ACPrefsManager.SetRemoveAds(true);
				}
				else if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded)
				{
					ACPrefsManager.SetRemoveAds(false);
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

		// Each bonus bucks pack adds its count to the saved balance and is then consumed, so the
		// same id can be bought again. removeads is not consumed, so later inventory queries keep
		// finding it. Any other id is ignored.
		string sku = purchase.productId;
		
		if(sku == "20bonusbucks")
		{
			//increment our bonus bucks, then save
			ACPrefsManager.IncrementBonusBucks(20);
			
			//consume product
			GoogleIAB.consumeProduct(sku);
		}
		else if(sku == "75bonusbucks")
		{
			//increment our bonus bucks, then save
			ACPrefsManager.IncrementBonusBucks(75);
			
			//consume product
			GoogleIAB.consumeProduct(sku);
		}
		else if(sku == "200bonusbucks")
		{
			//increment our bonus bucks, then save
			ACPrefsManager.IncrementBonusBucks(200);
			
			//consume product
			GoogleIAB.consumeProduct(sku);
		}
		
		//Remove ads - only set if we have bought it (the if above would be true if we only owned, and not bought the item the first time)
		else if(sku == "removeads")
		{
			ACPrefsManager.SetRemoveAds(true);
		}
	}
	
	
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
