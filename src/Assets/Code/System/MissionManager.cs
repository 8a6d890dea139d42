/*
 * Tracks three missions that are active at the same time, taken in table order from a fixed list.
 * It turns per-goal event counters into mission progress, pays rewards on completion and stores
 * everything in PlayerPrefs. Other code adds to a counter for each GoalType. Calling the update
 * methods for the first, second and third slot, in that order, moves each counter into the slots
 * whose mission uses that goal, and the last matching slot clears it. A finished slot is marked
 * complete, rewarded, and refilled with the lowest-indexed incomplete mission not held by another
 * slot. Awake restores slots, flags and counters from saved keys and writes them straight back.
 */
using UnityEngine;
using System;

public class MissionManager: MonoBehaviour {

	/// <summary>
	/// Goal kinds. Each value's integer is its index into goalProgress, and that integer plus one
	/// is the number in its localized description key. GoalTotal is not a goal but the count that
	/// sizes goalProgress, so new kinds must go before it.
	/// </summary>
	public enum GoalType {
		BeatLevel,
		SmashFire,
		JumpLog,
		BreakBushes,
		TouchLog,
		CollectKitties,
		CollectGoldenKitties,
		CollectKittiesViaMagnet,
		TakeDamageWhileInvuln,
		HealDamage,
		EscapeFire,
		SlideUnderLog,
		Stumble,
		GetBurned,
		HitWall,
		SuperJump,
		AirCharge,
		BuyBoost,
		GoalTotal
	};
	/// <summary>
	/// None is what the Get methods report when no mission is left. K_Gift pays kitty credits and
	/// GK_Gift pays golden kitty credits, both scaled in GiveRewardForMission.
	/// </summary>
	public enum RewardType {
		None,
		K_Gift,
		GK_Gift
	};

	/// <summary>
	/// One entry of the mission table: the goal kind, the count to reach and the reward paid on
	/// completion. The id should equal the entry's position in missionDefinitions, because the name
	/// key is built from id while completion flags are indexed by position.
	/// </summary>
	public class MissionDef {
		private static int missionDefID = 0;

		public MissionDef(MissionManager.GoalType newType, int newTarget, string newName,
		                  RewardType newRewardType, int newRewardAmount, int newId)
		{
			type = newType;
			target = newTarget;
			rewardType = newRewardType;
			rewardAmount = newRewardAmount;
			id = newId;
		}

		public GoalType type;
		/// <summary>
		/// Count the slot's progress must reach or pass to complete. For BeatLevel it is compared
		/// with the counter's value at update time rather than with a running sum.
		/// </summary>
		public int target;
		/// <summary>
		/// Looked up from localization rather than stored: id + 1 is zero-padded to two digits, so
		/// id 0 reads ID_MISSION_DEF_01, id 9 reads ID_MISSION_DEF_10 and id 103 reads
		/// ID_MISSION_DEF_104.
		/// </summary>
		public string name { get {
			if(id + 1 <= 9)
				return Localization.instance.Get("ID_MISSION_DEF_0"+(id + 1));
			else
				return Localization.instance.Get("ID_MISSION_DEF_"+(id + 1));
		} }
		public RewardType rewardType;
		/// <summary>
		/// Base amount before the x2 or x3 multiplier that is applied both when shown and when
		/// paid.
		/// </summary>
		public int rewardAmount;
		public int id;
	}

	/// <summary>
	/// Completion flag per mission, indexed by position in missionDefinitions, sized in Awake from
	/// the table length and saved as a string of '0' and '1'.
	/// </summary>
	private bool[] missionCompletes;

	/// <summary>
	/// Progress of the mission in each slot, kept apart from the shared goal counters and reset to
	/// 0 whenever a slot takes a new mission.
	/// </summary>
	private int curFirstMissionProgress;
	private int curSecondMissionProgress;
	private int curThirdMissionProgress;

	/// <summary>
	/// Per-goal counters indexed by (int)GoalType, filled by AddProgressTowardGoal and drained into
	/// slot progress by the update methods; saved as comma-separated integers.
	/// </summary>
	private int[] goalProgress = new int[(int)GoalType.GoalTotal];

	private string[] GoalDescriptions = new string[] {
		"*Get all the way to the firehouse on level @. Jones once did it in her sleep.",
		"*Charge through @ walls of fire. Kitties hate fire, and so does Jones.",
		"*Jump over @ burning logs. This is better than stumbling over them.",
		"*Charge @ bushes into bits. Kitties have an unnatural hatred of bushes.",
		"*Touch the tops of @ burning logs. Jones digs scars, even on the feet.",
		"*Rescue @ kitties. Unrescued kitties shall be consumed by the eternal void.",
		"*Rescue @ golden kitties. Golden kitties are a girl's best friend.",
		"*Attract @ kitties with catnip. Don't eat it yourself, it's for kitties only.",
		"*Get hit @ times while under a kitty's blessing. It hurts so good.",
		"*Heal @ points of damage. Maybe it doesn't hurt so good.",
		"*Outrun the fire @ times. If you don't, the kitties will cry.",
		"*Charge under @ logs. Jones gets down and dirty for kitties.",
		"*Stumble over @ logs. What's a few stubbed toes for a happy meow?",
		"*Get burned @ times. It'll toughen Jones up, put some hair on her lungs.",
		"*Hit a wall @ times. Jones likes to listen to Floyd while she does it.",
		"*Super jump @ times. Buy the upgrade, start a charge, then jump out of it.",
		"*Air charge @ times. Buy the upgrade, then just charge in mid-air. Whee.",
		"*Buy @ boost. Go to the shop, select [00FF00]SUPER BOOSTERS[-], and go hog wild."
	};


