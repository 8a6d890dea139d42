// Stand-in for the in-app store IAPManager talks to: unpaid, no purchasing authority, answers through IAPManager's handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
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

	static void Answer(MonoBehaviour manager, object request, string handler, object value)
	{
		answers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + answerDelay, delegate
		{
			Debug.Log("Billing: " + handler + " for " + request);
			if (manager) manager.SendMessage(handler, value);
		}));
	}

	// for tests only: the account has paid for one purchase of this product
	public static void MarkPaidForTest(Enum product) { paid.Add(product); }

	// only a paid product is offered; the store holds no listing, so its info is the product's name, no description, no price
	public static void GetPurchaseInfo(MonoBehaviour manager, Enum product)
	{
		if (!paid.Contains(product)) { Answer(manager, product, "Error_NoPurchasingAuthority", null); return; }
		Type infoType = Messages.Find(manager.GetType(), "PurchaseInfoRetrieved").GetParameters()[0].ParameterType;
		Answer(manager, product, "PurchaseInfoRetrieved", Activator.CreateInstance(infoType, product, product.ToString(), "", ""));
	}

	// a purchase uses up what was paid for it
	public static void Purchase(MonoBehaviour manager, Enum product)
	{
		Answer(manager, product, paid.Remove(product) ? "PurchaseSucceeded" : "Error_NoPurchasingAuthority", product);
	}

	// an unpaid store has nothing to restore
	public static void RestorePurchases(MonoBehaviour manager) { Answer(manager, "restore", "Error_Nonspecific", null); }
}
