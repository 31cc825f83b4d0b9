/*
 * Holds the game's static tuning tables and name lists, and on Awake loads ScriptableObject assets
 * from Resources into static dictionaries keyed by each asset's name field, then builds the tech
 * name/index maps. Because the tables and dictionaries are static, every caller reads the same
 * data through the class rather than through the singleton instance. The store packs depend on
 * IAPManager's product identifier arrays, so SetPackWeapons and SetPackPlanes must be called after
 * those arrays exist. GetBossAwardName picks a weighted boss reward, and GetGiftPlane scans the
 * loaded planes against the current UserProfile.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataManager : MonoSingleton<DataManager>
{
	
	public static int[] ExchangeGolds = new int[] { 100, 200 }; //黄金
	public static int[] ExchangeCredits = new int[] { 5000, 10000 }; //银币
	public static int[] ExchangeCreditsToGolds = new int[] { 50, 120 }; //银币
	public static int ExchangeRate = 50; //比率

	public static int[] TodayAwards = new int[]{ 50, 100, 200};
	
	public static int maxLevel = 60;

	public static int[] VSPointsForReward = new int[]{100,200,300};

	public static int[] WaveAwardCredit = new int[]{ 5, 20, 30, 40, 50};

	/// <summary>
	/// Twelve entries with an empty first slot, while rankVsRating below has eleven ascending
	/// values, one fewer than this list.
	/// </summary>
	public static string[] rankNames = new string[] { string.Empty, "SECOND LIEUTENANT", "FIRST LIEUTENANT", "CAPTAIN","MAJOR", "LIEUTENANT COLONEL" , "COLONEL", "SENIOR COLONEL","BRIGADIER GENERAL", "MAJOR GENERAL", "LIEUTENANT GENERAL", "GENERAL" };

	public static int[] rankVsRating = new int[] { 199, 499, 999, 1999, 2999, 4999, 6999, 9999, 14999, 19999, 999999999};

	/// <summary>
	/// robotArea's 1-based plane columns point into this array after one is subtracted.
	/// </summary>
	public static string[] planeNames = new string[]{ 
			"P47", "P51", "RedBaron", "P40", "F4", "CAMEL", "ZERO","FOCKE", "P38", "B17", "ME262", "JU87", "TBF","MIGE15", "F86","EA"
	};

	public static List<PackPlane> packPlanes = new List<PackPlane> ();

	public static List<PackWeapon> packWeapons = new List<PackWeapon>();

	/// <summary>
	/// Twelve ascending values, the same count as AIPlaneNames below.
	/// </summary>
	public static int[] lockLevels = new int[] { 1,3, 6, 9, 12, 15, 20, 24, 27, 30, 35, 40 };
	public static string[] AIPlaneNames = new string[]{ 
			"P47","P51","P40","F4","ZERO","FOCKE","P38", "ME262", "JU87", "TBF","MIGE15", "F86"
	};
	
	public static string[] missileNames = new string[]{ 
			"V10", "V21", "V31", "V51", "R53","R71","R73"
	};
	public static string[] cannonNames = new string[]{ 
			"G230", "G240", "G245", "G255", "M320", "M325", "M350"
	};
	
	public static string[] avatarNames = new string[]{ 
			"Man", "Woman", "NuclearRadiation", "America" ,"Canada","France","Germany", "England", "OrientalDragon", "Italy", "Spain", "Sweden","Japan", "Russia", "WesternDragon", "China", "Korea", "Brazil", "Australia", "Respirators", "SaudiArabia", "Mexico", "Israel", "NewZealand", "Soviet", "Fascist"

	};
	
	public static AIWave AIWaves;

	public static AIWave AIBossWaves;

	/// <summary>
	/// Unlike most members these are instance fields, so Unity fills them from the component's
	/// serialized Inspector data rather than from code.
	/// </summary>
	public Color[] missileColor1;
	public Color[] missileColor2;
	public Color[] missileColor3;
	
	public static string[] techNames = new string[]{ 
			
			"HighSpeedPropeller",
			"AdvancedTransformationEngine",
			"EnergyTech",
			"FracturingTech",
			"StabilityControlSystem",
			"AdvancedLauncher",
			"RocketProjectileRotationStability",
			"ArmorTech",
			"ImprovedLaunchRail",
			"HawkeyeSystem",
		
	};

	/// <summary>
	/// Filled only by SetTechNameInt in techNames order, so HighSpeedPropeller maps to 0 and
	/// HawkeyeSystem to 9, with techIntName holding the reverse.
	/// </summary>
	public static Dictionary<string, int> techNameInt = new Dictionary<string, int> ();
	public static Dictionary<int, string> techIntName = new Dictionary<int, string>();
	
	public static string[] AINames = new string[]{ 
		"warwolf","Intruder","specter"
	};

	public static string[] propNames = new string[] { "xp", "attack", "armor"};

	/// <summary>
	/// These dictionaries are filled once in Awake. Dictionary.Add throws on a duplicate key, so
	/// asset names within each folder must be unique and the loaders must not run twice in one
	/// process.
	/// </summary>
	public static Dictionary<string ,PlaneObject> Planes = new Dictionary<string, PlaneObject>();
	
	public static Dictionary<string ,CannonObject> Cannons = new Dictionary<string, CannonObject>();
	
	public static Dictionary<string ,MissileObject> Missiles = new Dictionary<string, MissileObject>();
	
	public static Dictionary<string ,AvatarObject> Avatars = new Dictionary<string, AvatarObject>();

	public static Dictionary<string ,AchievementObject> Achievements = new Dictionary<string, AchievementObject>();

	public static Dictionary<string ,Tech> Techs = new Dictionary<string, Tech>();

	public static Dictionary<string ,PropsObject> Props = new Dictionary<string, PropsObject>();

	public static float propAddAmor = 0.15f;
	public static int propAmorPrice = 10;
	public static int propAmorTime = 5;

	public static float propAddAttack = 0.1f;
	public static int propAttackPrice = 10;
	public static int propAttackTime = 5;

	public static float propAddXp = 1.0f;
	public static int propXpPrice = 15;
	public static int propXpTime = 5;

	/// <summary>
	/// M350 is one of cannonNames and R73 is one of missileNames.
	/// </summary>
	public static string discountWeapon1 = "M350";
	public static string discountWeapon2 = "R73";

	public static Dictionary<string ,DiscountItem> discount = new Dictionary<string, DiscountItem> ();
	
	/// <summary>
	/// Both boss award lists have five names, matching the five columns of each BossAwardRate row.
	/// </summary>
	public static string[] BossAwardMissileNames = new string[]{ 
		"V21", "V31", "V51" ,"R53","R71"
	};
	
	public static string[] BossAwardCannonNames = new string[]{ 
		"G240" ,"G245", "G255", "M320", "M325" 
	};
	/// <summary>
	/// A cannon award grants 100 units and a missile award grants 10.
	/// </summary>
	public static int bossAwardCannonNum = 100;
	public static int bossAwardMissileNum = 10;

	/// <summary>
	/// Row r, chosen by bossIndex r+1, gives 0.6 to award r and 0.1 to each other award, so every
	/// row sums to 1.
	/// </summary>
	private static float[][] BossAwardRate = new float[][]{
		
		new float[5]{0.6f,0.1f,0.1f,0.1f,0.1f},
		new float[5]{0.1f,0.6f,0.1f,0.1f,0.1f},
		new float[5]{0.1f,0.1f,0.6f,0.1f,0.1f},
		new float[5]{0.1f,0.1f,0.1f,0.6f,0.1f},
		new float[5]{0.1f,0.1f,0.1f,0.1f,0.6f}
	};
	
	/// <summary>
	/// Each loader fills only its own dictionary, and SetTechNameInt runs last, reading just the
	/// static techNames array.
	/// </summary>
	void Awake()
	{
		GetAIWave ();
		GetPlaneData ();
		GetWeaponData ();
		GetAvatarData ();
		GetTechData ();
		GetAchievementData();
		GetPropsData ();
		
		SetTechNameInt ();
		
	}

	/// <summary>
	/// Clearing first keeps repeated calls from stacking packs. productWeaponIdentifiers must hold
	/// at least four entries or the indexing throws.
	/// </summary>
	public void SetPackWeapons()
	{
		packWeapons.Clear ();
		packWeapons.Add (new PackWeapon(
			MonoSingleton<IAPManager>.inst.productWeaponIdentifiers[0],
		    "ADVANCED PACK",
		    "V51", 200,
			"G255", 3000,
			185,
			"1.99",
			"40% OFF"
			));

		packWeapons.Add (new PackWeapon(
			MonoSingleton<IAPManager>.inst.productWeaponIdentifiers[1],
			"SEPCIAL BONUS",
			"R73", 350,
			"M350", 3500,
			585,
			"4.99",
			"45% OFF"
			));

		packWeapons.Add (new PackWeapon(
			MonoSingleton<IAPManager>.inst.productWeaponIdentifiers[2],
			"SEPCIAL BONUS",
			"R53", 250,
			"M320", 3000,
			255,
			"2.99",
			"30% OFF"
			));

		packWeapons.Add (new PackWeapon(
			MonoSingleton<IAPManager>.inst.productWeaponIdentifiers[3],
			"SEPCIAL BONUS",
			"V51", 200,
			"G255", 3000,
			185,
			"1.99",
			"40% OFF"
			));
	}

	/// <summary>
	/// Follows the same pattern as SetPackWeapons: the list is cleared, then rebuilt. This needs at
	/// least eight plane product identifiers, and each pack pairs an identifier with a plane name,
	/// title and price text.
	/// </summary>
	public void SetPackPlanes()
	{
		packPlanes.Clear();
		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[0], "P40","STARTER PACK" , "0.99"));
		
		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[1], "ZERO", "JAPAN PACK" , "1.99"));
		
		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[2], "B17", "DEVIL PACK" , "2.99"));

		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[3], "ME262", "GERMAN PACK" , "3.99"));

		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[4], "TBF", "ELITE PACK" , "4.99"));

		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[5], "MIGE15", "RED STAR PACK" , "5.99"));

		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[6], "F86", "ACE PACK" , "6.99"));

		packPlanes.Add(new PackPlane(MonoSingleton<IAPManager>.inst.productPlaneIdentifiers[7], "EA", "FRANCE PACK" , "6.99"));
	}

	/// <summary>
	/// Called only from Awake. A second call would throw on the first duplicate key.
	/// </summary>
	void SetTechNameInt()
	{
		for(int i = 0; i < techNames.Length; i ++)
		{
			techNameInt.Add(techNames[i] , i);
			techIntName.Add(i , techNames[i]);
		}
	}
	
	
	/// <summary>
	/// Resources.Load returns null when nothing is found at the path, and the as-cast turns a
	/// mismatched type into null, so either field can end up null.
	/// </summary>
	public void GetAIWave()
	{
		AIWaves = Resources.Load("ScriptableObject/WaveData/WaveData",typeof(AIWave)) as AIWave;
		AIBossWaves = Resources.Load("ScriptableObject/WaveData/WaveBossData",typeof(AIWave)) as AIWave;
	}
	
	public void GetPlaneData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Planes");
		// Every asset in the folder must be a PlaneObject or the direct cast throws. CreateTree
		// runs before registration, so each plane in the dictionary already has its tree built.
		foreach(var obj in objs)
		{
			((PlaneObject)obj).CreateTree();
			Planes.Add(((PlaneObject)obj).planeName, (PlaneObject)obj);
		}
	}
	
	public void GetWeaponData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Weapons");
		foreach(var obj in objs)
		{
			// Assets of any other type in the Weapons folder are skipped.
			if(obj is CannonObject)
			{
				Cannons.Add(((CannonObject)obj).cannonName, (CannonObject)obj);
			}
			else if(obj is MissileObject)
			{
				Missiles.Add(((MissileObject)obj).missileName, (MissileObject)obj);
			}
		}
	}
	
	public void GetAvatarData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Avatars");
		foreach(var obj in objs)
		{
			// Keyed by the asset's Unity object name rather than a dedicated field like the other
			// loaders. An asset that isn't an AvatarObject makes the as-cast null and throws here.
			Avatars.Add((obj as AvatarObject).name, (AvatarObject)obj);
		}
	}

	public void GetTechData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Techs");
		foreach(var obj in objs)
		{
			Techs.Add((obj as Tech).techName, (Tech)obj);
		}
	}

	public void GetAchievementData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Achievements");
		foreach(var obj in objs)
		{
			Achievements.Add((obj as AchievementObject).achievementId, (AchievementObject)obj);
		}
	}

	public void GetPropsData()
	{
		UnityEngine.Object[] objs = Resources.LoadAll ("ScriptableObject/Props");
		foreach(var obj in objs)
		{
			Props.Add((obj as PropsObject).propsName, (PropsObject)obj);
		}
	}

	/// <summary>
	/// Makes two independent draws: the first picks one of five award slots by the boss's weight
	/// row, and the second picks cannon or missile with equal chance. bossIndex is 1-based and must
	/// be at least 1. Values above 4 become 5, so bosses 5 and beyond share the last row.
	/// </summary>
	public static string GetBossAwardName(int bossIndex, ref int awardNum, ref bool isCannon)
	{
		if(bossIndex > 4)
			bossIndex = 5;


		float[] awardRate = BossAwardRate [bossIndex - 1];

		// Holds the running sums of the row. For bossIndex 3, the row {0.1,0.1,0.6,0.1,0.1}
		// becomes {0.1,0.2,0.8,0.9,1.0}.
		float[] accumulateRate = new float[awardRate.Length];

		for(int i = 0; i < awardRate.Length; i ++)
		{
			for(int j = 0; j <= i; j ++)
			{
				accumulateRate[i] += awardRate[j];
			}
		}

		float ran = UnityEngine.Random.value;
		// Slot i+1 is chosen when ran falls in (accumulateRate[i-1], accumulateRate[i]]. With the
		// sums above, ran 0.5 lands in (0.2,0.8] and gives awardIndex 3. If ran exceeds every sum,
		// no slot matches and the default of 1 remains.
		int awardIndex = 1;
		for(int i = 0 ;  i < accumulateRate.Length; i ++)
		{
			if(i == 0)
			{
				if(ran <= accumulateRate[0])
				{
					awardIndex = 1;
					break;
				}
			}
			else if(ran <= accumulateRate[i] && ran > accumulateRate[i - 1] )
			{
				awardIndex = i + 1;
				break;
			}
		}


		// Cannon or missile is decided after the slot, so one slot index selects from either list:
		// awardIndex 3 gives G245 or V51.
		float ran1 = UnityEngine.Random.value;

		if(ran1 < 0.5)
		{
			awardNum = bossAwardCannonNum;

			isCannon = true;
		}else{
			awardNum = bossAwardMissileNum;

			isCannon = false;
		}

		string awardName = string.Empty;
		// The 1-based weighted awardIndex gives 0..4 to match the five names in each boss award list.
		int nameIndex = awardIndex - 1;

		if(isCannon)
		{
			awardName = BossAwardCannonNames[nameIndex]; 
		}else{
			awardName = BossAwardMissileNames[nameIndex];
		}

		return awardName;
	}







	/// <summary>
	/// Each row covers four robots, since area equals robot index divided by 4. A row holds the
	/// inclusive level min and max, the vsRating min and max, and the 1-based planeNames min and
	/// max. Eight rows cover indices 0 to 31.
	/// </summary>
	static int[][] robotArea = new int[][]{

		new int[6]{1,2, 160,200,      1, 2},
		new int[6]{3,5,201,400,       1, 4},
		new int[6]{6,9,401,600,       3, 6},
		new int[6]{10,14,601,800,     3, 8},
		new int[6]{15,19,801,1000,    5, 10},
		new int[6]{20,24,1001,1500,   5, 13},
		new int[6]{25,29,1501,2000,   11, 14},
		new int[6]{30,34,2001,10000,  11, 14},
	};






	
	/// <summary>
	/// Builds one multi-row insert statement for the robot profiles and only writes it to the log.
	/// No database call is made here.
	/// </summary>
	void InitRobotData()   //初始化机器人数据
	{

		String sql = "insert into EF2_UserProfile_IOS (userId,level,userAlias,currentFighter, currentMissile, currentCannon, currentAvatar,  vsRating,totleFlyTimes, deviceName,killsPlayerInBattle,killsNpc,userState) values ";



		string userId = string.Empty;
		string userAlias = string.Empty;
		string currentFighter = string.Empty;
		string currentMissile = string.Empty;
		string currentCannon = string.Empty;
		string currentAvatar = string.Empty;


		int level = 0;
		int vsRating = 0;
		int totleFlyTimes = 0;
		int killsPlayerInBattle = 0,killsNpc = 0;


		for(int i = 0; i < RobortName.Length; i ++)
		{
			userId = "R:ROBOTS_" + i;
			// For example, robot 9 uses area 2, so it gets level 6..9, vsRating 401..600 and a
			// plane from planeNames[2..5].
			int areaIndex  = i / 4 ;

			int levelStart = robotArea[areaIndex][0];
			int levelEnd = robotArea[areaIndex][1];
			int vsRatingStart = robotArea[areaIndex][2];
			int vsRatingEnd = robotArea[areaIndex][3];
			int planeNameStart = robotArea[areaIndex][4] - 1;
			int planeNameEnd = robotArea[areaIndex][5] - 1;

			userAlias = RobortName[i];

			// Integer Random.Range excludes its upper bound, hence the +1 that makes the table's
			// maxima reachable.
			level = UnityEngine.Random.Range(levelStart, levelEnd + 1);
			vsRating = UnityEngine.Random.Range(vsRatingStart, vsRatingEnd + 1);

			currentFighter = planeNames[UnityEngine.Random.Range(planeNameStart, planeNameEnd + 1)];
			currentMissile = missileNames[UnityEngine.Random.Range(0, missileNames.Length)];
			currentCannon = cannonNames[UnityEngine.Random.Range(0, cannonNames.Length)];

			currentAvatar = avatarNames[UnityEngine.Random.Range(0, avatarNames.Length)];

			// Random.Range(5,8) yields 5..7, so a level 6 robot gets 15000 to 21000 fly times.
			// killsPlayerInBattle divides vsRating by 5..9, and killsNpc is level squared times
			// 3..5, e.g. 36*3 = 108 at level 6.
			totleFlyTimes = level * 500 * UnityEngine.Random.Range(5,8);

			killsPlayerInBattle = vsRating / UnityEngine.Random.Range(5,10);
			killsNpc = level * level * UnityEngine.Random.Range(3,6);
			
			sql += getValues(userId, level, userAlias, currentFighter, currentMissile, currentCannon, currentAvatar, vsRating, totleFlyTimes, killsPlayerInBattle, killsNpc) + ", \n";
		}
		
		Debug.Log(sql);
		
	}
	
	/// <summary>
	/// Formats one parenthesized row in the insert's column order. Text values are wrapped in
	/// single quotes as given, the device is fixed to IOS and userState to 1.
	/// </summary>
	string getValues( string userId, int level, string userAlias, string currentFighter, string currentMissile, string currentCannon, string currentAvatar,  int vsRating,int totleFlyTimes,int killsPlayerInBattle,int killsNpc)
	{
		return " ('" + userId + "'," + level + ",'" + userAlias + "','" + currentFighter + "','" + currentMissile + "','" + currentCannon + "','" + currentAvatar + "'," + vsRating + ", " + totleFlyTimes + ",'IOS'," + killsPlayerInBattle + "," + killsNpc + ",1)";
	}

	/// <summary>
	/// Returns the first plane, in dictionary enumeration order, that the user does not own, is
	/// marked as a gift, and satisfies earlyUnlockLevel &lt;= Level &lt; unlockLevel for the
	/// player's level. Returns null when none qualifies.
	/// </summary>
	public PlaneObject GetGiftPlane()
	{
		foreach(var item in Planes)
		{
			if(!MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(item.Value.planeName))
			{
				if(item.Value.isGift && item.Value.earlyUnlockLevel <= MonoSingleton<UserProfile>.inst.Level && item.Value.unlockLevel > MonoSingleton<UserProfile>.inst.Level )
				{
					return item.Value;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Thirty-one aliases, so robot indices run 0..30 and the last robotArea row used is row 7.
	/// </summary>
	public string[] RobortName = new string[] { "Ehhhh", "Crazy", "Most", "?????????", "Sawyer", "????????????", "Qwertyui", "Tekro", "????????????", "Loveting", "Tracy", "111abody", "darkrai", "wii", "Rooster", "goody", "Paul", "Kianu", "Derek", "Jordan", "Gnome", "Jonathan", "moon11", "jokeyman", "silion", "bluekein", "11nok11", "??????", "????????????", "??????", "????????????" };
	
}
