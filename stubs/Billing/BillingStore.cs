// Stand-in for the in-app store IAPManager talks to: unpaid, no purchasing authority, answers through IAPManager's handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	// the store's listing: product id (the IAPManager.IAPTypes name), name, description, price, kind
	static readonly string[][] listing =
	{
		new string[] { "SmallGKBag", "Small GK Bag", "100 GK to spend in the store.", "$0.99", "consumable" },
		new string[] { "MediumGKBag", "Medium GK Bag", "500 GK to spend in the store.", "$2.99", "consumable" },
		new string[] { "LargeGKBag", "Large GK Bag", "2000 GK to spend in the store.", "$4.99", "consumable" },
		new string[] { "KittyDoubler", "Kitty Doubler", "Doubles the reward for every rescued kitty.", "$1.99", "kept" },
		new string[] { "NineLives", "Nine Lives", "Start with 9 lives instead of 3.", "$2.99", "kept" },
	};
	// a store answers after a round trip, not within the request
	const float answerDelay = 1f;

	static readonly List<Enum> paid = new List<Enum>();
	static readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

	static BillingStore() { PlayerLoop.beforeUpdate.Add(Deliver); }

	static void Deliver()
	{
		foreach (KeyValuePair<float, Action> a in answers.ToArray())
		{
			if (a.Key > Time.realtimeSinceStartup) continue;
			answers.Remove(a);
			a.Value();
		}
	}

	static void Answer(MonoBehaviour manager, Enum product, string handler, object value)
	{
		answers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + answerDelay, delegate
		{
			Debug.Log("Billing: " + handler + " for " + product);
			if (manager) manager.SendMessage(handler, value);
		}));
	}

	static string[] Find(Enum product)
	{
		foreach (string[] item in listing) if (item[0] == product.ToString()) return item;
		return null;
	}

	// for tests only: the account has paid for one purchase of this product
	public static void MarkPaidForTest(Enum product) { paid.Add(product); }

	public static void GetPurchaseInfo(MonoBehaviour manager, Enum product)
	{
		string[] item = Find(product);
		if (item == null) { Answer(manager, product, "Error_Nonspecific", null); return; }
		// the info object is the one IAPManager's handler takes: (type, name, desc, price)
		Type infoType = Messages.Find(manager.GetType(), "PurchaseInfoRetrieved").GetParameters()[0].ParameterType;
		Answer(manager, product, "PurchaseInfoRetrieved", Activator.CreateInstance(infoType, product, item[1], item[2], item[3]));
	}

	public static void Purchase(MonoBehaviour manager, Enum product)
	{
		string[] item = Find(product);
		if (item == null || !paid.Contains(product))
		{
			Answer(manager, product, "Error_NoPurchasingAuthority", null);
			return;
		}
		if (item[4] == "consumable") paid.Remove(product);
		Answer(manager, product, "PurchaseSucceeded", product);
	}

	// replays the paid products that are kept (not consumed); an unpaid account has none
	public static void RestorePurchases(MonoBehaviour manager)
	{
		int restored = 0;
		foreach (Enum product in paid.ToArray())
		{
			string[] item = Find(product);
			if (item == null || item[4] == "consumable") continue;
			Answer(manager, product, "PurchaseSucceeded", product);
			restored++;
		}
		Debug.Log("Billing: " + restored + " purchases restored");
	}
}
