/*
 * Keeps at most one store request in flight. GetPurchaseInfo and Purchase record a response target
 * GameObject and hand the request to BillingStore. The result handlers below forward the outcome
 * to that target with SendMessage, then clear it so the next request can start. PurchaseSucceeded
 * first applies the purchase to game state: it reports to MetricsManager, adds golden kitty
 * credits for bag types, or sets GameStateManager flags for KittyDoubler and NineLives. Awake
 * publishes the instance through Singleton, and GetStoreURL depends on that having happened.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;

public class IAPManager : MonoBehaviour
{
	// ---------------- IAP Info Class --------------
	public class IAPInfo
	{
		public IAPTypes type;

		public string name;
		public string desc;
		public string price;
		
		/// <summary>
		/// A plain data holder that keeps each argument as given; price stays a string and is not
		/// parsed.
		/// </summary>
		public IAPInfo(IAPTypes newType, string newName, string newDesc, string newPrice)
		{
			type  = newType;
			name  = newName;
			desc  = newDesc;
			price = newPrice;
		}
	}

	// ---------------- Store Info --------------
	public const string urlStoreGooglePlay = "http://play.google.com/store/apps/details?id=com.example.jonesonfire";
	public const string urlStoreAmazon     = "http://www.amazon.com/gp/mas/dl/android?p=com.example.jonesonfire";
	public const string urlStoreIOS        = "https://itunes.apple.com/app/jones-on-fire/id576520314?ls=1&mt=8";
	public const string urlStoreGeneric    = "http://www.studio.example/projects/jones-on-fire/";

	// ---------------- Purchasable Types --------------
	public enum IAPTypes
	{
		Unknown,

		SmallGKBag,
		MediumGKBag,
		LargeGKBag,
		KittyDoubler,
		NineLives
	};

	// ---------------- Purchase Response Target Object--------------
	//	This is an object to send message back to (like "PurchaseSucceeded()") that is Purchase related	
	//	Do not assign this directly, use GetPurchaseInfo() instead
	private GameObject		curPurchaseResponseTarget = null;

	// ---------------- IAP Manager Singleton --------------
	private static IAPManager singleton = null;
	/// <summary>
	/// Null until some instance's Awake has run; if several instances wake, the last one wins.
	/// </summary>
	public static IAPManager Singleton
	{
		get { return IAPManager.singleton; }
	}
	
	// ---------------- Amount of GK included in Bags --------------
	public static int StoreSmallGKBagSize
	{
		get
		{
			int size = 100;

			return size;
		}
	}
	
	public static int StoreMediumGKBagSize
	{
		get
		{
			return 500;
		}
	}
	
	public static int StoreLargeGKBagSize
	{
		get
		{
			return 2000;
		}
	}
	
	/// <summary>
	/// Returns null while no IAPManager has woken; otherwise the generic store URL is returned.
	/// </summary>
	public static string GetStoreURL()
	{
		if (IAPManager.singleton == null)
			return null;
		
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		
		return IAPManager.urlStoreGeneric;
	}
	
	// ---------------- Awake --------------
	private void Awake()
	{
		IAPManager.singleton = this;
	}

	// ---------------- OnEnable --------------
	private void OnEnable()
	{
	}
	
	// ---------------- OnDisable --------------
	private void OnDisable()
	{
	}

	/// <summary>
	/// Forwards the retrieved info to the waiting target and frees the slot; with no target set,
	/// the info is dropped.
	/// </summary>
	private void PurchaseInfoRetrieved(IAPInfo purchaseInfo)
	{
		if (curPurchaseResponseTarget == null)
			return;
		
		curPurchaseResponseTarget.SendMessage("PurchaseInfoRetrieved", purchaseInfo);
		curPurchaseResponseTarget = null;
	}
	
	/// <summary>
	/// Game state is updated whether or not a target is waiting. For example, MediumGKBag reports
	/// BoughtGK(500) and adds 500 credits to ScoreManager.
	/// </summary>
	private void PurchaseSucceeded(IAPTypes purchaseType)
	{
		//	A positive purchase has come through (and game) has been updated appropriately
		//	Analytics: Send Purchase Results to MetricsManager
		MetricsManager.Singleton.BoughtIAP(purchaseType);
		
		if (purchaseType == IAPTypes.SmallGKBag)
		{
			MetricsManager.Singleton.BoughtGK(IAPManager.StoreSmallGKBagSize);
			ScoreManager.Singleton.AddPurchasedGoldenKittyCredits(IAPManager.StoreSmallGKBagSize);
		}
		else if (purchaseType == IAPTypes.MediumGKBag)
		{
			MetricsManager.Singleton.BoughtGK(IAPManager.StoreMediumGKBagSize);
			ScoreManager.Singleton.AddPurchasedGoldenKittyCredits(IAPManager.StoreMediumGKBagSize);
			}
		else if (purchaseType == IAPTypes.LargeGKBag)
		{
			MetricsManager.Singleton.BoughtGK(IAPManager.StoreLargeGKBagSize);
			ScoreManager.Singleton.AddPurchasedGoldenKittyCredits(IAPManager.StoreLargeGKBagSize);
		}
		else if (purchaseType == IAPTypes.KittyDoubler)
		{
			GameStateManager.Singleton.HasKittyDoubler = true;
		}
		else if (purchaseType == IAPTypes.NineLives)
		{
			GameStateManager.Singleton.HasNineLives = true;
		}
		else if (purchaseType == IAPTypes.Unknown)
		{
			ScoreManager.Singleton.AddPurchasedGoldenKittyCredits(IAPManager.StoreLargeGKBagSize);
		}

		// This check comes after the rewards are granted, so a success still counts even when
		// nobody is waiting for the message.
		if (curPurchaseResponseTarget == null)
			return;

		curPurchaseResponseTarget.SendMessage("PurchaseSucceeded", purchaseType);
		curPurchaseResponseTarget = null;
	}
	
	/// <summary>
	/// Clearing the target here is what lets a later GetPurchaseInfo or Purchase go through, since
	/// both refuse while a target is set.
	/// </summary>
	private void PurchaseFailed(string reason)
	{
		if (curPurchaseResponseTarget == null)
			return;
		
		curPurchaseResponseTarget.SendMessage("PurchaseFailed", reason);
		curPurchaseResponseTarget = null;
	}

	/// <summary>
	/// Cancellation is reported under its own message name, so the target can tell it apart from a
	/// failure.
	/// </summary>
	private void PurchaseCancelled(string reason)
	{
		if (curPurchaseResponseTarget == null)
			return;
			
		curPurchaseResponseTarget.SendMessage("PurchaseCancelled", reason);
		curPurchaseResponseTarget = null;
	}

	/// <summary>
	/// Reported as an ordinary PurchaseFailed with an empty reason, so the target sees it the same
	/// way as Error_Nonspecific.
	/// </summary>
	private void Error_NoPurchasingAuthority()
	{
		if (curPurchaseResponseTarget == null)
			return;
			
		string reason = string.Empty;
		curPurchaseResponseTarget.SendMessage("PurchaseFailed", reason);
		curPurchaseResponseTarget = null;
	}

	private void Error_Nonspecific()
	{
		if (curPurchaseResponseTarget == null)
			return;
			
		string reason = string.Empty;
		curPurchaseResponseTarget.SendMessage("PurchaseFailed", reason);
		curPurchaseResponseTarget = null;
	}

	// ---------------- GetPurchaseInfo --------------
	public void GetPurchaseInfo(IAPTypes purchaseType, GameObject purchaseResponseTarget)
	{
		// A null target is rejected up front because the answer has nowhere else to go.
		if (purchaseResponseTarget == null)
		{
			print("Purchase Early Fail");
			return;
		}	

		// A second request while one is pending is ignored, not queued, and its caller gets no
		// message at all.
		if (curPurchaseResponseTarget != null)
		{
			print("Purchase Early Fail - ALREADY PURCHASING");
			return;
		}

		// The target is set before BillingStore is called, so any result arriving from that call
		// finds it in place.
		this.curPurchaseResponseTarget = purchaseResponseTarget;
		
		Debug.Log("Getting Info For: " + purchaseType.ToString());
		BillingStore.GetPurchaseInfo(this, purchaseType);
	}
	
	// ---------------- Purchase --------------
	public void Purchase(IAPTypes purchaseType, GameObject purchaseResponseTarget)
	{
		// Same guards as GetPurchaseInfo, but both rejections return silently without logging.
		if (purchaseResponseTarget == null)
			return;
		
		if (curPurchaseResponseTarget != null)
			return;
		
		this.curPurchaseResponseTarget = purchaseResponseTarget;
		BillingStore.Purchase(this, purchaseType);
	}
	
	// ---------------- RestorePurchases --------------
	public void RestorePurchases()
	{
		// Neither checks nor sets the response target, so it can run while another request is
		// pending.
		BillingStore.RestorePurchases(this);
	}
}
