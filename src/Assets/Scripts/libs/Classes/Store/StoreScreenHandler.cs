/// <summary>
/// Runs an in-game store screen as a per-frame state machine, where each StoreScreenSequence value
/// builds or tears down UI buttons and windows under storeScreenPanelReference in timed steps.
/// Buttons call this object's methods by name: a Show handler switches to the teardown sequence and
/// raises a one-shot flag, and Update applies that flag once teardown has brought the machine back
/// to Idle. Show handlers copy the chosen item's name, texts, cost and currency into the buyPage
/// fields. The buy-page builders and BuyButtonPressed then read those fields. Balances go through
/// ScoreManager and owned ranks through GameStateManager. Real-money items go through IAPManager,
/// whose replies come back through PurchaseInfoRetrieved and the three Purchase callbacks.
/// </summary>
public class StoreScreenHandler : global::UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Picks which balance BuyButtonPressed checks and deducts; RealMoney skips both checks and
	/// leaves payment to IAPManager. Its first member, KittyCredits, is the value any cost-type
	/// field below holds when it has no initializer.
	/// </summary>
	private enum StoreItemCurrencyType
	{
		KittyCredits,
		GoldenKittyCredits,
		RealMoney
	}

	/// <summary>
	/// Item identity kept in buyPageCode. BackButtonPressed relies on this member order. Codes up
	/// to AirChargeAbility return to the abilities page, codes up to InvulnPickup to pickups, codes
	/// up to HazardLevelBoost to boosts, and later ones to the category buttons. Inserting or
	/// reordering members changes where Back leads from a buy page.
	/// </summary>
	public enum StoreItemCode
	{
		TakeMoreDamageAbility,
		ChargeJumpAbility,
		RegenerationAbility,
		AirChargeAbility,
		KittyMagnetPickup,
		HealthPickup,
		InvulnPickup,
		ExtraHealthBoost,
		KittyMagnetBoost,
		InvulnBoost,
		HazardLevelBoost,
		ConvertGKToK,
		SmallGKBag,
		MediumGKBag,
		LargeGKBag,
		KittyDoubler,
		NineLives,
		PremiumVersion
	}

	/// <summary>
	/// States dispatched by UpdateStoreScreenSequences. Invalid is the default value of
	/// curSequence, so nothing is built until OpenDoor or a show request sets a state. Idle has no
	/// handler and only waits for Update to turn a pending show flag into the next state.
	/// </summary>
	public enum StoreScreenSequence
	{
		Invalid,
		Idle,
		DestroyMainElements,
		DestroyMainAndNavigationElements,
		ShowCategoryButtons,
		ShowAbilitiesPage,
		ShowPickupsPage,
		ShowBoostsPage,
		ShowDressUpPage,
		ShowRewardsPage,
		ShowMoreKittiesPage,
		ShowBuyPage,
		ShowIAPBuyPage,
		ShowIAPInProgressPage,
		ShowIAPFinishedPage
	}

	/// <summary>
	/// Column and row pitch of the 2x6 grid in panel-local units; Add2x6Button multiplies them by
	/// the column and row derived from the index. Index 3 is column 1, row 1, which places the
	/// button at (768 + 1496, -678 - 1296) = (2264, -1974).
	/// </summary>
	private const float UISpacing2x6ButtonHoriz = 1496f;

	private const float UISpacing2x6ButtonVert = 1296f;

	/// <summary>
	/// Same role for the 4x6 grid, whose rows are half as tall. Index 11 is column 2, row 3, so the
	/// button lands at (768 + 2 × 1496, -354 - 3 × 648) = (3760, -2298).
	/// </summary>
	private const float UISpacing4x6ButtonHoriz = 1496f;

	private const float UISpacing4x6ButtonVert = 648f;

	/// <summary>
	/// Seconds between successive builder steps in the Show sequences. Each step resets
	/// curSequenceTimer and the next waits until it reaches this value, so buttons appear one after
	/// another instead of all in one frame.
	/// </summary>
	private const float UIInterButtonCreationDelay = 0.07f;

	/// <summary>
	/// Length in seconds of every shrink tween. UpdateDestroyMainElementsSequence waits strictly
	/// longer than this before calling Destroy, so the shrink has finished first.
	/// </summary>
	private const float UIInterButtonDestructionDelay = 0.07f;

	/// <summary>
	/// Panel-local position of grid slot 0 for 2x6 buttons. Vector3 is a value type, so
	/// Add2x6Button offsets a copy and this stays unchanged.
	/// </summary>
	private static global::UnityEngine.Vector3 UISpacing2x6TopLeftPosition = new global::UnityEngine.Vector3(768f, -678f, 0f);

	/// <summary>
	/// Slot 0 of the 4x6 grid, copied and offset by Add4x6Button in the same way.
	/// </summary>
	private static global::UnityEngine.Vector3 UISpacing4x6TopLeftPosition = new global::UnityEngine.Vector3(768f, -354f, 0f);

	/// <summary>
	/// Shared position of the buy window, the IAP buy window and the IAP finished window, which all
	/// use the same prefab.
	/// </summary>
	private static global::UnityEngine.Vector3 UISpacingBuyWindowPosition = new global::UnityEngine.Vector3(2263f, -1325f, 0f);

	/// <summary>
	/// Fixed slots for the navigation buttons, which are kept out of spawnedMainElements and have
	/// their own add and remove methods.
	/// </summary>
	private static global::UnityEngine.Vector3 UIBackButtonPosition = new global::UnityEngine.Vector3(968f, -2772f, 0f);

	private static global::UnityEngine.Vector3 UILeftButtonPosition = new global::UnityEngine.Vector3(1902f, -2772f, 0f);

	private static global::UnityEngine.Vector3 UIRightButtonPosition = new global::UnityEngine.Vector3(2626f, -2772f, 0f);

	public global::FirehouseMainRoomRegion mainRoomRegionReference;

	public global::UIPanel storeScreenPanelReference;

	public global::UILabel storeScreenConsoleLabelReference;

	public global::UILabel storeGKLabelReference;

	public global::UILabel storeKLabelInstance;

	public global::UIButtonDelayedMessage storeCurrencyButtonReference;

	public global::UnityEngine.GameObject storeKittyReference;

	public global::UnityEngine.GameObject UIStore2x6GreenButtonPrefab;

	public global::UnityEngine.GameObject UIStore2x6GoldButtonPrefab;

	public global::UnityEngine.GameObject UIStore4x6GreenButtonPrefab;

	public global::UnityEngine.GameObject UIStoreBackButtonPrefab;

	public global::UnityEngine.GameObject UIStoreLeftButtonPrefab;

	public global::UnityEngine.GameObject UIStoreRightButtonPrefab;

	public global::UnityEngine.GameObject UIStoreBuyWindowPrefab;

	/// <summary>
	/// GKFontHeader opens an NGUI color run that "[-]" closes. GKSymbol and kSymbol are ready-made
	/// colored currency tokens that are concatenated into labels and item texts.
	/// </summary>
	public static string GKFontHeader = "[FFE255]";

	public static string GKSymbol = "[FFE255]GK[-]";

	public static string kSymbol = "[FFFFFF]k[-]";

	/// <summary>
	/// The name fields of abilities, pickups and boosts are replaced with localized text each time
	/// their page is built and then reused as button labels.
	/// </summary>
	private string storeTakeMoreDamageAbilityName = "*FIRE\nPROOFING";

	private string storeTakeMoreDamageAbilityDesc = "*Jones can take more hits before falling.";

	private string storeTakeMoreDamageAbilityRank1Desc = "*Jones can survive a total of 3 hits before falling.";

	/// <summary>
	/// Each rank cost is copied into buyPageCost by the matching Show page handler, chosen from the
	/// level already owned: level 0 offers rank 1, level 1 offers rank 2, and so on.
	/// </summary>
	private int storeTakeMoreDamageAbilityRank1Cost = 20;

	private global::StoreScreenHandler.StoreItemCurrencyType storeTakeMoreDamageAbilityRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeTakeMoreDamageAbilityRank2Desc = "*Jones can survive a total of 4 hits before falling.";

	private int storeTakeMoreDamageAbilityRank2Cost = 75;

	private global::StoreScreenHandler.StoreItemCurrencyType storeTakeMoreDamageAbilityRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeTakeMoreDamageAbilityRank3Desc = "*Jones can survive a total of 6 hits before falling.";

	private int storeTakeMoreDamageAbilityRank3Cost = 500;

	private global::StoreScreenHandler.StoreItemCurrencyType storeTakeMoreDamageAbilityRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeChargeJumpAbilityName = "*CHARGE\nJUMP";

	private string storeChargeJumpAbilityDesc = "*Jones gains the ability to jump while charging.";

	private string storeChargeJumpAbilityRank1Desc = "*Jones can jump while in the middle of a charge.";

	private int storeChargeJumpAbilityRank1Cost = 1000;

	/// <summary>
	/// Has no initializer, so it holds KittyCredits: rank 1 of this ability is priced at 1000 k
	/// while rank 2 costs 50 GK. The same default applies to every other cost-type field below that
	/// lacks an initializer.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeChargeJumpAbilityRank1CostType;

	private string storeChargeJumpAbilityRank2Desc = "*Jumping in the middle of a charge causes a super-jump.";

	private int storeChargeJumpAbilityRank2Cost = 50;

	private global::StoreScreenHandler.StoreItemCurrencyType storeChargeJumpAbilityRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeRegenerationAbilityName = "*OUTRUN\nTHE FIRE";

	private string storeRegenerationAbilityDesc = "*Jones can outrun the fire, if it catches up.";

	private string storeRegenerationAbilityRank1Desc = "*Jones outruns the fire, if she avoids falling long enough.";

	private int storeRegenerationAbilityRank1Cost = 150;

	/// <summary>
	/// Defaults to KittyCredits, so rank 1 costs 150 k while ranks 2 and 3 are paid in GK.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeRegenerationAbilityRank1CostType;

	private string storeRegenerationAbilityRank2Desc = "*Jones outruns the fire more quickly.";

	private int storeRegenerationAbilityRank2Cost = 75;

	private global::StoreScreenHandler.StoreItemCurrencyType storeRegenerationAbilityRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeRegenerationAbilityRank3Desc = "*Jones outruns the fire much more quickly.";

	private int storeRegenerationAbilityRank3Cost = 750;

	private global::StoreScreenHandler.StoreItemCurrencyType storeRegenerationAbilityRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeAirChargeAbilityName = "*MID-AIR\nCHARGE";

	private string storeAirChargeAbilityDesc = "*Jones gains the ability to charge in mid-air.";

	private string storeAirChargeAbilityRank1Desc = "*Jones can charge while in mid-air.";

	private int storeAirChargeAbilityRank1Cost = 1000;

	/// <summary>
	/// Defaults to KittyCredits: rank 1 costs 1000 k, rank 2 is paid in GK.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeAirChargeAbilityRank1CostType;

	private string storeAirChargeAbilityRank2Desc = "*Jones can air-charge multiple times in a single jump.";

	private int storeAirChargeAbilityRank2Cost = 50;

	private global::StoreScreenHandler.StoreItemCurrencyType storeAirChargeAbilityRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeKittyMagnetPickupName = "*CATNIP";

	private string storeKittyMagnetPickupDesc = "*When picked up, Jones attracts any nearby kitties.";

	private string storeKittyMagnetPickupRank1Desc = "*Catnip will occasionally appear in all levels.";

	private int storeKittyMagnetPickupRank1Cost = 20;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetPickupRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeKittyMagnetPickupRank2Desc = "*Catnip is much more likely to appear.";

	private int storeKittyMagnetPickupRank2Cost = 55;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetPickupRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeKittyMagnetPickupRank3Desc = "*Catnip lasts twice as long.";

	private int storeKittyMagnetPickupRank3Cost = 500;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetPickupRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeHealthPickupName = "*FIRST AID\nKIT";

	private string storeHealthPickupDesc = "*When picked up, Jones instantly regains 2 hits.";

	private string storeHealthPickupRank1Desc = "*First-aid will occasionally appear in all levels.";

	private int storeHealthPickupRank1Cost = 20;

	private global::StoreScreenHandler.StoreItemCurrencyType storeHealthPickupRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeHealthPickupRank2Desc = "*First-aid kits are much more likely to appear.";

	private int storeHealthPickupRank2Cost = 75;

	private global::StoreScreenHandler.StoreItemCurrencyType storeHealthPickupRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeHealthPickupRank3Desc = "*First-aid kits heal 4 hits instead of 2.";

	private int storeHealthPickupRank3Cost = 500;

	private global::StoreScreenHandler.StoreItemCurrencyType storeHealthPickupRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeInvulnPickupName = "*KITTY'S\nBLESSING";

	private string storeInvulnPickupDesc = "*When picked up, Jones ignores all damage for a period of time.";

	private string storeInvulnPickupRank1Desc = "*Kitty's Blessing will occasionally appear in all levels.";

	private int storeInvulnPickupRank1Cost = 30;

	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnPickupRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeInvulnPickupRank2Desc = "*Kitty's Blessing is much more likely to appear.";

	private int storeInvulnPickupRank2Cost = 100;

	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnPickupRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeInvulnPickupRank3Desc = "*Kitty's Blessing lasts twice as long.";

	private int storeInvulnPickupRank3Cost = 750;

	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnPickupRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeExtraHealthBoostName = "*INSTANT\nHEALTH";

	private string storeExtraHealthBoostDesc = "*Jones starts the next level able to take extra hits.";

	private string storeExtraHealthBoostRank1Desc = "*Jones starts the next level with 1 extra hit.";

	private int storeExtraHealthBoostRank1Cost = 200;

	/// <summary>
	/// Defaults to KittyCredits, so rank 1 of this boost costs 200 k while ranks 2 and 3 cost 5 and
	/// 20 GK.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeExtraHealthBoostRank1CostType;

	private string storeExtraHealthBoostRank2Desc = "*Jones starts the next level with an extra 2 hits.";

	private int storeExtraHealthBoostRank2Cost = 5;

	private global::StoreScreenHandler.StoreItemCurrencyType storeExtraHealthBoostRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeExtraHealthBoostRank3Desc = "*Jones starts the next level with an extra 4 hits.";

	private int storeExtraHealthBoostRank3Cost = 20;

	private global::StoreScreenHandler.StoreItemCurrencyType storeExtraHealthBoostRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeKittyMagnetBoostName = "*INSTANT\nCATNIP";

	private string storeKittyMagnetBoostDesc = "*Jones starts the next level attractive to kitties.";

	private string storeKittyMagnetBoostRank1Desc = "*Jones attracts kitties for a short while.";

	private int storeKittyMagnetBoostRank1Cost = 200;

	/// <summary>
	/// Defaults to KittyCredits: 200 k for rank 1, then GK for the later ranks.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetBoostRank1CostType;

	private string storeKittyMagnetBoostRank2Desc = "*Jones attracts kitties for twice as long.";

	private int storeKittyMagnetBoostRank2Cost = 5;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetBoostRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeKittyMagnetBoostRank3Desc = "*Jones attracts kitties for the entire next level.";

	private int storeKittyMagnetBoostRank3Cost = 20;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyMagnetBoostRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeInvulnBoostName = "*INSTANT\nBLESSING";

	private string storeInvulnBoostDesc = "*Jones starts the next level with Kitty's Blessing active.";

	private string storeInvulnBoostRank1Desc = "*Jones ignores all damage for a short while.";

	private int storeInvulnBoostRank1Cost = 300;

	/// <summary>
	/// Defaults to KittyCredits: 300 k for rank 1, then 25 and 50 GK.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnBoostRank1CostType;

	private string storeInvulnBoostRank2Desc = "*Jones ignores all damage for twice as long.";

	private int storeInvulnBoostRank2Cost = 25;

	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnBoostRank2CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeInvulnBoostRank3Desc = "*Jones ignores all damage for the entire next level.";

	private int storeInvulnBoostRank3Cost = 50;

	private global::StoreScreenHandler.StoreItemCurrencyType storeInvulnBoostRank3CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	private string storeHazardLevelBoostName = "*INCREASE\nHAZARD\nLEVEL";

	private string storeHazardLevelBoostDesc = "*Instantly increases the hazard level.";

	private string storeHazardLevelBoostRank1Desc = "*Instantly increases the current hazard level by 1.";

	private int storeHazardLevelBoostRank1Cost = 500;

	/// <summary>
	/// Defaults to KittyCredits, so the hazard boost costs 500 k. When the level cannot rise,
	/// BuyButtonPressed refunds that amount in k, based on this type.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeHazardLevelBoostRank1CostType;

	/// <summary>
	/// Built once at construction from the static currency tokens. Used both as the More Kitties
	/// grid label and as the buy-page name.
	/// </summary>
	private string storeConvertGKToKName = string.Concat(new string[] { "CONVERT\n", global::StoreScreenHandler.GKSymbol, " -> ", global::StoreScreenHandler.kSymbol });

	private string storeConvertGKToKDesc = "Instant converts " + global::StoreScreenHandler.GKSymbol + " to " + global::StoreScreenHandler.kSymbol;

	/// <summary>
	/// Paying this 1 GK yields storeGKToKValue k through BuyButtonPressed.
	/// </summary>
	private int storeConvertGKToKRank1Cost = 1;

	private global::StoreScreenHandler.StoreItemCurrencyType storeConvertGKToKRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits;

	/// <summary>
	/// Fixed conversion amount. Each ConvertGKToK purchase deducts 1 GK in the currency check and
	/// then adds these 100 k through AddPurchasedKittyCredits.
	/// </summary>
	private int storeGKToKValue
	{
		get
		{
			int result = 100;
			return result;
		}
	}

	/// <summary>
	/// Computed on each read so the text follows storeGKToKValue. It reads as "Pay GK to instantly
	/// receive 100k", with the colored tokens around the two currency names.
	/// </summary>
	private string storeConvertGKToKRank1Desc
	{
		get
		{
			return "Pay " + global::StoreScreenHandler.GKSymbol + " to instantly receive " + storeGKToKValue + global::StoreScreenHandler.kSymbol;
		}
	}

	/// <summary>
	/// Real-money items. BuyButtonPressed skips the balance check for this type, and the purchase
	/// itself is handed to IAPManager.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCurrencyType storeSmallGKBagRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	private global::StoreScreenHandler.StoreItemCurrencyType storeMediumGKBagRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	private global::StoreScreenHandler.StoreItemCurrencyType storeLargeGKBagRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	private string storeKittyDoublerName = "KITTY\nDOUBLER";

	private string storeKittyDoublerDesc = "Doubles the reward for every rescued kitty.";

	private string storeKittyDoublerRank1Desc = "From now on, every kitty rescued gives double the usual k or GK.";

	/// <summary>
	/// Left at 0. The IAP buy window never shows this value: its cost label stays empty until
	/// PurchaseInfoRetrieved fills in the price IAPManager reports.
	/// </summary>
	private int storeKittyDoublerRank1Cost;

	private global::StoreScreenHandler.StoreItemCurrencyType storeKittyDoublerRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	private string storeNineLivesName = "NINE\nLIVES";

	private string storeNineLivesDesc = "Start with 9 lives instead of 3.";

	private string storeNineLivesRank1Desc = "From now on, Jones starts every run with 9 lives instead of 3.";

	private int storeNineLivesRank1Cost;

	private global::StoreScreenHandler.StoreItemCurrencyType storeNineLivesRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	/// <summary>
	/// Also 0 by default, for the same reason as the doubler cost; bag prices come from the store
	/// lookup.
	/// </summary>
	private int storeSmallGKBagRank1Cost;

	private int storeMediumGKBagRank1Cost;

	private int storeLargeGKBagRank1Cost;

	/// <summary>
	/// Properties rather than fields, so the bag size is read from IAPManager each time the text is
	/// built.
	/// </summary>
	private string storeSmallGKBagDesc
	{
		get
		{
			return "Instantly gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreSmallGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		}
	}

	private string storeSmallGKBagRank1Desc
	{
		get
		{
			return "Gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreSmallGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol + ". Enough to buy a fun thing or two.";
		}
	}

	private string storeMediumGKBagDesc
	{
		get
		{
			return "Instantly gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreMediumGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		}
	}

	private string storeMediumGKBagRank1Desc
	{
		get
		{
			return "Gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreMediumGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol + ". Enough to buy a ton of fun things.";
		}
	}

	private string storeLargeGKBagDesc
	{
		get
		{
			return "Instantly gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreLargeGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		}
	}

	private string storeLargeGKBagRank1Desc
	{
		get
		{
			return "Gives you " + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreLargeGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol + ". That's enough to buy almost everything in the store.";
		}
	}

	private string storePremiumVersionName = "PREMIUM\nVERSION";

	private string storePremiumVersionDesc = "Buy Jones On Fire Premium.";

	/// <summary>
	/// AddBuyWindow compares the rank text against this exact string to decide whether to drop the
	/// next-rank prefix, so any change to how it is built must keep both sides identical.
	/// </summary>
	private string storePremiumVersionRank1Desc = "Removes all ads, and doubles the K/" + global::StoreScreenHandler.GKFontHeader + "GK[-] earned per kitty.";

	/// <summary>
	/// Left at 0, so the premium buy window shows the free label and a Buy button.
	/// </summary>
	private int storePremiumVersionRank1Cost;

	private global::StoreScreenHandler.StoreItemCurrencyType storePremiumVersionRank1CostType = global::StoreScreenHandler.StoreItemCurrencyType.RealMoney;

	/// <summary>
	/// One-shot page requests raised by button handlers and purchase callbacks. Update turns the
	/// first one set into a sequence once no teardown is running, then clears all of them.
	/// </summary>
	private bool showCategoryButtons;

	private bool showAbilitiesPage;

	private bool showPickupsPage;

	private bool showBoostsPage;

	private bool showDressUpPage;

	private bool showRewardsPage;

	private bool showBuyPage;

	/// <summary>
	/// Owns every grid button and window built for the current page, in creation order. Teardown
	/// shrinks and destroys them all; navigation buttons are tracked in their own fields instead.
	/// </summary>
	private global::System.Collections.Generic.LinkedList<global::UnityEngine.GameObject> spawnedMainElements = new global::System.Collections.Generic.LinkedList<global::UnityEngine.GameObject>();

	/// <summary>
	/// Snapshot of the item on the current buy page. Show page handlers and the purchase callbacks
	/// write it; the window builders, BackButtonPressed and BuyButtonPressed read it.
	/// </summary>
	private global::StoreScreenHandler.StoreItemCode buyPageCode;

	private string buyPageName;

	private string buyPageDesc;

	private string buyPageRankDesc;

	/// <summary>
	/// A cost of -1 marks an item at its top rank or a hazard level that cannot rise. The builder
	/// then shows the max-rank text and an Owned button instead of Buy.
	/// </summary>
	private int buyPageCost;

	private global::StoreScreenHandler.StoreItemCurrencyType buyPageCostType;

	/// <summary>
	/// Percentage shown in the discount label when above 0; of the Show handlers, only the medium
	/// and large bag pages set it, to 20 and 50.
	/// </summary>
	private int buyPageDiscount;

	private bool showIAPBuyPage;

	private bool showIAPInProgressPage;

	private bool showIAPFinishedPage;

	/// <summary>
	/// Each stays non-null until its shrink tween's callback destroys it and clears the field.
	/// Until then AddBackButton will not build a second back button.
	/// </summary>
	private global::UnityEngine.GameObject spawnedBackButton;

	private global::UnityEngine.GameObject spawnedLeftButton;

	private global::UnityEngine.GameObject spawnedRightButton;

	/// <summary>
	/// Active state, step within it, remaining start delay, and time since the last step.
	/// SetStoreScreenSequence resets all four together.
	/// </summary>
	private global::StoreScreenHandler.StoreScreenSequence curSequence;

	private float delayForCurrentSequence;

	private int curSequenceState;

	private float curSequenceTimer;

	/// <summary>
	/// Read-only view of the active state for other components.
	/// </summary>
	public global::StoreScreenHandler.StoreScreenSequence CurSequence
	{
		get
		{
			return this.curSequence;
		}
	}

	/// <summary>
	/// Points the currency button at this object's ShowMoreKittiesPage method by name;
	/// UIButtonDelayedMessage sends that message to its target when pressed.
	/// </summary>
	private void Awake()
	{
		global::UIButtonDelayedMessage component = this.storeCurrencyButtonReference.GetComponent<global::UIButtonDelayedMessage>();
		component.target = base.gameObject;
		component.functionName = "ShowMoreKittiesPage";
	}

	/// <summary>
	/// Advances the active sequence first, then turns a pending show flag into a new sequence, but
	/// only while no teardown is running. Flags are left untouched during teardown. A request
	/// raised alongside DestroyMainAndNavigationElements therefore survives both teardown states.
	/// It is applied in the frame the machine reaches Idle.
	/// </summary>
	private void Update()
	{
		this.UpdateStoreScreenSequences();
		if (this.curSequence != global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements && this.curSequence != global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			// The else-if order sets priority when several flags are raised together: the first
			// one set wins and the clearing below drops the others.
			if (this.showCategoryButtons)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowCategoryButtons, 0f);
			}
			else if (this.showAbilitiesPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowAbilitiesPage, 0f);
			}
			else if (this.showPickupsPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowPickupsPage, 0f);
			}
			else if (this.showBoostsPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowBoostsPage, 0f);
			}
			else if (this.showDressUpPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowDressUpPage, 0f);
			}
			else if (this.showRewardsPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowRewardsPage, 0f);
			}
			else if (this.showBuyPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowBuyPage, 0f);
			}
			else if (this.showIAPBuyPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage, 0f);
			}
			else if (this.showIAPInProgressPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage, 0f);
			}
			else if (this.showIAPFinishedPage)
			{
				this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowIAPFinishedPage, 0f);
			}
			// All flags are cleared even if none was set, so a request fires at most once.
			this.showCategoryButtons = false;
			this.showAbilitiesPage = false;
			this.showPickupsPage = false;
			this.showBoostsPage = false;
			this.showDressUpPage = false;
			this.showRewardsPage = false;
			this.showBuyPage = false;
			this.showIAPBuyPage = false;
			this.showIAPInProgressPage = false;
			this.showIAPFinishedPage = false;
		}
		// The gamepad plus button does the same as the on-screen Back button; BackButtonPressed
		// ignores it during teardown.
		if (global::WiiUButtonInput.GetButtonUp(global::UnityEngine.WiiUGamePadButton.BUTTON_PLUS))
		{
			this.BackButtonPressed();
		}
	}

	/// <summary>
	/// Starts the shrink-then-destroy path for leftover navigation buttons. Each Remove call
	/// returns at once when its field is null.
	/// </summary>
	public void OnSpawned()
	{
		this.RemoveBackButton();
		this.RemoveLeftButton();
		this.RemoveRightButton();
	}

	/// <summary>
	/// Unlike the DestroyMainElements sequence, the main elements are destroyed at once with no
	/// tween. Navigation buttons still go through their tween callbacks.
	/// </summary>
	public void OnDespawned()
	{
		this.RemoveBackButton();
		this.RemoveLeftButton();
		this.RemoveRightButton();
		// Destroy then RemoveFirst, repeated until the list is empty, so no reference to a
		// destroyed object stays in the list.
		while (this.spawnedMainElements.Count > 0)
		{
			global::UnityEngine.Object.Destroy(this.spawnedMainElements.First.Value);
			this.spawnedMainElements.RemoveFirst();
		}
	}

	/// <summary>
	/// Every transition goes through here so the step index and timer restart at 0. The delay
	/// postpones the first step; OpenDoor, for example, passes 0.5 s.
	/// </summary>
	private void SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence newSequence, float delay = 0f)
	{
		this.curSequence = newSequence;
		this.curSequenceState = 0;
		this.curSequenceTimer = 0f;
		this.delayForCurrentSequence = delay;
	}

	/// <summary>
	/// While the delay is positive only it counts down. From the first frame it reaches 0 or below,
	/// curSequenceTimer accumulates and the state's handler runs every frame. Invalid and Idle have
	/// no case and do nothing.
	/// </summary>
	private void UpdateStoreScreenSequences()
	{
		float deltaTime = global::UnityEngine.Time.deltaTime;
		// A 0.5 s delay at 60 frames per second, for example, holds the handler back for about 30
		// frames.
		this.delayForCurrentSequence -= deltaTime;
		if (this.delayForCurrentSequence > 0f)
		{
			return;
		}
		this.delayForCurrentSequence = 0f;
		this.curSequenceTimer += deltaTime;
		switch (this.curSequence)
		{
		case global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements:
			this.UpdateDestroyMainElementsSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements:
			this.UpdateDestroyMainAndNavigationElementsSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowCategoryButtons:
			this.UpdateShowCategoryButtonsSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowAbilitiesPage:
			this.UpdateShowAbilitiesScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowPickupsPage:
			this.UpdateShowPickupsScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowBoostsPage:
			this.UpdateShowBoostsScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowDressUpPage:
			this.UpdateShowDressUpScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowRewardsPage:
			this.UpdateShowRewardsScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowMoreKittiesPage:
			this.UpdateShowMoreKittiesScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowBuyPage:
			this.UpdateShowBuyScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage:
			this.UpdateShowIAPBuyScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage:
			this.UpdateShowIAPInProgressScreenSequence();
			break;
		case global::StoreScreenHandler.StoreScreenSequence.ShowIAPFinishedPage:
			this.UpdateShowIAPFinishedScreenSequence();
			break;
		}
	}

	/// <summary>
	/// Works in two steps. Step 0 adds a TweenScale to each main element, shrinking it from full
	/// size to zero over the destruction delay. Step 1 waits until more than that delay has passed,
	/// destroys the elements and goes Idle, which lets Update apply the pending show flag.
	/// </summary>
	public void UpdateDestroyMainElementsSequence()
	{
		if (this.curSequenceState == 0)
		{
			global::System.Collections.Generic.LinkedList<global::UnityEngine.GameObject>.Enumerator enumerator = this.spawnedMainElements.GetEnumerator();
			while (enumerator.MoveNext())
			{
				global::UnityEngine.GameObject current = enumerator.Current;
				global::TweenScale tweenScale = current.AddComponent<global::TweenScale>();
				tweenScale.delay = 0f;
				tweenScale.duration = UIInterButtonDestructionDelay;
				tweenScale.from = new global::UnityEngine.Vector3(1f, 1f, 1f);
				tweenScale.to = new global::UnityEngine.Vector3(0f, 0f, 0f);
				tweenScale.style = global::UITweener.Style.Once;
				tweenScale.method = global::UITweener.Method.EaseInOut;
			}
			this.curSequenceState = 1;
			// The timer is reset here so the wait in step 1 is measured from when the tweens were
			// added.
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1 && this.curSequenceTimer > UIInterButtonDestructionDelay)
		{
			while (this.spawnedMainElements.Count > 0)
			{
				// Destroy then RemoveFirst until empty, matching OnDespawned, so the list is empty
				// when the next page starts adding to it.
				global::UnityEngine.Object.Destroy(this.spawnedMainElements.First.Value);
				this.spawnedMainElements.RemoveFirst();
			}
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.Idle, 0f);
		}
	}

	/// <summary>
	/// Starts the shrink tweens on the navigation buttons, which are destroyed later by their
	/// callbacks. It then hands over at once to DestroyMainElements for the grid and windows.
	/// </summary>
	public void UpdateDestroyMainAndNavigationElementsSequence()
	{
		this.RemoveBackButton();
		this.RemoveLeftButton();
		this.RemoveRightButton();
		// Everything still goes through DestroyMainElements, so even an empty page passes through
		// Idle before the next page is built.
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements, 0f);
	}

	/// <summary>
	/// Builds the category page. First the balance labels are refreshed. Then the Abilities,
	/// Pickups and Super Boosters buttons go at indices 0, 2 and 4, the top row of columns 0, 1 and
	/// 2, with wait-only states in between.
	/// </summary>
	public void UpdateShowCategoryButtonsSequence()
	{
		if (this.curSequenceState == 0)
		{
			this.UpdateCurrencyDisplay();
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			this.Add2x6Button(0, global::Localization.instance.Get("ID_BUTTON_ABILITIES"), string.Empty, "ShowAbilitiesPage", false);
			this.curSequenceState = 2;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 2)
		{
			// Even states from 2 on only wait, so two delay intervals separate consecutive
			// category buttons.
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.curSequenceState = 3;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 3)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(2, global::Localization.instance.Get("ID_BUTTON_PICKUPS"), string.Empty, "ShowPickupsPage", false);
				this.curSequenceState = 4;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 4)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.curSequenceState = 5;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 5)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(4, global::Localization.instance.Get("ID_BUTTON_SUPERBOOSTERS"), string.Empty, "ShowBoostsPage", false);
				this.curSequenceState = 6;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 6)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.curSequenceState = 7;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 7 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			// The state is set back to 7 and the timer reset, so AddBackButton is called again
			// every interval while this page is shown. Each call returns at once while a back
			// button exists, and builds one once the old one has been cleared.
			this.AddBackButton();
			this.curSequenceState = 7;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Builds the four ability buttons at indices 0 to 3, filling column 0 top then bottom and then
	/// column 1. Index 1 is column 0, row 1. Each button gets a "rank current / max" sublabel from
	/// GameStateManager, and the back button follows.
	/// </summary>
	public void UpdateShowAbilitiesScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			// The stored name is overwritten with the localized one and reused as the button
			// label.
			this.storeTakeMoreDamageAbilityName = global::Localization.instance.Get("ID_ABILITIES_FIREPROOFING");
			this.Add2x6Button(0, this.storeTakeMoreDamageAbilityName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel + " / " + global::GameStateManager.TakeMoreDamageAbilityLevelMax, "ShowTakeMoreDamageAbilityPage", false);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeChargeJumpAbilityName = global::Localization.instance.Get("ID_ABILITIES_JUMP");
				this.Add2x6Button(1, this.storeChargeJumpAbilityName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.ChargeJumpAbilityLevel + " /" + global::GameStateManager.ChargeJumpAbilityLevelMax, "ShowChargeJumpAbilityPage", false);
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeRegenerationAbilityName = global::Localization.instance.Get("ID_ABILITIES_OUTRUNTHEFIRE");
				this.Add2x6Button(2, this.storeRegenerationAbilityName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.RegenerationAbilityLevel + " / " + global::GameStateManager.RegenerationAbilityLevelMax, "ShowRegenerationAbilityPage", false);
				this.curSequenceState = 3;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 3)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeAirChargeAbilityName = global::Localization.instance.Get("ID_ABILITIES_MIDAIRCHARGE");
				this.Add2x6Button(3, this.storeAirChargeAbilityName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.AirChargeAbilityLevel + " / " + global::GameStateManager.AirChargeAbilityLevelMax, "ShowAirChargeAbilityPage", false);
				this.curSequenceState = 4;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 4 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 5;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Builds three pickup buttons at indices 0, 2 and 4 across the top row, each with its rank
	/// sublabel, then the back button.
	/// </summary>
	public void UpdateShowPickupsScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			this.storeKittyMagnetPickupName = global::Localization.instance.Get("ID_PICKUP_CATNIP");
			this.Add2x6Button(0, this.storeKittyMagnetPickupName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.KittyMagnetPickupLevel + " / " + global::GameStateManager.KittyMagnetPickupLevelMax, "ShowKittyMagnetPickupPage", false);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeHealthPickupName = global::Localization.instance.Get("ID_PICKUP_FIRSTAIDKIT");
				this.Add2x6Button(2, this.storeHealthPickupName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.HealthPickupLevel + " / " + global::GameStateManager.HealthPickupLevelMax, "ShowHealthPickupPage", false);
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeInvulnPickupName = global::Localization.instance.Get("ID_PICKUP_KITTYBLESSING");
				this.Add2x6Button(4, this.storeInvulnPickupName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.InvulnPickupLevel + " / " + global::GameStateManager.InvulnPickupLevelMax, "ShowInvulnPickupPage", false);
				this.curSequenceState = 3;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 3 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 4;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Builds four boost buttons: health at 0, hazard level at 1 directly below it without a rank
	/// sublabel, catnip at 2 and blessing at 4. The back button follows.
	/// </summary>
	public void UpdateShowBoostsScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			this.storeExtraHealthBoostName = global::Localization.instance.Get("ID_BOOST_HEALTHBOOST");
			this.Add2x6Button(0, this.storeExtraHealthBoostName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.ExtraHealthBoostLevel + " / " + global::GameStateManager.ExtraHealthBoostLevelMax, "ShowExtraHealthBoostPage", false);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeHazardLevelBoostName = global::Localization.instance.Get("ID_BOOST_HAZARDBOOST");
				// The hazard button has no rank sublabel because its offer depends on
				// HazardManager's level, not on an owned rank.
				this.Add2x6Button(1, this.storeHazardLevelBoostName, string.Empty, "ShowHazardLevelBoostPage", false);
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeKittyMagnetBoostName = global::Localization.instance.Get("ID_BOOST_CATNIPBOOST");
				this.Add2x6Button(2, this.storeKittyMagnetBoostName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.KittyMagnetBoostLevel + " / " + global::GameStateManager.KittyMagnetBoostLevelMax, "ShowKittyMagnetBoostPage", false);
				this.curSequenceState = 3;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 3)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.storeInvulnBoostName = global::Localization.instance.Get("ID_BOOST_BLESSINGBOOST");
				this.Add2x6Button(4, this.storeInvulnBoostName, global::Localization.instance.Get("ID_RANK") + " " + global::GameStateManager.Singleton.InvulnBoostLevel + " / " + global::GameStateManager.InvulnBoostLevelMax, "ShowInvulnBoostPage", false);
				this.curSequenceState = 4;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 4 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 5;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// No grid content here; after one delay only the back button is added.
	/// </summary>
	public void UpdateShowDressUpScreenSequence()
	{
		if (this.curSequenceState == 0 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// After one delay adds the back, left and right navigation buttons together. The left and
	/// right buttons get no message target from this code.
	/// </summary>
	public void UpdateShowRewardsScreenSequence()
	{
		if (this.curSequenceState == 0 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.AddLeftButton();
			this.AddRightButton();
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Builds six buttons at indices 0 to 5, filling three columns top then bottom. The three bag
	/// buttons show their size from IAPManager. The gold flag is set for the real-money items,
	/// while the GK-to-k conversion button at index 1 stays green.
	/// </summary>
	public void UpdateShowMoreKittiesScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			this.Add2x6Button(0, global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreSmallGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol, string.Empty, "ShowSmallGKBagPage", true);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(1, this.storeConvertGKToKName, string.Empty, "ShowConvertGKToKPage", false);
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(2, global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreMediumGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol, string.Empty, "ShowMediumGKBagPage", true);
				this.curSequenceState = 3;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 3)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(3, this.storeKittyDoublerName, string.Empty, "ShowKittyDoublerPage", true);
				this.curSequenceState = 4;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 4)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(4, global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreLargeGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol, string.Empty, "ShowLargeGKBagPage", true);
				this.curSequenceState = 5;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 5)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				this.Add2x6Button(5, this.storeNineLivesName, string.Empty, "ShowNineLivesPage", true);
				this.curSequenceState = 6;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 6 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 7;
			this.curSequenceTimer = 0f;
		}
	}

	public void UpdateShowBuyScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			// The window text and price come entirely from the buyPage snapshot filled by the Show
			// handler that raised showBuyPage.
			this.AddBuyWindow(this.buyPageName, this.buyPageDesc, this.buyPageRankDesc, this.buyPageCost, this.buyPageCostType, this.buyPageDiscount);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				// Cost 0 or more offers Buy; the -1 cost set for maxed items offers Owned, which
				// only plays the sad reaction.
				if (this.buyPageCost >= 0)
				{
					this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_BUY"), "BuyButtonPressed");
				}
				else
				{
					this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_OWNED"), "OwnedButtonPressed");
				}
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 3;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Step 0 builds a window that reads as downloading and asks IAPManager for the item's info,
	/// with this object as receiver. Step 1 has no branch and waits until PurchaseInfoRetrieved
	/// increments the step to 2. Step 2 adds Buy or Owned, and step 3 adds the back button after
	/// one delay.
	/// </summary>
	public void UpdateShowIAPBuyScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			// The step is set before the request. If the info callback runs before this method
			// returns, it still moves the step from 1 to 2.
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
			this.AddIAPBuyWindow(this.buyPageName, this.buyPageDesc);
			if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.SmallGKBag)
			{
				// The five real-money codes each map to their own IAPManager type here; the Show
				// handlers that raise showIAPBuyPage only set these five codes.
				global::IAPManager.Singleton.GetPurchaseInfo(global::IAPManager.IAPTypes.SmallGKBag, base.gameObject);
			}
			else if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.MediumGKBag)
			{
				global::IAPManager.Singleton.GetPurchaseInfo(global::IAPManager.IAPTypes.MediumGKBag, base.gameObject);
			}
			else if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.LargeGKBag)
			{
				global::IAPManager.Singleton.GetPurchaseInfo(global::IAPManager.IAPTypes.LargeGKBag, base.gameObject);
			}
			else if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.KittyDoubler)
			{
				global::IAPManager.Singleton.GetPurchaseInfo(global::IAPManager.IAPTypes.KittyDoubler, base.gameObject);
			}
			else if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.NineLives)
			{
				global::IAPManager.Singleton.GetPurchaseInfo(global::IAPManager.IAPTypes.NineLives, base.gameObject);
			}
		}
		else if (this.curSequenceState == 2)
		{
			// The doubler and nine-lives items show Owned once GameStateManager reports them held,
			// so they cannot be bought again from this page; bags always get Buy.
			if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.KittyDoubler && global::GameStateManager.Singleton.HasKittyDoubler)
			{
				this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_OWNED"), "OwnedButtonPressed");
			}
			else if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.NineLives && global::GameStateManager.Singleton.HasNineLives)
			{
				this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_OWNED"), "OwnedButtonPressed");
			}
			else
			{
				this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_BUY"), "BuyButtonPressed");
			}
			this.curSequenceState = 3;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 3 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 4;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Shows the result-style window with a fixed in-progress message and no buttons. The purchase
	/// callbacks move on from this state.
	/// </summary>
	public void UpdateShowIAPInProgressScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			this.AddIAPFinishedWindow(this.buyPageName, this.buyPageDesc, "Purchasing item...");
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
	}

	public void UpdateShowIAPFinishedScreenSequence()
	{
		if (this.curSequenceState == 0)
		{
			// Balances are refreshed first so GK granted by a purchase show up together with the
			// result.
			this.UpdateCurrencyDisplay();
			this.AddIAPFinishedWindow(this.buyPageName, this.buyPageDesc, this.buyPageRankDesc);
			this.curSequenceState = 1;
			this.curSequenceTimer = 0f;
		}
		else if (this.curSequenceState == 1)
		{
			if (this.curSequenceTimer >= UIInterButtonCreationDelay)
			{
				// The OK button calls BackButtonPressed, which from this page only tears down.
				this.Add4x6Button(11, global::Localization.instance.Get("ID_BUTTON_OK"), "BackButtonPressed");
				this.curSequenceState = 2;
				this.curSequenceTimer = 0f;
			}
		}
		else if (this.curSequenceState == 2 && this.curSequenceTimer >= UIInterButtonCreationDelay)
		{
			this.AddBackButton();
			this.curSequenceState = 3;
			this.curSequenceTimer = 0f;
		}
	}

	/// <summary>
	/// Rewrites both balance labels from ScoreManager, e.g. 12 GK and 340 k become "12GK" and
	/// "340k".
	/// </summary>
	public void UpdateCurrencyDisplay()
	{
		this.storeGKLabelReference.text = string.Empty + global::ScoreManager.Singleton.CurGoldenKittyCredit + "GK";
		this.storeKLabelInstance.text = string.Empty + global::ScoreManager.Singleton.CurKittyCredit + "k";
	}

	/// <summary>
	/// Clears the console label that SetConsoleText writes.
	/// </summary>
	public void ResetScreen()
	{
		this.storeScreenConsoleLabelReference.text = string.Empty;
	}

	/// <summary>
	/// Instantiates a green or gold 2x6 button under the panel and adds it to spawnedMainElements
	/// so teardown removes it. It then places the button by index and fills its labels. Even
	/// indices go to row 0 and odd ones to row 1 of column index / 2; index 5, for example, is
	/// column 2, row 1.
	/// </summary>
	private void Add2x6Button(int buttonIndex, string buttonLabel, string buttonSubLabel, string buttonMessage, bool makeGolden)
	{
		global::UnityEngine.GameObject button = null;
		if (makeGolden)
		{
			button = global::UnityEngine.Object.Instantiate(this.UIStore2x6GoldButtonPrefab) as global::UnityEngine.GameObject;
		}
		else
		{
			button = global::UnityEngine.Object.Instantiate(this.UIStore2x6GreenButtonPrefab) as global::UnityEngine.GameObject;
		}
		// Rotation and scale are reset after reparenting so the button sits flat at full size in
		// panel space.
		button.transform.parent = this.storeScreenPanelReference.transform;
		button.transform.localRotation = global::UnityEngine.Quaternion.identity;
		button.transform.localScale = global::UnityEngine.Vector3.one;
		this.spawnedMainElements.AddLast(button);
		int column = buttonIndex / 2;
		int row = 0;
		// Float division exposes the remainder: an odd index leaves 0.5 here and an even one 0, so
		// only odd indices go to row 1.
		if (buttonIndex / 2f - column > 0.0001f)
		{
			row = 1;
		}
		global::UnityEngine.Vector3 localPosition = global::StoreScreenHandler.UISpacing2x6TopLeftPosition;
		localPosition.x += column * UISpacing2x6ButtonHoriz;
		localPosition.y -= row * UISpacing2x6ButtonVert;
		button.transform.localPosition = localPosition;
		global::UILabel[] labels = button.GetComponentsInChildren<global::UILabel>();
		global::UILabel mainLabel = null;
		global::UILabel subLabel = null;
		// The prefab needs two UILabel children. The one named "Label" takes the main text and the
		// other the sublabel, whatever order GetComponentsInChildren returns them in.
		if (labels[0].gameObject.name == "Label")
		{
			mainLabel = labels[0];
			subLabel = labels[1];
		}
		else
		{
			mainLabel = labels[1];
			subLabel = labels[0];
		}
		button.name = "Button " + buttonIndex;
		mainLabel.text = buttonLabel;
		subLabel.text = buttonSubLabel;
		// An empty message leaves the prefab's own UIButtonDelayedMessage target and function as
		// they are.
		if (buttonMessage.Length > 0)
		{
			global::UIButtonDelayedMessage component = button.GetComponent<global::UIButtonDelayedMessage>();
			component.target = base.gameObject;
			component.functionName = buttonMessage;
		}
	}

	/// <summary>
	/// Like Add2x6Button, but with one label and a column-major 4x6 grid. The column is index / 4
	/// and the row the remainder, so index 11 is column 2, row 3. The message target is always set.
	/// </summary>
	private void Add4x6Button(int buttonIndex, string buttonLabel, string buttonMessage)
	{
		global::UnityEngine.GameObject button = global::UnityEngine.Object.Instantiate(this.UIStore4x6GreenButtonPrefab) as global::UnityEngine.GameObject;
		button.transform.parent = this.storeScreenPanelReference.transform;
		button.transform.localRotation = global::UnityEngine.Quaternion.identity;
		button.transform.localScale = global::UnityEngine.Vector3.one;
		this.spawnedMainElements.AddLast(button);
		int column = buttonIndex / 4;
		int row = buttonIndex - column * 4;
		global::UnityEngine.Vector3 localPosition = global::StoreScreenHandler.UISpacing4x6TopLeftPosition;
		localPosition.x += column * UISpacing4x6ButtonHoriz;
		localPosition.y -= row * UISpacing4x6ButtonVert;
		button.transform.localPosition = localPosition;
		global::UILabel label = button.GetComponentInChildren<global::UILabel>();
		global::UIButtonDelayedMessage component = button.GetComponent<global::UIButtonDelayedMessage>();
		component.target = base.gameObject;
		button.name = "Button " + buttonIndex;
		label.text = buttonLabel;
		component.functionName = buttonMessage;
	}

	/// <summary>
	/// Builds the window for game-currency items and maps cost to text. Cost -1 gives the max-rank
	/// prefix and a cost label that reads already purchased, or already at maximum for the hazard
	/// boost. Cost 0 reads free. A cost above 0 shows the price with a k suffix, or with a GK
	/// suffix in the GK color.
	/// </summary>
	private void AddBuyWindow(string itemName, string itemDesc, string itemRankDesc, int cost, global::StoreScreenHandler.StoreItemCurrencyType costType, int discountAmount)
	{
		global::UnityEngine.GameObject window = global::UnityEngine.Object.Instantiate(this.UIStoreBuyWindowPrefab) as global::UnityEngine.GameObject;
		window.transform.parent = this.storeScreenPanelReference.transform;
		window.transform.localRotation = global::UnityEngine.Quaternion.identity;
		window.transform.localScale = global::UnityEngine.Vector3.one;
		this.spawnedMainElements.AddLast(window);
		window.name = "Buy Window";
		window.transform.localPosition = global::StoreScreenHandler.UISpacingBuyWindowPosition;
		global::UILabel[] labels = window.GetComponentsInChildren<global::UILabel>();
		global::UILabel nameLabel = null;
		global::UILabel descLabel = null;
		global::UILabel rankDescLabel = null;
		global::UILabel costLabel = null;
		global::UILabel discountLabel = null;
		// Labels are matched by object name, so the prefab must keep these child names; a missing
		// one leaves its variable null before the text is set.
		for (int i = 0; i < labels.Length; i++)
		{
			if (labels[i].name == "Item Name Label")
			{
				nameLabel = labels[i];
			}
			else if (labels[i].name == "Item General Description Label")
			{
				descLabel = labels[i];
			}
			else if (labels[i].name == "Item Rank Description Label")
			{
				rankDescLabel = labels[i];
			}
			else if (labels[i].name == "Item Cost Label")
			{
				costLabel = labels[i];
			}
			else if (labels[i].name == "Item Discount Label")
			{
				discountLabel = labels[i];
			}
		}
		nameLabel.text = itemName;
		descLabel.text = itemDesc;
		// Buyable items get the next-rank prefix, except the premium item, whose text is shown as
		// is. The match is by exact string equality.
		if (cost >= 0)
		{
			if (itemRankDesc == this.storePremiumVersionRank1Desc)
			{
				rankDescLabel.text = itemRankDesc;
			}
			else
			{
				rankDescLabel.text = global::Localization.instance.Get("ID_NEXTRANK") + " " + itemRankDesc;
			}
		}
		else
		{
			rankDescLabel.text = global::Localization.instance.Get("ID_MAXRANK") + " " + itemRankDesc;
		}
		// A positive cost with RealMoney matches neither branch, so the cost label keeps the
		// prefab's text.
		if (cost > 0)
		{
			if (costType == global::StoreScreenHandler.StoreItemCurrencyType.KittyCredits)
			{
				costLabel.text = global::Localization.instance.Get("ID_PRICE") + " " + cost + "k";
			}
			else if (costType == global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits)
			{
				costLabel.text = global::Localization.instance.Get("ID_PRICE") + " [FFE255]" + cost + "GK[-]";
			}
		}
		else if (cost == 0)
		{
			costLabel.text = global::Localization.instance.Get("ID_FREE");
		}
		else if (cost < 0)
		{
			if (this.buyPageCode == global::StoreScreenHandler.StoreItemCode.HazardLevelBoost)
			{
				costLabel.text = global::Localization.instance.Get("ID_ALREADYMAX");
			}
			else
			{
				costLabel.text = global::Localization.instance.Get("ID_ALREADYPURCHASED");
			}
		}
		// The discount shows only for buyable items; 20, for example, becomes "20" followed by the
		// localized discount text.
		if (cost >= 0 && discountAmount > 0)
		{
			discountLabel.text = string.Concat(new object[]
			{
				string.Empty,
				discountAmount,
				global::Localization.instance.Get("ID_DISCOUNT")
			});
		}
		else
		{
			discountLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Uses the buy-window prefab but names it "IAP Buy Window" so UpdateIAPBuyWindow can find it
	/// by name. The rank, cost and discount slots are placeholders until the store info arrives.
	/// </summary>
	private void AddIAPBuyWindow(string itemName, string itemDesc)
	{
		global::UnityEngine.GameObject window = global::UnityEngine.Object.Instantiate(this.UIStoreBuyWindowPrefab) as global::UnityEngine.GameObject;
		window.transform.parent = this.storeScreenPanelReference.transform;
		window.transform.localRotation = global::UnityEngine.Quaternion.identity;
		window.transform.localScale = global::UnityEngine.Vector3.one;
		this.spawnedMainElements.AddLast(window);
		window.name = "IAP Buy Window";
		window.transform.localPosition = global::StoreScreenHandler.UISpacingBuyWindowPosition;
		global::UILabel[] labels = window.GetComponentsInChildren<global::UILabel>();
		global::UILabel nameLabel = null;
		global::UILabel descLabel = null;
		global::UILabel rankDescLabel = null;
		global::UILabel costLabel = null;
		global::UILabel discountLabel = null;
		for (int i = 0; i < labels.Length; i++)
		{
			if (labels[i].name == "Item Name Label")
			{
				nameLabel = labels[i];
			}
			else if (labels[i].name == "Item General Description Label")
			{
				descLabel = labels[i];
			}
			else if (labels[i].name == "Item Rank Description Label")
			{
				rankDescLabel = labels[i];
			}
			else if (labels[i].name == "Item Cost Label")
			{
				costLabel = labels[i];
			}
			else if (labels[i].name == "Item Discount Label")
			{
				discountLabel = labels[i];
			}
		}
		nameLabel.text = itemName;
		descLabel.text = itemDesc;
		rankDescLabel.text = "Downloading purchase information...";
		costLabel.text = string.Empty;
		discountLabel.text = string.Empty;
	}

	/// <summary>
	/// Looks the window up by object name among active scene objects. If it is not found, for
	/// instance because the page was already torn down, it returns without changes; otherwise it
	/// fills in the rank text, price and discount.
	/// </summary>
	private void UpdateIAPBuyWindow(string purchaseDesc, string price)
	{
		global::UnityEngine.GameObject window = global::UnityEngine.GameObject.Find("IAP Buy Window");
		if (window == null)
		{
			return;
		}
		global::UILabel[] labels = window.GetComponentsInChildren<global::UILabel>();
		global::UILabel rankDescLabel = null;
		global::UILabel costLabel = null;
		global::UILabel discountLabel = null;
		for (int i = 0; i < labels.Length; i++)
		{
			if (labels[i].name == "Item Rank Description Label")
			{
				rankDescLabel = labels[i];
			}
			else if (labels[i].name == "Item Cost Label")
			{
				costLabel = labels[i];
			}
			else if (labels[i].name == "Item Discount Label")
			{
				discountLabel = labels[i];
			}
		}
		rankDescLabel.text = purchaseDesc;
		costLabel.text = price;
		// The discount comes from the buyPage snapshot, so the medium and large bags show 20 and
		// 50 here once the price is known.
		if (this.buyPageDiscount > 0)
		{
			discountLabel.text = string.Concat(new object[]
			{
				string.Empty,
				this.buyPageDiscount,
				global::Localization.instance.Get("ID_DISCOUNT")
			});
		}
		else
		{
			discountLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Result window named "IAP Finished Window", used for both the in-progress and final messages.
	/// purchaseResponse goes in the rank-description slot, and the cost and discount are blank.
	/// </summary>
	private void AddIAPFinishedWindow(string itemName, string itemDesc, string purchaseResponse)
	{
		global::UnityEngine.GameObject window = global::UnityEngine.Object.Instantiate(this.UIStoreBuyWindowPrefab) as global::UnityEngine.GameObject;
		window.transform.parent = this.storeScreenPanelReference.transform;
		window.transform.localRotation = global::UnityEngine.Quaternion.identity;
		window.transform.localScale = global::UnityEngine.Vector3.one;
		this.spawnedMainElements.AddLast(window);
		window.name = "IAP Finished Window";
		window.transform.localPosition = global::StoreScreenHandler.UISpacingBuyWindowPosition;
		global::UILabel[] labels = window.GetComponentsInChildren<global::UILabel>();
		global::UILabel nameLabel = null;
		global::UILabel descLabel = null;
		global::UILabel rankDescLabel = null;
		global::UILabel costLabel = null;
		global::UILabel discountLabel = null;
		for (int i = 0; i < labels.Length; i++)
		{
			if (labels[i].name == "Item Name Label")
			{
				nameLabel = labels[i];
			}
			else if (labels[i].name == "Item General Description Label")
			{
				descLabel = labels[i];
			}
			else if (labels[i].name == "Item Rank Description Label")
			{
				rankDescLabel = labels[i];
			}
			else if (labels[i].name == "Item Cost Label")
			{
				costLabel = labels[i];
			}
			else if (labels[i].name == "Item Discount Label")
			{
				discountLabel = labels[i];
			}
		}
		nameLabel.text = itemName;
		descLabel.text = itemDesc;
		rankDescLabel.text = purchaseResponse;
		costLabel.text = string.Empty;
		discountLabel.text = string.Empty;
	}

	/// <summary>
	/// True while a back button exists, including one that is still shrinking.
	/// </summary>
	private bool BackButtonExists()
	{
		return this.spawnedBackButton != null;
	}

	/// <summary>
	/// Builds the back button wired to BackButtonPressed. Returns without building while the field
	/// still refers to a button, even one that is mid-shrink.
	/// </summary>
	private void AddBackButton()
	{
		if (this.spawnedBackButton != null)
		{
			return;
		}
		this.spawnedBackButton = (global::UnityEngine.Object.Instantiate(this.UIStoreBackButtonPrefab) as global::UnityEngine.GameObject);
		this.spawnedBackButton.transform.parent = this.storeScreenPanelReference.transform;
		this.spawnedBackButton.transform.localPosition = global::StoreScreenHandler.UIBackButtonPosition;
		this.spawnedBackButton.transform.localRotation = global::UnityEngine.Quaternion.identity;
		this.spawnedBackButton.transform.localScale = global::UnityEngine.Vector3.one;
		global::UIButtonDelayedMessage component = this.spawnedBackButton.GetComponent<global::UIButtonDelayedMessage>();
		component.target = base.gameObject;
		component.functionName = "BackButtonPressed";
	}

	/// <summary>
	/// Adds a shrink tween whose finish callback, BackButtonReadyForDestruction, destroys the
	/// button. An existing TweenScale means removal is already under way, so a second call does
	/// nothing.
	/// </summary>
	private void RemoveBackButton()
	{
		if (this.spawnedBackButton == null)
		{
			return;
		}
		if (this.spawnedBackButton.GetComponent<global::TweenScale>() != null)
		{
			return;
		}
		global::TweenScale tweenScale = this.spawnedBackButton.AddComponent<global::TweenScale>();
		tweenScale.delay = 0f;
		tweenScale.duration = UIInterButtonDestructionDelay;
		tweenScale.from = new global::UnityEngine.Vector3(1f, 1f, 1f);
		tweenScale.to = new global::UnityEngine.Vector3(0f, 0f, 0f);
		tweenScale.style = global::UITweener.Style.Once;
		tweenScale.method = global::UITweener.Method.EaseInOut;
		// The callback is sent to this object by method name, so the callback method must keep
		// exactly this name.
		tweenScale.callWhenFinished = "BackButtonReadyForDestruction";
		tweenScale.eventReceiver = base.gameObject;
	}

	/// <summary>
	/// Builds the left arrow at its fixed slot. There is no existing-button check and no message
	/// target here.
	/// </summary>
	private void AddLeftButton()
	{
		this.spawnedLeftButton = (global::UnityEngine.Object.Instantiate(this.UIStoreLeftButtonPrefab) as global::UnityEngine.GameObject);
		this.spawnedLeftButton.transform.parent = this.storeScreenPanelReference.transform;
		this.spawnedLeftButton.transform.localPosition = global::StoreScreenHandler.UILeftButtonPosition;
		this.spawnedLeftButton.transform.localRotation = global::UnityEngine.Quaternion.identity;
		this.spawnedLeftButton.transform.localScale = global::UnityEngine.Vector3.one;
	}

	/// <summary>
	/// Same tween-then-callback removal as RemoveBackButton, ending in
	/// LeftButtonReadyForDestruction.
	/// </summary>
	private void RemoveLeftButton()
	{
		if (this.spawnedLeftButton == null)
		{
			return;
		}
		if (this.spawnedLeftButton.GetComponent<global::TweenScale>() != null)
		{
			return;
		}
		global::TweenScale tweenScale = this.spawnedLeftButton.AddComponent<global::TweenScale>();
		tweenScale.delay = 0f;
		tweenScale.duration = UIInterButtonDestructionDelay;
		tweenScale.from = new global::UnityEngine.Vector3(1f, 1f, 1f);
		tweenScale.to = new global::UnityEngine.Vector3(0f, 0f, 0f);
		tweenScale.style = global::UITweener.Style.Once;
		tweenScale.method = global::UITweener.Method.EaseInOut;
		tweenScale.callWhenFinished = "LeftButtonReadyForDestruction";
		tweenScale.eventReceiver = base.gameObject;
	}

	/// <summary>
	/// Builds the right arrow at its fixed slot, with no existing-button check and no message
	/// target.
	/// </summary>
	private void AddRightButton()
	{
		this.spawnedRightButton = (global::UnityEngine.Object.Instantiate(this.UIStoreRightButtonPrefab) as global::UnityEngine.GameObject);
		this.spawnedRightButton.transform.parent = this.storeScreenPanelReference.transform;
		this.spawnedRightButton.transform.localPosition = global::StoreScreenHandler.UIRightButtonPosition;
		this.spawnedRightButton.transform.localRotation = global::UnityEngine.Quaternion.identity;
		this.spawnedRightButton.transform.localScale = global::UnityEngine.Vector3.one;
	}

	/// <summary>
	/// Same tween-then-callback removal, ending in RightButtonReadyForDestruction.
	/// </summary>
	private void RemoveRightButton()
	{
		if (this.spawnedRightButton == null)
		{
			return;
		}
		if (this.spawnedRightButton.GetComponent<global::TweenScale>() != null)
		{
			return;
		}
		global::TweenScale tweenScale = this.spawnedRightButton.AddComponent<global::TweenScale>();
		tweenScale.delay = 0f;
		tweenScale.duration = UIInterButtonDestructionDelay;
		tweenScale.from = new global::UnityEngine.Vector3(1f, 1f, 1f);
		tweenScale.to = new global::UnityEngine.Vector3(0f, 0f, 0f);
		tweenScale.style = global::UITweener.Style.Once;
		tweenScale.method = global::UITweener.Method.EaseInOut;
		tweenScale.callWhenFinished = "RightButtonReadyForDestruction";
		tweenScale.eventReceiver = base.gameObject;
	}

	public void SetConsoleText(string newText)
	{
		this.storeScreenConsoleLabelReference.text = newText;
	}

	/// <summary>
	/// Ignored during teardown. From a list page it returns to the category buttons, and from the
	/// category buttons it sends GoDownstairs to the main room. From a buy page it returns to the
	/// list holding the item, chosen by buyPageCode order. From the IAP buy or finished pages it
	/// only tears down.
	/// </summary>
	public void BackButtonPressed()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowAbilitiesPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowBoostsPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowDressUpPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowMoreKittiesPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowPickupsPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowRewardsPage)
		{
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			this.showCategoryButtons = true;
		}
		else if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowCategoryButtons)
		{
			this.mainRoomRegionReference.gameObject.SendMessage("GoDownstairs");
		}
		else if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowBuyPage)
		{
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			// Example: KittyMagnetPickup is above AirChargeAbility but not above InvulnPickup, so
			// it returns to pickups. ConvertGKToK and every later code go back to the category
			// buttons.
			if (this.buyPageCode <= global::StoreScreenHandler.StoreItemCode.AirChargeAbility)
			{
				this.showAbilitiesPage = true;
			}
			else if (this.buyPageCode <= global::StoreScreenHandler.StoreItemCode.InvulnPickup)
			{
				this.showPickupsPage = true;
			}
			else if (this.buyPageCode <= global::StoreScreenHandler.StoreItemCode.HazardLevelBoost)
			{
				this.showBoostsPage = true;
			}
			else
			{
				this.showCategoryButtons = true;
			}
		}
		else if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPFinishedPage)
		{
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		}
	}

	/// <summary>
	/// Shrink-tween finish callback. Destroys the button and clears the field so AddBackButton can
	/// build a new one; a repeat call finds null and does nothing.
	/// </summary>
	public void BackButtonReadyForDestruction()
	{
		if (this.spawnedBackButton != null)
		{
			global::UnityEngine.Object.Destroy(this.spawnedBackButton);
			this.spawnedBackButton = null;
		}
	}

	/// <summary>
	/// Left-arrow counterpart of BackButtonReadyForDestruction.
	/// </summary>
	public void LeftButtonReadyForDestruction()
	{
		if (this.spawnedLeftButton != null)
		{
			global::UnityEngine.Object.Destroy(this.spawnedLeftButton);
			this.spawnedLeftButton = null;
		}
	}

	/// <summary>
	/// Right-arrow counterpart of BackButtonReadyForDestruction.
	/// </summary>
	public void RightButtonReadyForDestruction()
	{
		if (this.spawnedRightButton != null)
		{
			global::UnityEngine.Object.Destroy(this.spawnedRightButton);
			this.spawnedRightButton = null;
		}
	}

	/// <summary>
	/// The Owned button only plays the sad reaction on the store kitty. DontRequireReceiver keeps
	/// Unity from logging an error when no child handles the message.
	/// </summary>
	public void OwnedButtonPressed()
	{
		this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Charges the buy page's cost in its currency, or plays the sad reaction and stops when the
	/// balance is short. RealMoney skips this check. It then applies the item by buyPageCode,
	/// refreshes balances and reports metrics. Upgrades then celebrate and go back, IAP items move
	/// to the in-progress page, and boosts also count toward the BuyBoost mission.
	/// </summary>
	public void BuyButtonPressed()
	{
		if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.KittyCredits)
		{
			// A balance equal to the cost is enough: 75 GK buys a 75 GK rank and leaves 0.
			if (global::ScoreManager.Singleton.CurKittyCredit >= this.buyPageCost)
			{
				global::ScoreManager.Singleton.RemoveSpentKittyCredits(this.buyPageCost);
			}
			else
			{
				this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		else if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits)
		{
			if (global::ScoreManager.Singleton.CurGoldenKittyCredit >= this.buyPageCost)
			{
				global::ScoreManager.Singleton.RemoveSpentGoldenKittyCredits(this.buyPageCost);
			}
			else
			{
				this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		// These flags decide the follow-up after the switch: upgradePurchased goes back to the
		// list, iapStarted waits for the store, and boostPurchased adds mission progress.
		bool upgradePurchased = false;
		bool iapStarted = false;
		bool boostPurchased = false;
		switch (this.buyPageCode)
		{
		case global::StoreScreenHandler.StoreItemCode.TakeMoreDamageAbility:
			// The level rises only while it is below the cap, which matches the top rank the page
			// handler can offer for that item.
			if (global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel < 3)
			{
				global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.ChargeJumpAbility:
			if (global::GameStateManager.Singleton.ChargeJumpAbilityLevel < 2)
			{
				global::GameStateManager.Singleton.ChargeJumpAbilityLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.RegenerationAbility:
			if (global::GameStateManager.Singleton.RegenerationAbilityLevel < 3)
			{
				global::GameStateManager.Singleton.RegenerationAbilityLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.AirChargeAbility:
			if (global::GameStateManager.Singleton.AirChargeAbilityLevel < 2)
			{
				global::GameStateManager.Singleton.AirChargeAbilityLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.KittyMagnetPickup:
			if (global::GameStateManager.Singleton.KittyMagnetPickupLevel < 3)
			{
				global::GameStateManager.Singleton.KittyMagnetPickupLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.HealthPickup:
			if (global::GameStateManager.Singleton.HealthPickupLevel < 3)
			{
				global::GameStateManager.Singleton.HealthPickupLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.InvulnPickup:
			if (global::GameStateManager.Singleton.InvulnPickupLevel < 3)
			{
				global::GameStateManager.Singleton.InvulnPickupLevel++;
				upgradePurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.ExtraHealthBoost:
			if (global::GameStateManager.Singleton.ExtraHealthBoostLevel < 3)
			{
				global::GameStateManager.Singleton.ExtraHealthBoostLevel++;
				upgradePurchased = true;
				boostPurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.KittyMagnetBoost:
			if (global::GameStateManager.Singleton.KittyMagnetBoostLevel < 3)
			{
				global::GameStateManager.Singleton.KittyMagnetBoostLevel++;
				upgradePurchased = true;
				boostPurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.InvulnBoost:
			if (global::GameStateManager.Singleton.InvulnBoostLevel < 3)
			{
				global::GameStateManager.Singleton.InvulnBoostLevel++;
				upgradePurchased = true;
				boostPurchased = true;
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.HazardLevelBoost:
			// If the hazard level cannot be raised, the cost already taken is returned in the same
			// currency and the sad reaction plays. Neither flag is set, so the buy page stays
			// open.
			if (global::HazardManager.Singleton.IncreaseHazardLevel())
			{
				boostPurchased = true;
			}
			else if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.KittyCredits)
			{
				global::ScoreManager.Singleton.AddEarnedKittyCredits(this.buyPageCost);
				this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			else if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits)
			{
				global::ScoreManager.Singleton.AddEarnedGoldenKittyCredits(this.buyPageCost);
				this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			break;
		case global::StoreScreenHandler.StoreItemCode.ConvertGKToK:
			// The currency check already took 1 GK, and 100 k are added here. No flag is set, so
			// the screen stays on the buy page and the balances refresh below.
			global::ScoreManager.Singleton.AddPurchasedKittyCredits(this.storeGKToKValue);
			break;
		case global::StoreScreenHandler.StoreItemCode.SmallGKBag:
			// The result comes back later through PurchaseSucceeded, PurchaseFailed or
			// PurchaseCancelled on this object.
			global::IAPManager.Singleton.Purchase(global::IAPManager.IAPTypes.SmallGKBag, base.gameObject);
			iapStarted = true;
			break;
		case global::StoreScreenHandler.StoreItemCode.MediumGKBag:
			global::IAPManager.Singleton.Purchase(global::IAPManager.IAPTypes.MediumGKBag, base.gameObject);
			iapStarted = true;
			break;
		case global::StoreScreenHandler.StoreItemCode.LargeGKBag:
			global::IAPManager.Singleton.Purchase(global::IAPManager.IAPTypes.LargeGKBag, base.gameObject);
			iapStarted = true;
			break;
		case global::StoreScreenHandler.StoreItemCode.KittyDoubler:
			global::IAPManager.Singleton.Purchase(global::IAPManager.IAPTypes.KittyDoubler, base.gameObject);
			iapStarted = true;
			break;
		case global::StoreScreenHandler.StoreItemCode.NineLives:
			global::IAPManager.Singleton.Purchase(global::IAPManager.IAPTypes.NineLives, base.gameObject);
			iapStarted = true;
			break;
		case global::StoreScreenHandler.StoreItemCode.PremiumVersion:
			// Opens IAPManager's store URL and counts as an upgrade, so the kitty celebrates and
			// Back runs.
			global::UnityEngine.Application.OpenURL(global::IAPManager.GetStoreURL());
			upgradePurchased = true;
			break;
		}
		this.UpdateCurrencyDisplay();
		// Reported for every code that reaches this point. The currency type then picks the
		// fake-money or real-money report, and the bool marks GK.
		global::MetricsManager.Singleton.StoreBoughtAnything(this.buyPageCode);
		if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.KittyCredits)
		{
			global::MetricsManager.Singleton.StoreBoughtSomethingFakeMoney(this.buyPageCode, false);
		}
		else if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.GoldenKittyCredits)
		{
			global::MetricsManager.Singleton.StoreBoughtSomethingFakeMoney(this.buyPageCode, true);
		}
		else if (this.buyPageCostType == global::StoreScreenHandler.StoreItemCurrencyType.RealMoney)
		{
			global::MetricsManager.Singleton.StoreBoughtSomethingRealMoney(this.buyPageCode);
		}
		if (upgradePurchased)
		{
			this.storeKittyReference.BroadcastMessage("KittyCelebration", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			this.mainRoomRegionReference.UpdateHazardDisplays();
			// curSequence is still ShowBuyPage here, so this tears the page down and returns to
			// the list the item came from, where the new rank is shown.
			this.BackButtonPressed();
		}
		else if (iapStarted)
		{
			// Starts teardown toward the in-progress page, which waits for IAPManager's reply.
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			this.showIAPInProgressPage = true;
		}
		if (boostPurchased)
		{
			// Boosts with ranks set both flags, so their celebration already ran above. Only the
			// hazard boost gets it from this branch.
			if (!upgradePurchased)
			{
				this.storeKittyReference.BroadcastMessage("KittyCelebration", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
				this.mainRoomRegionReference.UpdateHazardDisplays();
			}
			// One unit of BuyBoost progress per boost bought, saved at once.
			global::MissionManager.Singleton.AddProgressTowardGoal(global::MissionManager.GoalType.BuyBoost, 1);
			global::MissionManager.Singleton.SaveMissionData();
		}
	}

	/// <summary>
	/// Called by name from the category buttons. Presses during teardown are ignored; otherwise it
	/// starts teardown and raises the flag that Update applies at Idle. The same guard in every
	/// Show handler keeps a second press from overwriting the buyPage snapshot mid-transition.
	/// </summary>
	public void ShowAbilitiesPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showAbilitiesPage = true;
	}

	public void ShowPickupsPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showPickupsPage = true;
	}

	public void ShowBoostsPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBoostsPage = true;
	}

	public void ShowDressUpPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showDressUpPage = true;
	}

	public void ShowRewardsPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showRewardsPage = true;
	}

	public void ShowMoreKittiesPage()
	{
	}

	/// <summary>
	/// Fills the buy-page snapshot for the damage ability from its owned level. Level 0 offers rank
	/// 1 for 20 GK, level 1 rank 2 for 75 GK, and level 2 rank 3 for 500 GK. Any higher level shows
	/// the rank 3 text with cost -1, which the window shows as max rank with an Owned button.
	/// </summary>
	public void ShowTakeMoreDamageAbilityPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.TakeMoreDamageAbility;
		this.buyPageName = global::Localization.instance.Get("ID_ABILITIES_FIREPROOFING");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_FIREPROOFING");
		if (global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_FIREPROOFING");
			this.buyPageCost = this.storeTakeMoreDamageAbilityRank1Cost;
			this.buyPageCostType = this.storeTakeMoreDamageAbilityRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_FIREPROOFING");
			this.buyPageCost = this.storeTakeMoreDamageAbilityRank2Cost;
			this.buyPageCostType = this.storeTakeMoreDamageAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_FIREPROOFING");
			this.buyPageCost = this.storeTakeMoreDamageAbilityRank3Cost;
			this.buyPageCostType = this.storeTakeMoreDamageAbilityRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_FIREPROOFING");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeTakeMoreDamageAbilityRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Two-rank item. Level 0 offers rank 1 for 1000 k, level 1 rank 2 for 50 GK, and higher levels
	/// show rank 2 at cost -1.
	/// </summary>
	public void ShowChargeJumpAbilityPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.ChargeJumpAbility;
		this.buyPageName = global::Localization.instance.Get("ID_ABILITIES_JUMP");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_JUMP");
		if (global::GameStateManager.Singleton.ChargeJumpAbilityLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_JUMP");
			this.buyPageCost = this.storeChargeJumpAbilityRank1Cost;
			this.buyPageCostType = this.storeChargeJumpAbilityRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.ChargeJumpAbilityLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_JUMP");
			this.buyPageCost = this.storeChargeJumpAbilityRank2Cost;
			this.buyPageCostType = this.storeChargeJumpAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_JUMP");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeChargeJumpAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Level 0 offers rank 1 for 150 k, level 1 rank 2 for 75 GK, and level 2 rank 3 for 750 GK.
	/// Higher levels cost -1.
	/// </summary>
	public void ShowRegenerationAbilityPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.RegenerationAbility;
		this.buyPageName = global::Localization.instance.Get("ID_ABILITIES_OUTRUNTHEFIRE");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_OUTRUNTHEFIRE");
		if (global::GameStateManager.Singleton.RegenerationAbilityLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_OUTRUNTHEFIRE");
			this.buyPageCost = this.storeRegenerationAbilityRank1Cost;
			this.buyPageCostType = this.storeRegenerationAbilityRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.RegenerationAbilityLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_OUTRUNTHEFIRE");
			this.buyPageCost = this.storeRegenerationAbilityRank2Cost;
			this.buyPageCostType = this.storeRegenerationAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.RegenerationAbilityLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_OUTRUNTHEFIRE");
			this.buyPageCost = this.storeRegenerationAbilityRank3Cost;
			this.buyPageCostType = this.storeRegenerationAbilityRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_OUTRUNTHEFIRE");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeRegenerationAbilityRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Two-rank item. Level 0 offers rank 1 for 1000 k, level 1 rank 2 for 50 GK, and higher levels
	/// cost -1.
	/// </summary>
	public void ShowAirChargeAbilityPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.AirChargeAbility;
		this.buyPageName = global::Localization.instance.Get("ID_ABILITIES_MIDAIRCHARGE");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_MIDAIRCHARGE");
		if (global::GameStateManager.Singleton.AirChargeAbilityLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_MIDAIRCHARGE");
			this.buyPageCost = this.storeAirChargeAbilityRank1Cost;
			this.buyPageCostType = this.storeAirChargeAbilityRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.AirChargeAbilityLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_MIDAIRCHARGE");
			this.buyPageCost = this.storeAirChargeAbilityRank2Cost;
			this.buyPageCostType = this.storeAirChargeAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_MIDAIRCHARGE");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeAirChargeAbilityRank2CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Ranks 1 to 3 cost 20, 55 and 500 GK for levels 0 to 2; a higher level shows rank 3 at cost
	/// -1.
	/// </summary>
	public void ShowKittyMagnetPickupPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.KittyMagnetPickup;
		this.buyPageName = global::Localization.instance.Get("ID_PICKUP_CATNIP");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_CATNIP");
		if (global::GameStateManager.Singleton.KittyMagnetPickupLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_CATNIP");
			this.buyPageCost = this.storeKittyMagnetPickupRank1Cost;
			this.buyPageCostType = this.storeKittyMagnetPickupRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.KittyMagnetPickupLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_CATNIP");
			this.buyPageCost = this.storeKittyMagnetPickupRank2Cost;
			this.buyPageCostType = this.storeKittyMagnetPickupRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.KittyMagnetPickupLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_CATNIP");
			this.buyPageCost = this.storeKittyMagnetPickupRank3Cost;
			this.buyPageCostType = this.storeKittyMagnetPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_CATNIP");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeKittyMagnetPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Ranks 1 to 3 cost 20, 75 and 500 GK for levels 0 to 2; a higher level shows rank 3 at cost
	/// -1.
	/// </summary>
	public void ShowHealthPickupPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.HealthPickup;
		this.buyPageName = global::Localization.instance.Get("ID_PICKUP_FIRSTAIDKIT");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_FIRSTAIDKIT");
		if (global::GameStateManager.Singleton.HealthPickupLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_FIRSTAIDKIT");
			this.buyPageCost = this.storeHealthPickupRank1Cost;
			this.buyPageCostType = this.storeHealthPickupRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.HealthPickupLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_FIRSTAIDKIT");
			this.buyPageCost = this.storeHealthPickupRank2Cost;
			this.buyPageCostType = this.storeHealthPickupRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.HealthPickupLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_FIRSTAIDKIT");
			this.buyPageCost = this.storeHealthPickupRank3Cost;
			this.buyPageCostType = this.storeHealthPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_FIRSTAIDKIT");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeHealthPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Ranks 1 to 3 cost 30, 100 and 750 GK for levels 0 to 2; a higher level shows rank 3 at cost
	/// -1.
	/// </summary>
	public void ShowInvulnPickupPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.InvulnPickup;
		this.buyPageName = global::Localization.instance.Get("ID_PICKUP_KITTYBLESSING");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_KITTYBLESSING");
		if (global::GameStateManager.Singleton.InvulnPickupLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_KITTYBLESSING");
			this.buyPageCost = this.storeInvulnPickupRank1Cost;
			this.buyPageCostType = this.storeInvulnPickupRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.InvulnPickupLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_KITTYBLESSING");
			this.buyPageCost = this.storeInvulnPickupRank2Cost;
			this.buyPageCostType = this.storeInvulnPickupRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.InvulnPickupLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_KITTYBLESSING");
			this.buyPageCost = this.storeInvulnPickupRank3Cost;
			this.buyPageCostType = this.storeInvulnPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_KITTYBLESSING");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeInvulnPickupRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Rank 1 costs 200 k, and ranks 2 and 3 cost 5 and 20 GK. Level 3 or more shows rank 3 at cost
	/// -1.
	/// </summary>
	public void ShowExtraHealthBoostPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.ExtraHealthBoost;
		this.buyPageName = global::Localization.instance.Get("ID_BOOST_HEALTHBOOST");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_HEALTHBOOST");
		if (global::GameStateManager.Singleton.ExtraHealthBoostLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_HEALTHBOOST");
			this.buyPageCost = this.storeExtraHealthBoostRank1Cost;
			this.buyPageCostType = this.storeExtraHealthBoostRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.ExtraHealthBoostLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_HEALTHBOOST");
			this.buyPageCost = this.storeExtraHealthBoostRank2Cost;
			this.buyPageCostType = this.storeExtraHealthBoostRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.ExtraHealthBoostLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_HEALTHBOOST");
			this.buyPageCost = this.storeExtraHealthBoostRank3Cost;
			this.buyPageCostType = this.storeExtraHealthBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_HEALTHBOOST");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeExtraHealthBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Rank 1 costs 200 k, and ranks 2 and 3 cost 5 and 20 GK. Level 3 or more shows rank 3 at cost
	/// -1.
	/// </summary>
	public void ShowKittyMagnetBoostPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.KittyMagnetBoost;
		this.buyPageName = global::Localization.instance.Get("ID_BOOST_CATNIPBOOST");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_CATNIPBOOST");
		if (global::GameStateManager.Singleton.KittyMagnetBoostLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_CATNIPBOOST");
			this.buyPageCost = this.storeKittyMagnetBoostRank1Cost;
			this.buyPageCostType = this.storeKittyMagnetBoostRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.KittyMagnetBoostLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_CATNIPBOOST");
			this.buyPageCost = this.storeKittyMagnetBoostRank2Cost;
			this.buyPageCostType = this.storeKittyMagnetBoostRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.KittyMagnetBoostLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_CATNIPBOOST");
			this.buyPageCost = this.storeKittyMagnetBoostRank3Cost;
			this.buyPageCostType = this.storeKittyMagnetBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_CATNIPBOOST");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeKittyMagnetBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Rank 1 costs 300 k, and ranks 2 and 3 cost 25 and 50 GK. Level 3 or more shows rank 3 at
	/// cost -1.
	/// </summary>
	public void ShowInvulnBoostPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.InvulnBoost;
		this.buyPageName = global::Localization.instance.Get("ID_BOOST_BLESSINGBOOST");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_BLESSINGBOOST");
		if (global::GameStateManager.Singleton.InvulnBoostLevel == 0)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_BLESSINGBOOST");
			this.buyPageCost = this.storeInvulnBoostRank1Cost;
			this.buyPageCostType = this.storeInvulnBoostRank1CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.InvulnBoostLevel == 1)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK2DESC_BLESSINGBOOST");
			this.buyPageCost = this.storeInvulnBoostRank2Cost;
			this.buyPageCostType = this.storeInvulnBoostRank2CostType;
			this.buyPageDiscount = 0;
		}
		else if (global::GameStateManager.Singleton.InvulnBoostLevel == 2)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_BLESSINGBOOST");
			this.buyPageCost = this.storeInvulnBoostRank3Cost;
			this.buyPageCostType = this.storeInvulnBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK3DESC_BLESSINGBOOST");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeInvulnBoostRank3CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Has no ranks. It is offered for 500 k while HazardManager's level is below 10; otherwise
	/// cost -1 makes the window read already at maximum. BuyButtonPressed still relies on
	/// IncreaseHazardLevel's result and refunds on false.
	/// </summary>
	public void ShowHazardLevelBoostPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.HazardLevelBoost;
		this.buyPageName = global::Localization.instance.Get("ID_BOOST_HAZARDBOOST");
		this.buyPageDesc = global::Localization.instance.Get("ID_DESC_HAZARDBOOST");
		if (global::HazardManager.Singleton.CurHazardLevel < 10)
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_HAZARDBOOST");
			this.buyPageCost = this.storeHazardLevelBoostRank1Cost;
			this.buyPageCostType = this.storeHazardLevelBoostRank1CostType;
			this.buyPageDiscount = 0;
		}
		else
		{
			this.buyPageRankDesc = global::Localization.instance.Get("ID_RANK1DESC_HAZARDBOOST");
			this.buyPageCost = -1;
			this.buyPageCostType = this.storeHazardLevelBoostRank1CostType;
			this.buyPageDiscount = 0;
		}
	}

	/// <summary>
	/// Fixed offer of 1 GK for storeGKToKValue k, using the pre-built colored texts; no owned level
	/// is involved.
	/// </summary>
	public void ShowConvertGKToKPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.ConvertGKToK;
		this.buyPageName = this.storeConvertGKToKName;
		this.buyPageDesc = this.storeConvertGKToKDesc;
		this.buyPageRankDesc = this.storeConvertGKToKRank1Desc;
		this.buyPageCost = this.storeConvertGKToKRank1Cost;
		this.buyPageCostType = this.storeConvertGKToKRank1CostType;
		this.buyPageDiscount = 0;
	}

	/// <summary>
	/// Passes the restore request straight to IAPManager; the screen state does not change here.
	/// </summary>
	public void DoRestorePurchases()
	{
		global::IAPManager.Singleton.RestorePurchases();
	}

	/// <summary>
	/// Raises the IAP buy flag rather than the buy flag, so the IAP window and the store price
	/// lookup are used. The name repeats the grid button's label.
	/// </summary>
	public void ShowSmallGKBagPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showIAPBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.SmallGKBag;
		this.buyPageName = global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreSmallGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		this.buyPageDesc = this.storeSmallGKBagDesc;
		this.buyPageRankDesc = this.storeSmallGKBagRank1Desc;
		this.buyPageCost = this.storeSmallGKBagRank1Cost;
		this.buyPageCostType = this.storeSmallGKBagRank1CostType;
		this.buyPageDiscount = 0;
	}

	public void ShowMediumGKBagPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showIAPBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.MediumGKBag;
		this.buyPageName = global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreMediumGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		this.buyPageDesc = this.storeMediumGKBagDesc;
		this.buyPageRankDesc = this.storeMediumGKBagRank1Desc;
		this.buyPageCost = this.storeMediumGKBagRank1Cost;
		this.buyPageCostType = this.storeMediumGKBagRank1CostType;
		// Shown as a 20 percent discount label once the store price arrives.
		this.buyPageDiscount = 20;
	}

	public void ShowLargeGKBagPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showIAPBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.LargeGKBag;
		this.buyPageName = global::Localization.instance.Get("ID_GET") + "\n" + global::StoreScreenHandler.GKFontHeader + global::IAPManager.StoreLargeGKBagSize + "[-]" + global::StoreScreenHandler.GKSymbol;
		this.buyPageDesc = this.storeLargeGKBagDesc;
		this.buyPageRankDesc = this.storeLargeGKBagRank1Desc;
		this.buyPageCost = this.storeLargeGKBagRank1Cost;
		this.buyPageCostType = this.storeLargeGKBagRank1CostType;
		// Shown as a 50 percent discount label once the store price arrives.
		this.buyPageDiscount = 50;
	}

	/// <summary>
	/// Real-money item. The IAP buy page shows Owned instead of Buy once GameStateManager reports
	/// it held.
	/// </summary>
	public void ShowKittyDoublerPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showIAPBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.KittyDoubler;
		this.buyPageName = this.storeKittyDoublerName;
		this.buyPageDesc = this.storeKittyDoublerDesc;
		this.buyPageRankDesc = this.storeKittyDoublerRank1Desc;
		this.buyPageCost = this.storeKittyDoublerRank1Cost;
		this.buyPageCostType = this.storeKittyDoublerRank1CostType;
		this.buyPageDiscount = 0;
	}

	/// <summary>
	/// Real-money item with the same Owned check as the doubler.
	/// </summary>
	public void ShowNineLivesPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showIAPBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.NineLives;
		this.buyPageName = this.storeNineLivesName;
		this.buyPageDesc = this.storeNineLivesDesc;
		this.buyPageRankDesc = this.storeNineLivesRank1Desc;
		this.buyPageCost = this.storeNineLivesRank1Cost;
		this.buyPageCostType = this.storeNineLivesRank1CostType;
		this.buyPageDiscount = 0;
	}

	/// <summary>
	/// Uses the ordinary buy page rather than the IAP one. With cost 0 and RealMoney, the window
	/// reads free and BuyButtonPressed opens the store URL without a balance check.
	/// </summary>
	public void ShowPremiumVersionPage()
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainElements || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements)
		{
			return;
		}
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
		this.showBuyPage = true;
		this.buyPageCode = global::StoreScreenHandler.StoreItemCode.PremiumVersion;
		this.buyPageName = this.storePremiumVersionName;
		this.buyPageDesc = this.storePremiumVersionDesc;
		this.buyPageRankDesc = this.storePremiumVersionRank1Desc;
		this.buyPageCost = this.storePremiumVersionRank1Cost;
		this.buyPageCostType = this.storePremiumVersionRank1CostType;
		this.buyPageDiscount = 0;
	}

	/// <summary>
	/// Accepted only on the IAP buy or in-progress page, so a reply arriving after the player has
	/// left changes nothing. Each " GK" in the store description becomes the colored GK token. The
	/// price is wrapped in the GK color, and the step is bumped.
	/// </summary>
	public void PurchaseInfoRetrieved(global::IAPManager.IAPInfo purchaseInfo)
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage)
		{
			string desc = purchaseInfo.desc;
			// Example: "Get 500 GK now" splits into "Get 500" and " now" and is rejoined as "Get
			// 500 " + GKSymbol + " now".
			string[] parts = desc.Split(new string[]
			{
				" GK"
			}, global::System.StringSplitOptions.RemoveEmptyEntries);
			string formattedDesc = string.Empty;
			if (parts.Length > 0)
			{
				formattedDesc = parts[0];
			}
			for (int i = 1; i < parts.Length; i++)
			{
				formattedDesc = formattedDesc + " " + global::StoreScreenHandler.GKSymbol + parts[i];
			}
			string price = global::StoreScreenHandler.GKFontHeader + purchaseInfo.price + "[-]";
			this.UpdateIAPBuyWindow(formattedDesc, price);
			// On the IAP buy page this moves step 1 to 2, which adds the Buy or Owned button.
			this.curSequenceState++;
		}
	}

	/// <summary>
	/// Ignored outside the IAP pages. Otherwise the kitty celebrates, the completion text is stored
	/// in buyPageRankDesc for the finished window, and teardown heads to that window.
	/// </summary>
	public void PurchaseSucceeded(global::IAPManager.IAPTypes purchaseType)
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage)
		{
			this.storeKittyReference.BroadcastMessage("KittyCelebration", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			this.buyPageRankDesc = "Purchase completed.";
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			this.showIAPFinishedPage = true;
		}
	}

	/// <summary>
	/// Like PurchaseSucceeded, but plays the sad reaction and shows the given reason as the result
	/// text.
	/// </summary>
	public void PurchaseFailed(string reason)
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage)
		{
			this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			string text = string.Empty + reason;
			this.buyPageRankDesc = text;
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			this.showIAPFinishedPage = true;
		}
	}

	/// <summary>
	/// Like PurchaseFailed, but the reason is prefixed with a fixed cancellation message.
	/// </summary>
	public void PurchaseCancelled(string reason)
	{
		if (this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPBuyPage || this.curSequence == global::StoreScreenHandler.StoreScreenSequence.ShowIAPInProgressPage)
		{
			this.storeKittyReference.BroadcastMessage("KittySad", global::UnityEngine.SendMessageOptions.DontRequireReceiver);
			string text = "Purchase cancelled. " + reason;
			this.buyPageRankDesc = text;
			this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
			this.showIAPFinishedPage = true;
		}
	}

	/// <summary>
	/// Entry point: refreshes the balances and builds the category page after a 0.5 s delay.
	/// </summary>
	public void OpenDoor()
	{
		this.UpdateCurrencyDisplay();
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.ShowCategoryButtons, 0.5f);
	}

	/// <summary>
	/// Exit: tears everything down without raising a show flag, so the machine ends Idle with
	/// nothing shown.
	/// </summary>
	public void CloseDoor()
	{
		this.SetStoreScreenSequence(global::StoreScreenHandler.StoreScreenSequence.DestroyMainAndNavigationElements, 0f);
	}
}