	/// <summary>
	/// Mission table in the order slots are filled: a freed slot takes the first incomplete entry
	/// not held by another slot, so earlier entries are offered first.
	/// </summary>
	private MissionDef[] missionDefinitions = new MissionDef[] {
		new MissionDef(GoalType.BeatLevel, 1, "*It Begins", RewardType.GK_Gift, 1, 0),
		new MissionDef(GoalType.JumpLog, 20, "*Hop To It", RewardType.GK_Gift, 1, 1),
		new MissionDef(GoalType.CollectKitties, 200, "*Mini Meow", RewardType.GK_Gift, 1, 2),
		new MissionDef(GoalType.EscapeFire, 10, "*Must Go Faster", RewardType.GK_Gift, 1, 3),
		new MissionDef(GoalType.Stumble, 10, "*Woops", RewardType.GK_Gift, 1, 4),
		new MissionDef(GoalType.CollectGoldenKitties, 5, "*Golden Girl", RewardType.GK_Gift, 1, 5),
		
		new MissionDef(GoalType.BeatLevel, 2, "*The New Hope", RewardType.GK_Gift, 1, 6),
		new MissionDef(GoalType.TouchLog, 5, "*Tippy Toe", RewardType.GK_Gift, 1, 7),
		new MissionDef(GoalType.SmashFire, 20, "*Fire Fighting", RewardType.GK_Gift, 1, 8),
		new MissionDef(GoalType.SlideUnderLog, 15, "*Wheee", RewardType.GK_Gift, 1, 9),
		new MissionDef(GoalType.CollectKitties, 400, "*More Meow", RewardType.GK_Gift, 1, 10),
		new MissionDef(GoalType.BuyBoost, 1, "*Helping Hand", RewardType.GK_Gift, 1, 11),
		
		new MissionDef(GoalType.GetBurned, 10, "*Golden Brown", RewardType.GK_Gift, 2, 12),
		new MissionDef(GoalType.JumpLog, 30, "*Hopped Up", RewardType.GK_Gift, 2, 13),
		new MissionDef(GoalType.BeatLevel, 3, "*Kitty Hero", RewardType.GK_Gift, 2, 14),
		new MissionDef(GoalType.BreakBushes, 10, "*Into The Bush", RewardType.GK_Gift, 1, 15),
		new MissionDef(GoalType.CollectGoldenKitties, 15, "*Golden Retriever", RewardType.GK_Gift, 2, 16),
		new MissionDef(GoalType.Stumble, 30, "*Twinkle Toes", RewardType.GK_Gift, 2, 17),
		
		new MissionDef(GoalType.TouchLog, 10, "*Ballerina", RewardType.GK_Gift, 2, 18),
		new MissionDef(GoalType.EscapeFire, 20, "*Toasted Buns", RewardType.GK_Gift, 2, 19),
		new MissionDef(GoalType.SmashFire, 30, "*You're Fired", RewardType.GK_Gift, 2, 20),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 60, "*Magnetic Personality", RewardType.GK_Gift, 2, 21),
		new MissionDef(GoalType.BeatLevel, 4, "*Rising Star", RewardType.GK_Gift, 2, 22),
		new MissionDef(GoalType.SlideUnderLog, 30, "*Woo hoo", RewardType.GK_Gift, 2, 23),
		
