/*
 * Drives the hub's store through its UI by clicking named objects and stepping time, then checks
 * credits and ranks both on labels and in PlayerPrefs. Each test starts a fresh save through
 * Upstairs. Upstairs seeds credits and any other keys before the scene loads, then walks the
 * player to the store. Click follows every action with a wait so animations and walks can finish.
 * Real-money pages are opened by message through IAPPage rather than by buttons.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests
{
	// a returning player with these credits (and saved state) takes the hub's store button; the categories are out
	static StoreScreenHandler Upstairs(int k, int gk, Action setup = null)
	{
		// The delegate runs after the new prefs file is chosen and before the scene loads, so
		// Returning skips the tutorial and daily reward and the credits are in place when read.
		// The caller's setup runs last and can override any of these keys.
		Play.Start("Initial Firehouse", delegate
		{
			Play.Returning();
			PlayerPrefs.SetInt("CurKittyCredit", k);
			PlayerPrefs.SetInt("CurGoldenKittyCredit", gk);
			if (setup != null) setup();
		});
		// Three seconds lets the hub settle before the store button is clicked; the click then
		// waits 3 s for the walk upstairs.
		Play.Run(3);
		Click("UI Store Button", 3);
		// Returned for tests that open pages by sending messages to the store itself.
		return UnityEngine.Object.FindObjectOfType<StoreScreenHandler>();
	}

	/// <summary>
	/// Tests pass longer waits for walks and 0.6 s to catch the kitty's clip while it still plays.
	/// </summary>
	static void Click(string name, float seconds = 1) { Play.Do("click " + name); Play.Run(seconds); }

	// a button's text, and its rank under it
	static string Button(string name, string label = "Label") { return GameObject.Find(name).transform.FindChild(label).GetComponent<UILabel>().text; }

	/// <summary>
	/// True only while the clip is playing, so the wait after a buy must be short enough to see it.
	/// </summary>
	static bool Kitty(string clip) { return GameObject.Find("Store Kitty").GetComponent<Animation>().IsPlaying(clip); }

	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void TheStoreButtonRunsUpstairsAndShowsTheCategoriesAndCredits()
	{
		// 5000 and 30 appear as "5000k" and "30GK" on the two credit labels.
		Upstairs(5000, 30);
		Assert.InRange(Vector3.Distance(Pos("Firehouse Main Room Upstairs Screen Stand Pos"), Pos("Player")), 0f, 0.05f);
		Assert.NotNull(GameObject.Find("UI Pole Button 1"));
		// The categories sit on the even buttons 0, 2 and 4.
		Assert.Equal(new[] { "ABILITIES", "POWERUPS", "SUPER\nBOOSTERS" }, new[] { Button("Button 0"), Button("Button 2"), Button("Button 4") });
		Assert.NotNull(GameObject.Find("Store Back Button(Clone)"));
		Assert.Equal("5000k", Play.Text("Store K Label"));
		Assert.Equal("30GK", Play.Text("Store GK Label"));
	}

	[Fact]
	public void ACategoryListsItsItemsByRankAndAnItemOpensItsBuyPage()
	{
		// Item 4 of category 2 is seeded at rank 2, so its list entry reads "RANK 2 / 3" while the
		// unseeded item 0 reads rank 0. Its price shows in GK colour markup.
		Upstairs(0, 0, delegate { PlayerPrefs.SetInt("InvulnPickupLevel", 2); });
		Click("Button 2");
		Assert.Equal("KITTY'S\nBLESSING", Button("Button 4"));
		Assert.Equal("RANK 2 / 3", Button("Button 4", "Sub Label"));
		Assert.Equal("RANK 0 / 3", Button("Button 0", "Sub Label"));
		Click("Button 4");
		Assert.Equal("KITTY'S\nBLESSING", Play.Text("Item Name Label"));
		Assert.Equal("When picked up, Jones ignores all damage for a period of time.", Play.Text("Item General Description Label"));
		Assert.Equal("NEXT RANK: Kitty's Blessing lasts twice as long.", Play.Text("Item Rank Description Label"));
		Assert.Equal("PRICE: [FFE255]750GK[-]", Play.Text("Item Cost Label"));
		Assert.Equal("BUY", Button("Button 11"));
	}

	[Fact]
	public void BuyingWithEnoughCreditsTakesThePriceRaisesAndSavesTheRankAndTheKittyCelebrates()
	{
		// Ability 1 costs 1000k at rank 0: 5000 − 1000 = 4000 in prefs and on the label, and its
		// level becomes 1.
		Upstairs(5000, 0);
		Click("Button 0");
		Click("Button 1");
		Click("Button 11", 0.6f);
		Assert.True(Kitty("Celebration"));
		Assert.Equal(4000, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(1, PlayerPrefs.GetInt("ChargeJumpAbilityLevel"));
		Assert.Equal("4000k", Play.Text("Store K Label"));
		Play.Run(0.5f);
		// The list entry shows the new rank only after a further half second.
		Assert.Equal("RANK 1 /2", Button("Button 1", "Sub Label"));

		// BUTTON_PLUS returns from the item list to the categories. Item 0 of category 4 then
		// costs 200k, 4000 − 200 = 3800, and counts once toward the BuyBoost goal.
		Play.Do("press BUTTON_PLUS");
		Play.Run(1);
		Click("Button 4");
		Click("Button 0");
		Click("Button 11");
		Assert.Equal(1, PlayerPrefs.GetInt("ExtraHealthBoostLevel"));
		Assert.Equal(3800, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(1, MissionManager.Singleton.GetProgressTowardGoal(MissionManager.GoalType.BuyBoost));
	}

	[Fact]
	public void WithoutEnoughCreditsOrAtMaxRankNothingIsTakenAndTheKittyIsSad()
	{
		// 999 is one short of the 1000k price for ability 1, so nothing is taken. Ability 0 is
		// seeded at rank 3, so its page shows OWNED and pressing it leaves the 50 GK untouched.
		Upstairs(999, 50, delegate { PlayerPrefs.SetInt("TakeMoreDamageAbilityLevel", 3); });
		Click("Button 0");
		Click("Button 1");
		Click("Button 11", 0.6f);
		Assert.True(Kitty("Sad"));
		Assert.Equal(999, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(0, PlayerPrefs.GetInt("ChargeJumpAbilityLevel"));
		Assert.Equal("PRICE: 1000k", Play.Text("Item Cost Label"));

		Play.Run(1.5f);
		Click("Store Back Button");
		Click("Button 0");
		Assert.Equal("OWNED", Button("Button 11"));
		Click("Button 11", 0.6f);
		Assert.True(Kitty("Sad"));
		Assert.Equal(50, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.Equal(3, PlayerPrefs.GetInt("TakeMoreDamageAbilityLevel"));
	}

	[Fact]
	public void TheHazardBoostRaisesTheHazardLevelForFiveHundredK()
	{
		// 1200 − 500 = 700; one boost raises the hazard level by one, here to 2, as the level-9
		// test also shows.
		Upstairs(1200, 0);
		Click("Button 4");
		Click("Button 1");
		Assert.Equal("PRICE: 500k", Play.Text("Item Cost Label"));
		Click("Button 11", 0.6f);
		Assert.True(Kitty("Celebration"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Equal(700, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal("HAZARD LEVEL\n2", Play.Text("Store Hazard Label"));
		Assert.Equal(1, MissionManager.Singleton.GetProgressTowardGoal(MissionManager.GoalType.BuyBoost));
	}

	[Fact]
	public void BackAndPlusLeadFromAPageToItsListToTheCategoriesAndDownstairs()
	{
		Upstairs(0, 0);
		Click("Button 2");
		Click("Button 0");
		Assert.NotNull(GameObject.Find("Buy Window"));
		Click("Store Back Button");
		Assert.Equal("CATNIP", Button("Button 0"));
		Play.Do("press BUTTON_PLUS");
		Play.Run(1);
		Assert.Equal("ABILITIES", Button("Button 0"));
		Click("Button 4");
		Click("UI Pole Button 2");
		Assert.Equal("ABILITIES", Button("Button 0"));

		Click("UI Pole Button 1", 2);
		Assert.Null(GameObject.Find("Button 0"));
		Assert.NotNull(GameObject.Find("UI Store Button"));
		Assert.InRange(Vector3.Distance(Pos("Firehouse Main Room Downstairs Stand Pos"), Pos("Player")), 0f, 0.05f);

		Click("UI Store Button", 3);
		Click("Store Back Button", 2);
		Assert.NotNull(GameObject.Find("UI Store Button"));
	}

	// a real-money item's page, as the store's own page method opens it, waiting for the billing answer
	static void IAPPage(StoreScreenHandler store, string page)
	{
		// SendMessage calls the named page method on the store's object; the 1.5 s wait lets the
		// billing answer arrive.
		store.SendMessage(page);
		Play.Run(1.5f);
	}

	[Fact]
	public void RealMoneyItemsFailAtTheUnpaidStoreAndOnlyAProductMarkedPaidIsGranted()
	{
		StoreScreenHandler store = Upstairs(0, 0);
		// An unmarked product fails with Error_NoPurchasingAuthority. The finished window then
		// shows OK and an empty rank line, and nothing is granted.
		IAPPage(store, "ShowNineLivesPage");
		Assert.NotNull(GameObject.Find("IAP Finished Window"));
		Assert.Equal("", Play.Text("Item Rank Description Label"));
		Assert.Equal("OK", Button("Button 11"));
		Assert.Contains("Billing: Error_NoPurchasingAuthority for NineLives", Play.Log);
		Assert.False(GameStateManager.Singleton.HasNineLives);
		Click("Button 11");

		// Pages and products pair up by index. Each product is marked paid just before its page
		// opens, so that one buy goes through.
		string[] pages = { "ShowSmallGKBagPage", "ShowMediumGKBagPage", "ShowLargeGKBagPage", "ShowKittyDoublerPage", "ShowNineLivesPage" };
		IAPManager.IAPTypes[] products = { IAPManager.IAPTypes.SmallGKBag, IAPManager.IAPTypes.MediumGKBag, IAPManager.IAPTypes.LargeGKBag, IAPManager.IAPTypes.KittyDoubler, IAPManager.IAPTypes.NineLives };
		for (int i = 0; i < pages.Length; i++)
		{
			BillingStore.MarkPaidForTest(products[i]);
			IAPPage(store, pages[i]);
			Assert.Equal("BUY", Button("Button 11"));
			Click("Button 11");
			// "Purchasing item..." shows right after the click and "Purchase completed." a second
			// later. Button 11 is then pressed once more before the next page.
			Assert.Equal("Purchasing item...", Play.Text("Item Rank Description Label"));
			Play.Run(1);
			Assert.Equal("Purchase completed.", Play.Text("Item Rank Description Label"));
			Click("Button 11");
		}
		// The three bags together give 2600 GK, starting from 0.
		Assert.Equal(2600, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.True(GameStateManager.Singleton.HasKittyDoubler);
		Assert.True(GameStateManager.Singleton.HasNineLives);
	}

	[Fact]
	public void EachRankHasItsPriceAndCurrencyUpToTheMaxRank()
	{
		// 1000k and 50 GK match the two rank prices exactly. Both buys leave both credits at 0 and
		// the item at rank 2 of 2.
		Upstairs(1000, 50);
		Click("Button 0");
		foreach (string price in new[] { "PRICE: 1000k", "PRICE: [FFE255]50GK[-]" })
		{
			Click("Button 1");
			Assert.Equal(price, Play.Text("Item Cost Label"));
			Click("Button 11", 1.5f);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.Equal("RANK 2 /2", Button("Button 1", "Sub Label"));
	}

	[Fact]
	public void AtMaxRankThePageShowsTheLastRankAsOwned()
	{
		// Level 2 is the top rank for ability 3, so its page shows the MAX RANK text, ALREADY
		// PURCHASED and OWNED.
		Upstairs(0, 0, delegate { PlayerPrefs.SetInt("AirChargeAbilityLevel", 2); });
		Click("Button 0");
		Click("Button 3");
		Assert.Equal("MAX RANK: Jones can air-charge multiple times in a single jump.", Play.Text("Item Rank Description Label"));
		Assert.Equal("ALREADY PURCHASED", Play.Text("Item Cost Label"));
		Assert.Equal("OWNED", Button("Button 11"));
	}

	[Fact]
	public void AHazardBoostBoughtAtLevelTenGivesTheCreditsBack()
	{
		// From level 9 the first buy reaches 10 and takes 500. The second buy is refused at 10
		// with a sad kitty, leaving 1000 − 500 = 500. The item then shows ALREADY AT MAX.
		Upstairs(1000, 0, delegate { PlayerPrefs.SetInt("CurHazardLevel", 9); });
		Click("Button 4");
		Click("Button 1");
		Click("Button 11", 1.5f);
		Assert.Equal(10, PlayerPrefs.GetInt("CurHazardLevel"));
		Click("Button 11", 0.6f);
		Assert.True(Kitty("Sad"));
		Assert.Equal(500, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(10, PlayerPrefs.GetInt("CurHazardLevel"));

		Click("Store Back Button");
		Click("Button 1");
		Assert.Equal("ALREADY AT MAX", Play.Text("Item Cost Label"));
	}

	[Fact]
	public void IAPManagerRefusesASecondRequestWhileOneIsOpen()
	{
		StoreScreenHandler store = Upstairs(0, 0);
		store.SendMessage("ShowSmallGKBagPage");
		// 0.2 s after the small bag page opens, its request is still open, so a second buyer's
		// Purchase is refused with the early-fail log line.
		Play.Run(0.2f);
		GameObject other = new GameObject("Other Buyer");
		IAPManager.Singleton.GetPurchaseInfo(IAPManager.IAPTypes.LargeGKBag, other);
		IAPManager.Singleton.Purchase(IAPManager.IAPTypes.LargeGKBag, other);
		Assert.Contains("Purchase Early Fail - ALREADY PURCHASING", Play.Log);
		Play.Run(2);
		// A single Billing line in the whole log shows the refused request never reached billing.
		Assert.Single(Play.Log.Split('\n'), line => line.StartsWith("Billing:"));
		Assert.NotNull(GameObject.Find("IAP Finished Window"));

		// Once the first request has finished, a new info request from the other buyer is accepted
		// and logged.
		IAPManager.Singleton.GetPurchaseInfo(IAPManager.IAPTypes.LargeGKBag, other);
		Assert.Contains("Getting Info For: LargeGKBag", Play.Log);
	}
}