		new MissionDef(GoalType.BreakBushes, 20, "*Bushman", RewardType.GK_Gift, 1, 24),
		new MissionDef(GoalType.CollectGoldenKitties, 30, "*Goldie Fawn", RewardType.GK_Gift, 1, 25),
		new MissionDef(GoalType.Stumble, 50, "*Clutz", RewardType.GK_Gift, 1, 26),
		new MissionDef(GoalType.HitWall, 5, "*Pink", RewardType.GK_Gift, 2, 27),
		new MissionDef(GoalType.TouchLog, 15, "*Fire Dancer", RewardType.GK_Gift, 1, 28),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 100, "*Here, Kitty Kitty", RewardType.GK_Gift, 2, 29),
		
		new MissionDef(GoalType.GetBurned, 20, "*Lightly Toasted", RewardType.GK_Gift, 2, 30),
		new MissionDef(GoalType.SlideUnderLog, 40, "*Zoom", RewardType.GK_Gift, 1, 31),
		new MissionDef(GoalType.SmashFire, 40, "*Jones Hates Fire", RewardType.GK_Gift, 1, 32),
		new MissionDef(GoalType.EscapeFire, 30, "*Hot Butt", RewardType.GK_Gift, 1, 33),
		new MissionDef(GoalType.CollectKitties, 600, "*Multi Meow", RewardType.GK_Gift, 1, 34),
		new MissionDef(GoalType.TakeDamageWhileInvuln, 4, "*Wonder Woman", RewardType.GK_Gift, 2, 35),
		
		new MissionDef(GoalType.HitWall, 10, "*Pancake", RewardType.GK_Gift, 1, 36),
		new MissionDef(GoalType.BreakBushes, 30, "*Bush Pilot", RewardType.GK_Gift, 1, 37),
		new MissionDef(GoalType.JumpLog, 40, "*Like A Bunny", RewardType.GK_Gift, 2, 38),
		new MissionDef(GoalType.TouchLog, 20, "*Burning Balance", RewardType.GK_Gift, 1, 39),
		new MissionDef(GoalType.SmashFire, 50, "*Kitties Hate Fire", RewardType.GK_Gift, 1, 40),
		new MissionDef(GoalType.CollectKitties, 1000, "*Mega Meow", RewardType.GK_Gift, 2, 41),

		new MissionDef(GoalType.SlideUnderLog, 50, "*Swish", RewardType.GK_Gift, 1, 42),
		new MissionDef(GoalType.BeatLevel, 5, "*Movie Starlet", RewardType.GK_Gift, 2, 43),
		new MissionDef(GoalType.JumpLog, 50, "*The Air Up There", RewardType.GK_Gift, 2, 44),
		new MissionDef(GoalType.TakeDamageWhileInvuln, 8, "*Can't Touch This", RewardType.GK_Gift, 2, 45),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 150, "*Meow See Here", RewardType.GK_Gift, 2, 46),

		new MissionDef(GoalType.GetBurned, 30, "*Overcooked", RewardType.GK_Gift, 2, 47),
		new MissionDef(GoalType.HitWall, 15, "*Broken Noses", RewardType.GK_Gift, 2, 48),
		new MissionDef(GoalType.BreakBushes, 45, "*Burning Bush", RewardType.GK_Gift, 2, 49),
		new MissionDef(GoalType.CollectGoldenKitties, 50, "*Gold In The Hills", RewardType.GK_Gift, 1, 50),
		new MissionDef(GoalType.SlideUnderLog, 60, "*Yay", RewardType.GK_Gift, 1, 51),

		new MissionDef(GoalType.HealDamage, 4, "*First Aid", RewardType.GK_Gift, 2, 52),
		new MissionDef(GoalType.EscapeFire, 40, "*Chicks Dig Scars", RewardType.GK_Gift, 1, 53),
		new MissionDef(GoalType.JumpLog, 60, "*Bottom Made Out Of Spring", RewardType.GK_Gift, 3, 54),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 200, "Catnip Pusher", RewardType.GK_Gift, 2, 55),
		new MissionDef(GoalType.TouchLog, 30, "*Pirouette", RewardType.GK_Gift, 2, 56),

		new MissionDef(GoalType.GetBurned, 50, "*Burned", RewardType.GK_Gift, 2, 57),
		new MissionDef(GoalType.BreakBushes, 70, "*It Came From The Bush", RewardType.GK_Gift, 2, 58),
		new MissionDef(GoalType.HealDamage, 8, "*Amateur Surgeon", RewardType.GK_Gift, 2, 59),
		new MissionDef(GoalType.TakeDamageWhileInvuln, 16, "*Beyond Pain", RewardType.GK_Gift, 2, 60),
		new MissionDef(GoalType.BeatLevel, 6, "*International Hero", RewardType.GK_Gift, 2, 61),

		new MissionDef(GoalType.SmashFire, 60, "*Had It Coming", RewardType.GK_Gift, 2, 62),
		new MissionDef(GoalType.HitWall, 20, "*Glutton", RewardType.GK_Gift, 2, 63),
		new MissionDef(GoalType.Stumble, 70, "*Stumbalina", RewardType.GK_Gift, 2, 64),
		new MissionDef(GoalType.EscapeFire, 50, "*Safety Dance", RewardType.GK_Gift, 2, 65),
		new MissionDef(GoalType.CollectKitties, 2000, "*Meow Mix", RewardType.GK_Gift, 2, 66),
		new MissionDef(GoalType.SuperJump, 3, "*It's A Bird", RewardType.GK_Gift, 1, 67),
		
		new MissionDef(GoalType.HealDamage, 16, "*Triage", RewardType.GK_Gift, 2, 68),
		new MissionDef(GoalType.BeatLevel, 7, "*The Big Cheese", RewardType.GK_Gift, 2, 69),
		new MissionDef(GoalType.CollectGoldenKitties, 75, "*Gold Fever", RewardType.GK_Gift, 1, 70),
		new MissionDef(GoalType.GetBurned, 75, "*Charred Biscuit", RewardType.GK_Gift, 3, 71),
		new MissionDef(GoalType.TouchLog, 50, "*Purfect Form", RewardType.GK_Gift, 2, 72),
		
		new MissionDef(GoalType.SlideUnderLog, 75, "*Swoosh", RewardType.GK_Gift, 3, 73),
		new MissionDef(GoalType.SmashFire, 75, "*Burninatrix", RewardType.GK_Gift, 2, 74),
		new MissionDef(GoalType.TakeDamageWhileInvuln, 25, "*Double Rainbow", RewardType.GK_Gift, 3, 75),
		new MissionDef(GoalType.BeatLevel, 8, "*Beloved Kitty Celebrity", RewardType.GK_Gift, 3, 76),
		new MissionDef(GoalType.EscapeFire, 80, "*Feel The Burn", RewardType.GK_Gift, 2, 77),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 500, "*Cat Drugs", RewardType.GK_Gift, 3, 78),
		
		new MissionDef(GoalType.Stumble, 90, "*Wipeout", RewardType.GK_Gift, 2, 79),
		new MissionDef(GoalType.HitWall, 30, "*Bulldog", RewardType.GK_Gift, 2, 80),
		new MissionDef(GoalType.CollectKitties, 4000, "*Ultra Meow", RewardType.GK_Gift, 3, 81),
		new MissionDef(GoalType.BreakBushes, 100, "*I Hate Bushes", RewardType.GK_Gift, 3, 82),
		new MissionDef(GoalType.BeatLevel, 9, "*Kitty Saving Super Hero", RewardType.GK_Gift, 3, 83),
		new MissionDef(GoalType.HealDamage, 25, "*Nurse Jones", RewardType.GK_Gift, 3, 84),
		new MissionDef(GoalType.CollectGoldenKitties, 100, "*Gold Crazy", RewardType.GK_Gift, 1, 85),
		
		new MissionDef(GoalType.JumpLog, 100, "*Hoppin' Mad", RewardType.GK_Gift, 3, 86),
		new MissionDef(GoalType.AirCharge, 3, "*No It's A Plane", RewardType.GK_Gift, 1, 87),
		new MissionDef(GoalType.Stumble, 120, "*Hidden Cameras", RewardType.GK_Gift, 3, 88),
		new MissionDef(GoalType.BeatLevel, 10, "*Patron Saint of Kitties", RewardType.GK_Gift, 3, 89),
		new MissionDef(GoalType.TakeDamageWhileInvuln, 50, "*Action Hero", RewardType.GK_Gift, 3, 90),
		new MissionDef(GoalType.TouchLog, 100, "*Fire Marshal's Ballet", RewardType.GK_Gift, 3, 91),
		new MissionDef(GoalType.CollectKittiesViaMagnet, 1000, "*God Of Kitties", RewardType.GK_Gift, 3, 92),
		new MissionDef(GoalType.HealDamage, 50, "*Dr Jones", RewardType.GK_Gift, 3, 93),
		new MissionDef(GoalType.SlideUnderLog, 100, "*Skid Marks", RewardType.GK_Gift, 3, 94),
		new MissionDef(GoalType.HitWall, 50, "*Marathon Runner", RewardType.GK_Gift, 3, 95),
		new MissionDef(GoalType.SmashFire, 100, "*Fire God", RewardType.GK_Gift, 3, 96),
		new MissionDef(GoalType.Stumble, 150, "*World's Funniest Fire Fighter", RewardType.GK_Gift, 3, 97),
		new MissionDef(GoalType.CollectKitties, 9000, "*Patron Saint of Meow", RewardType.GK_Gift, 3, 98),
		new MissionDef(GoalType.GetBurned, 100, "*Do The Hetfield", RewardType.GK_Gift, 3, 99),
		new MissionDef(GoalType.BreakBushes, 200, "*The Bush Years", RewardType.GK_Gift, 3, 100),
		new MissionDef(GoalType.EscapeFire, 100, "*You'll Want Ice Cream", RewardType.GK_Gift, 3, 101),
		new MissionDef(GoalType.JumpLog, 200, "*Leap Of Faith", RewardType.GK_Gift, 3, 102),
		new MissionDef(GoalType.CollectGoldenKitties, 200, "*Golden God", RewardType.GK_Gift, 1, 103),
		
	};

	/// <summary>
	/// Index into missionDefinitions for each slot, or -1 when the slot is empty; -1 makes Validate
	/// pick a new mission and makes SaveMissionData delete the slot's keys.
	/// </summary>
	private int curFirstMissionIndex = -1;
	private int curSecondMissionIndex = -1;
	private int curThirdMissionIndex = -1;


	/** A singleton class. */
	private static MissionManager singleton = null;
	/// <summary>
	/// Set in Awake to the most recently awakened instance; null before any Awake runs.
	/// </summary>
	public static MissionManager Singleton { get { return singleton; }}

	/// <summary>
	/// Restores state, fills empty slots and saves the result back. Missing keys, or saved strings
	/// shorter than the current table, default to incomplete and zero, so a table that grew keeps
	/// old saves; extra saved characters or values are ignored.
	/// </summary>
	void Awake()
	{
		singleton = this;
		
		
		// Load mission completes from it's save key.
		string missionCompleteString = string.Empty;
		// Without the key the string stays empty and every mission loads as incomplete.
		if (PlayerPrefs.HasKey("Mission Complete States"))
		{
			missionCompleteString = PlayerPrefs.GetString("Mission Complete States");
		}
		
		missionCompletes = new bool[missionDefinitions.Length];
		for (int curMission = 0; curMission < missionCompletes.Length; ++curMission)
		{
			bool curCompleteState = false;
			// Only the exact character '1' counts as complete; for example, a saved '101' with 104
			// missions marks missions 0 and 2 complete and the rest incomplete.
			if (curMission < missionCompleteString.Length && missionCompleteString[curMission] == '1')
			{
				curCompleteState = true;
			}
			missionCompletes[curMission] = curCompleteState;
		}
		
		// Load the goal progress from it's save key.
		string goalProgressString = string.Empty;
		if (PlayerPrefs.HasKey("Mission Goal Progress"))
		{
			goalProgressString = PlayerPrefs.GetString("Mission Goal Progress");
		}
		
		// Splitting an empty string yields one empty element, which the check below skips, so a
		// missing key leaves every counter at 0.
		string[] goalSplit = goalProgressString.Split(","[0]);
		for (int curGoal = 0; curGoal < goalProgress.Length; ++curGoal)
		{
			int curGoalProgress = 0;
			if (curGoal < goalSplit.Length && goalSplit[curGoal] != string.Empty)
			{
				// A piece that is not an integer makes int.Parse throw, stopping Awake before the
				// slots load.
				curGoalProgress = int.Parse(goalSplit[curGoal]);
			}
			goalProgress[curGoal] = curGoalProgress;
		}


		//////////////////
		// Mission Load //
		//////////////////
		
		if (PlayerPrefs.HasKey("Cur First Mission Index"))
		{
			// The progress key is read only when the index key exists; SaveMissionData writes or
			// deletes both together.
			curFirstMissionIndex = PlayerPrefs.GetInt("Cur First Mission Index");
			curFirstMissionProgress = PlayerPrefs.GetInt("Cur First Mission Progress");
		}
		
		if (PlayerPrefs.HasKey("Cur Second Mission Index"))
		{
			curSecondMissionIndex = PlayerPrefs.GetInt("Cur Second Mission Index");
			curSecondMissionProgress = PlayerPrefs.GetInt("Cur Second Mission Progress");
		}

		if (PlayerPrefs.HasKey("Cur Third Mission Index"))
		{
			curThirdMissionIndex = PlayerPrefs.GetInt("Cur Third Mission Index");
			curThirdMissionProgress = PlayerPrefs.GetInt("Cur Third Mission Progress");
		}

		// Called in slot order, so on a fresh save the first slot takes mission 0, the second
		// mission 1 and the third mission 2, each skipping indices already held by the others.
		ValidateFirstMission();
		ValidateSecondMission();
		ValidateThirdMission();

		// Stores newly chosen slots and rewrites the saved strings at the current table's length.
		SaveMissionData();
	}


	// Update is called once per frame
	void Update ()
	{	
	}

	/// <summary>
	/// Writes the three slots, the completion flags and the goal counters to PlayerPrefs. An empty
	/// slot has its keys deleted, so the next Awake leaves it at -1 instead of loading an old
	/// index.
	/// </summary>
	public void SaveMissionData()
	{
		if (curFirstMissionIndex >= 0)
		{
			PlayerPrefs.SetInt("Cur First Mission Index", curFirstMissionIndex);
			PlayerPrefs.SetInt("Cur First Mission Progress", curFirstMissionProgress);
		}
		else
		{
			PlayerPrefs.DeleteKey("Cur First Mission Index");
			PlayerPrefs.DeleteKey("Cur First Mission Progress");
		}


		if (curSecondMissionIndex >= 0)
		{
			PlayerPrefs.SetInt("Cur Second Mission Index", curSecondMissionIndex);
			PlayerPrefs.SetInt("Cur Second Mission Progress", curSecondMissionProgress);
		}
		else
		{
			PlayerPrefs.DeleteKey("Cur Second Mission Index");
			PlayerPrefs.DeleteKey("Cur Second Mission Progress");
		}

		if (curThirdMissionIndex >= 0)
		{
			PlayerPrefs.SetInt("Cur Third Mission Index", curThirdMissionIndex);
			PlayerPrefs.SetInt("Cur Third Mission Progress", curThirdMissionProgress);
		}
		else
		{
			PlayerPrefs.DeleteKey("Cur Third Mission Index");
			PlayerPrefs.DeleteKey("Cur Third Mission Progress");
		}


		// Example: flags true, false, true give '101...', one character per table entry, the
		// format Awake reads back.
		string missionCompleteString = string.Empty;
		for (int curMission = 0; curMission < missionCompletes.Length; ++curMission)
		{
			if (missionCompletes[curMission])
			{
				missionCompleteString += "1";
			}
			else
			{
				missionCompleteString += "0";
			}
		}
		
		PlayerPrefs.SetString("Mission Complete States", missionCompleteString);

		string goalProgressString = string.Empty;
		// Example: counters 3, 0, 12 followed by zeros give '3,0,12,0,...' with no trailing comma,
		// GoalTotal values in all.
		for (int curGoal = 0; curGoal < goalProgress.Length; ++curGoal)
		{
			goalProgressString += goalProgress[curGoal];
			if (curGoal < goalProgress.Length - 1)
			{
				goalProgressString += ",";
			}
		}
		
		PlayerPrefs.SetString("Mission Goal Progress", goalProgressString);

	}

	/// <summary>
	/// Returns true when the first slot holds a mission. An empty slot is filled with the
	/// lowest-indexed incomplete mission not held by the second or third slot, starting at 0
	/// progress; false means no such mission exists and the slot stays at -1. A slot that already
	/// holds an index is kept as it is.
	/// </summary>
	private bool ValidateFirstMission()
	{
		if (curFirstMissionIndex == -1)
		{
			for (int curMission = 0; curMission < missionCompletes.Length; ++curMission)
			{
				if (!missionCompletes[curMission] && 
				    curMission != curSecondMissionIndex && 
				    curMission != curThirdMissionIndex)
				{
					curFirstMissionIndex = curMission;
					curFirstMissionProgress = 0;
					
					return true;
				}
			}
			
			// Can't find a valid mission. Everything must be completed, do nothing.
			return false;
		}
		return true;
	}

	/// <summary>
	/// Moves the first slot's goal counter into its progress and completes the mission once the
	/// target is reached. Returns true on completion, after the reward is paid and a new mission
	/// chosen, and false otherwise, including when no mission is left. It must run before the
	/// second and third updates for a goal they share, since it leaves the counter for them.
	/// </summary>
	public bool UpdateFirstMission()
	{
		if (!ValidateFirstMission())
		{
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curFirstMissionIndex];
		// Example: a TouchLog slot at 3 with its counter at 2 becomes 5, while a BeatLevel slot at
		// 1 with its counter at 2 becomes 2, because BeatLevel progress is replaced rather than
		// summed.
		if (curMission.type == GoalType.BeatLevel)
		{
			curFirstMissionProgress = GetProgressTowardGoal(curMission.type);
		}
		else
		{
			curFirstMissionProgress += GetProgressTowardGoal(curMission.type);
		}
		// a later slot with the same goal takes the same progress, and clears it
		if ((curSecondMissionIndex < 0 || missionDefinitions[curSecondMissionIndex].type != curMission.type) &&
		    (curThirdMissionIndex < 0 || missionDefinitions[curThirdMissionIndex].type != curMission.type))
		{
			// Runs only when neither later slot shares the goal; with the first and third slots
			// both on CollectKitties, the counter survives until UpdateThirdMission clears it.
			ClearProgressForGoal(curMission.type);
		}
		
		// Progress past the target is dropped, because the replacement mission starts at 0 in
		// ValidateFirstMission.
		if (curFirstMissionProgress >= curMission.target)
		{
			missionCompletes[curFirstMissionIndex] = true;
			GiveRewardForMission(curMission.rewardType, curMission.rewardAmount);

			// Clearing the index before validating lets the search choose a new mission, and the
			// completed one is skipped because its flag is already set.
			curFirstMissionIndex = -1;
			ValidateFirstMission();
			
			// Saved on both paths, so the drained counter and the new slot progress are written
			// together.
			SaveMissionData();
			return true;
		}
		else
		{
			SaveMissionData();
		}
		
		return false;
	}
	
	/// <summary>
	/// Fills display data for the first slot, choosing a mission first if the slot is empty. With
	/// no mission left it returns false with placeholder texts, progress and target both 1 and
	/// reward None. Otherwise it returns true with the localized name and description, the slot
	/// progress and the reward multiplied as GiveRewardForMission would pay it.
	/// </summary>
	public bool GetFirstMission(out string missionName, 
	                            out string missionDesc,
	                            out int missionProgress,
	                            out int missionTarget,
	                            out RewardType missionRewardType,
	                            out int missionRewardAmount)
	{
		if (!ValidateFirstMission())
		{
			missionName = Localization.instance.Get("ID_MISSION_NONE_NAME_01");
			missionDesc = Localization.instance.Get("ID_MISSION_NONE_DEF_01");
			
			missionProgress = 1;
			missionTarget = 1;
			
			missionRewardType = RewardType.None;
			missionRewardAmount = 0;
			
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curFirstMissionIndex];
		
		missionName = curMission.name;
		// The description key comes from the goal kind, not the mission: (int)type + 1 padded to
		// two digits, so BeatLevel reads ID_MISSION_01 and BuyBoost reads ID_MISSION_18.
		string txt_id = (int)curMission.type + 1 <= 9 ? "ID_MISSION_0" : "ID_MISSION_";
		missionDesc = Localization.instance.Get( txt_id + ((int)curMission.type + 1) );
		
		missionProgress = curFirstMissionProgress;
		missionTarget = curMission.target;
		
		missionRewardType = curMission.rewardType;
		missionRewardAmount = curMission.rewardAmount;
		// Matches the scaling in GiveRewardForMission: a base of 2 shows as 4, or as 6 with the
		// kitty doubler.
		if (missionRewardType == RewardType.K_Gift || missionRewardType == RewardType.GK_Gift)
		{
			if (GameStateManager.Singleton.HasKittyDoubler)
			{
				missionRewardAmount = missionRewardAmount * 3;
			}
			else
			{
				missionRewardAmount = missionRewardAmount * 2;
			}
		}
		
		// Each '@' in the text is replaced by the target; for example, 'Jump @ logs' with target
		// 20 becomes 'Jump 20 logs'. Text with no '@' splits into one piece and is left unchanged.
		string[] splitString = missionDesc.Split("@"[0]);
		if (splitString.Length > 1)
		{
			missionDesc = splitString[0] + missionTarget + splitString[1];
			for (int count = 2; count < splitString.Length; ++count)
			{
				missionDesc += missionTarget + splitString[count];
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Slot progress as of the last update; counter values added since then are not included.
	/// </summary>
	public int GetFirstMissionProgress()
	{
		return curFirstMissionProgress;
	}

	/// <summary>
	/// Same search as ValidateFirstMission, skipping the indices held by the first and third slots.
	/// </summary>
	private bool ValidateSecondMission()
	{
		if (curSecondMissionIndex == -1)
		{
			for (int curMission = 0; curMission < missionCompletes.Length; ++curMission)
			{
				if (!missionCompletes[curMission] && 
				    curMission != curFirstMissionIndex && 
				    curMission != curThirdMissionIndex)
				{
					curSecondMissionIndex = curMission;
					curSecondMissionProgress = 0;
					
					return true;
				}
			}
			
			// Can't find a valid mission. Everything must be completed, do nothing.
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Same steps as UpdateFirstMission for the second slot. It clears the goal counter unless the
	/// third slot shares the goal, so it must run after UpdateFirstMission and before
	/// UpdateThirdMission.
	/// </summary>
	public bool UpdateSecondMission()
	{
		if (!ValidateSecondMission())
		{
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curSecondMissionIndex];
		if (curMission.type == GoalType.BeatLevel)
		{
			curSecondMissionProgress = GetProgressTowardGoal(curMission.type);
		}
		else
		{
			curSecondMissionProgress += GetProgressTowardGoal(curMission.type);
		}
		// the third slot, if it has the same goal, takes the same progress, and clears it
		if (curThirdMissionIndex < 0 || missionDefinitions[curThirdMissionIndex].type != curMission.type)
		{
			ClearProgressForGoal(curMission.type);
		}
		
		if (curSecondMissionProgress >= curMission.target)
		{
			missionCompletes[curSecondMissionIndex] = true;
			GiveRewardForMission(curMission.rewardType, curMission.rewardAmount);

			curSecondMissionIndex = -1;
			ValidateSecondMission();
			
			SaveMissionData();
			
			return true;
		}
		else
		{
			SaveMissionData();
		}
		
		return false;
	}
	
	/// <summary>
	/// Same as GetFirstMission for the second slot, with its own placeholder keys.
	/// </summary>
	public bool GetSecondMission(out string missionName, 
	                            out string missionDesc,
	                            out int missionProgress,
	                            out int missionTarget,
	                            out RewardType missionRewardType,
	                            out int missionRewardAmount)
	{
		if (!ValidateSecondMission())
		{
			missionName = Localization.instance.Get("ID_MISSION_NONE_NAME_02");
			missionDesc = Localization.instance.Get("ID_MISSION_NONE_DEF_02");
			
			missionTarget = 1;
			missionProgress = 1;
			
			missionRewardType = RewardType.None;
			missionRewardAmount = 0;
			
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curSecondMissionIndex];
		
		missionName = curMission.name;
		string txt_id = (int)curMission.type + 1 <= 9 ? "ID_MISSION_0" : "ID_MISSION_";
		missionDesc = Localization.instance.Get( txt_id + ((int)curMission.type + 1) );
		
		missionProgress = curSecondMissionProgress;
		missionTarget = curMission.target;
		
		missionRewardType = curMission.rewardType;
		missionRewardAmount = curMission.rewardAmount;
		if (missionRewardType == RewardType.K_Gift || missionRewardType == RewardType.GK_Gift)
		{
			if (GameStateManager.Singleton.HasKittyDoubler)
			{
				missionRewardAmount = missionRewardAmount * 3;
			}
			else
			{
				missionRewardAmount = missionRewardAmount * 2;
			}
		}
		
		string[] splitString = missionDesc.Split("@"[0]);
		if (splitString.Length > 1)
		{
			missionDesc = splitString[0] + missionTarget + splitString[1];
			for (int count = 2; count < splitString.Length; ++count)
			{
				missionDesc += missionTarget + splitString[count];
			}
		}
		
		return true;
	}
	
	public int GetSecondMissionProgress()
	{
		return curSecondMissionProgress;
	}

	/// <summary>
	/// Same search as ValidateFirstMission, skipping the indices held by the first and second
	/// slots.
	/// </summary>
	private bool ValidateThirdMission()
	{
		if (curThirdMissionIndex == -1)
		{
			for (int curMission = 0; curMission < missionCompletes.Length; ++curMission)
			{
				if (!missionCompletes[curMission] && 
				    curMission != curFirstMissionIndex && 
				    curMission != curSecondMissionIndex)
				{
					curThirdMissionIndex = curMission;
					curThirdMissionProgress = 0;
					
					return true;
				}
			}
			
			// Can't find a valid mission. Everything must be completed, do nothing.
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Last slot in the chain: it clears its goal counter unconditionally, which also ends counting
	/// for an earlier slot that shares the goal.
	/// </summary>
	public bool UpdateThirdMission()
	{
		if (!ValidateThirdMission())
		{
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curThirdMissionIndex];
		if (curMission.type == GoalType.BeatLevel)
		{
			curThirdMissionProgress = GetProgressTowardGoal(curMission.type);
		}
		else
		{
			curThirdMissionProgress += GetProgressTowardGoal(curMission.type);
		}
		// With no later slot to defer to, this clear keeps a shared counter from being added again
		// on the next round of updates.
		ClearProgressForGoal(curMission.type);
		
		if (curThirdMissionProgress >= curMission.target)
		{
			missionCompletes[curThirdMissionIndex] = true;
			GiveRewardForMission(curMission.rewardType, curMission.rewardAmount);
			
			curThirdMissionIndex = -1;
			ValidateThirdMission();
			
			SaveMissionData();
			
			return true;
		}
		else
		{
			SaveMissionData();
		}
		
		return false;
	}
	
	/// <summary>
	/// Same as GetFirstMission for the third slot, with its own placeholder keys.
	/// </summary>
	public bool GetThirdMission(out string missionName, 
	                            out string missionDesc,
	                            out int missionProgress,
	                            out int missionTarget,
	                            out RewardType missionRewardType,
	                            out int missionRewardAmount)
	{
		if (!ValidateThirdMission())
		{
			missionName = Localization.instance.Get("ID_MISSION_NONE_NAME_03");
			missionDesc = Localization.instance.Get("ID_MISSION_NONE_DEF_03");
			
			missionTarget = 1;
			missionProgress = 1;
			
			missionRewardType = RewardType.None;
			missionRewardAmount = 0;
			
			return false;
		}
		
		MissionDef curMission = missionDefinitions[curThirdMissionIndex];
		
		missionName = curMission.name;
		string txt_id = (int)curMission.type + 1 <= 9 ? "ID_MISSION_0" : "ID_MISSION_";
		missionDesc = Localization.instance.Get( txt_id + ((int)curMission.type + 1) );
		
		missionProgress = curThirdMissionProgress;
		missionTarget = curMission.target;
		
		missionRewardType = curMission.rewardType;
		missionRewardAmount = curMission.rewardAmount;
		if (missionRewardType == RewardType.K_Gift || missionRewardType == RewardType.GK_Gift)
		{
			if (GameStateManager.Singleton.HasKittyDoubler)
			{
				missionRewardAmount = missionRewardAmount * 3;
			}
			else
			{
				missionRewardAmount = missionRewardAmount * 2;
			}
		}
		
		string[] splitString = missionDesc.Split("@"[0]);
		if (splitString.Length > 1)
		{
			missionDesc = splitString[0] + missionTarget + splitString[1];
			for (int count = 2; count < splitString.Length; ++count)
			{
				missionDesc += missionTarget + splitString[count];
			}
		}
		
		return true;
	}
	
	public int GetThirdMissionProgress()
	{
		return curThirdMissionProgress;
	}

	/// <summary>
	/// Counts reach missions only when an update method runs; the amount is added as given, so a
	/// negative amount lowers the counter.
	/// </summary>
	public void AddProgressTowardGoal(GoalType goal, int progress)
	{
		goalProgress[(int)goal] += progress;
	}
	
	public int GetProgressTowardGoal(GoalType goal)
	{
		return goalProgress[(int)goal];
	}
	
	/// <summary>
	/// The update methods call this after taking the counter into slot progress.
	/// </summary>
	public void ClearProgressForGoal(GoalType goal)
	{
		goalProgress[(int)goal] = 0;
	}
	
	/// <summary>
	/// Zeroes every goal counter without touching slot progress or completion flags; nothing is
	/// saved until SaveMissionData runs.
	/// </summary>
	public void ClearAllGoalProgress()
	{
		for (int count = 0; count < goalProgress.Length; ++count)
		{
			goalProgress[count] = 0;
		}
	}
	
	/// <summary>
	/// Pays the reward doubled, or tripled when GameStateManager reports the kitty doubler; for
	/// example, GK_Gift 3 adds 6 golden kitty credits, or 9 with the doubler. None pays nothing.
	/// </summary>
	public void GiveRewardForMission(RewardType rewardType, int rewardAmount)
	{
		if (rewardType == RewardType.K_Gift)
		{
			if (GameStateManager.Singleton.HasKittyDoubler)
			{
				rewardAmount *= 3;
			}
			else
			{
				rewardAmount *= 2;
			}
			ScoreManager.Singleton.AddEarnedKittyCredits(rewardAmount);
		}
		else if (rewardType == RewardType.GK_Gift)
		{
			if (GameStateManager.Singleton.HasKittyDoubler)
			{
				rewardAmount *= 3;
			}
			else
			{
				rewardAmount *= 2;
			}
			ScoreManager.Singleton.AddEarnedGoldenKittyCredits(rewardAmount);
		}
	}
	
	/// <summary>
	/// Stores slots, flags and counters when the player dies.
	/// </summary>
	public void PlayerDying()
	{
		SaveMissionData();
	}

	/// <summary>
	/// Empties all slots and clears every completion flag, then saves, which deletes the slot keys.
	/// Goal counters are left as they are. The slots stay at -1 until a Get or Update call refills
	/// each from the start of the table.
	/// </summary>
	public void ResetPlayerProgress()
	{
		curFirstMissionIndex = -1;
		curFirstMissionProgress = 0;
		
		curSecondMissionIndex = -1;
		curSecondMissionProgress = 0;
		
		curThirdMissionIndex = -1;
		curThirdMissionProgress = 0;
		
		for (int count = 0; count < missionCompletes.Length; ++count)
		{
			missionCompletes[count] = false;
		}
		
		SaveMissionData();
	}

}
