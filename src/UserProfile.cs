/// <summary>
/// Holds the player's whole profile as a singleton: settings, owned avatars, fighters and weapons,
/// tech levels, currencies, ratings, experience and per-fighter statistics. Most setters clamp or
/// check their value and broadcast a Messenger event, so other systems hear about changes such as
/// level-ups, purchases or achievements. SaveUserProfile writes every value as a JSON dictionary,
/// encrypted with Utils.PassportEncrypt, to a file per user id. LoadUserProfile reverses this
/// through SetUserProfile and falls back to ResetUserProfile on any failure. An MD5 digest over
/// selected values plus a per-run random code is stored with the data and checked again on load and
/// on resume. UploadUserProfile saves and then posts the same values to a server with a signed
/// digest.
/// </summary>
public class UserProfile : MonoSingleton<UserProfile>
{
    public GameInfo gameInfo;
    /// <summary>
    /// Regenerated in Awake on each run. It is mixed into the profile digest and saved beside it,
    /// so the next load can verify the file with the code of the run that wrote it.
    /// </summary>
    public string randomCode;
    /// <summary>
    /// ResetUserProfile sets this to true, and nothing in this class sets it back to false.
    /// </summary>
    public bool isCreateProfile;
    /// <summary>
    /// Gate for persistence. While it is false, SaveUserProfile, UploadUserProfile and the pause,
    /// resume and quit handlers do nothing; ResetUserProfile clears it.
    /// </summary>
    public bool isUserProfileChecked;

    /// <summary>
    /// SetUserProfile parses these from the saved time strings and uses LoadGames.gameStartTime
    /// when the text can't be parsed.
    /// </summary>
    public System.DateTime VSStartDateTime;
    public System.DateTime PlanePackDateTime;
    public System.DateTime WeaponPackDateTime;

    public Camps myCamp = Camps.NULL;
    public string achievementPrefix;
    public int completedNumbers;
    public int preCompletedNumbers;

    /// <summary>
    /// Every new profile owns this fighter. AddOwnerFighters never adds it a second time and
    /// instead marks the buy step as finished.
    /// </summary>
    public string basePlane = "P47";
    /// <summary>
    /// CurrentCannon falls back to this cannon whenever the chosen one isn't owned. SetOwnerCannons
    /// never removes it, even when its count is zero.
    /// </summary>
    public string baseCannon = "G230";
    /// <summary>
    /// ResetUserProfile grants the donated weapons with DataManager's stock count and selects them
    /// as the current cannon and missile.
    /// </summary>
    public string donatedCannon = "G245";
    /// <summary>
    /// This is the missile counterpart of baseCannon: it is the fallback for CurrentMissile and is
    /// kept at any count by SetOwnerMissiles.
    /// </summary>
    public string baseMissile = "V10";
    public string donatedMissile = "V31";

    /// <summary>
    /// Suffix of the save file name. The full path is persistentDataPath, a slash, the user id,
    /// then this suffix, so user id 42 gives .../42Data.dat.
    /// </summary>
    string fileName = "Data.dat";
    string userId;
    string userAlias;
    string deviceId;
    /// <summary>
    /// Awake sets this once as the local date in yyyy-MM-dd form, and nothing in this class updates
    /// it afterwards.
    /// </summary>
    public string today;
    float soundVolume;
    float musicVolume;
    bool soundOn = true;
    bool musicOn = true;
    ControlType control;
    bool isNewer = true;
    bool isFinishTrain;
    bool isFinishSingle;
    bool isFinishBuy;
    bool isFinishUpgradeTech;
    string currentFighter;
    float totleFlyTimes;
    /// <summary>
    /// The training loadout uses fixed names, which Awake and ResetTrainingData restore. It is kept
    /// apart from the owned weapons and is not part of the save.
    /// </summary>
    public string trainingFighter = "TBF";
    public string currentMissile;
    public string trainingMissile = "V10";
    string currentCannon;
    public string trainingCannon = "G230";
    public System.Collections.Generic.List<string> trainingCannons = new System.Collections.Generic.List<string>(2);
    public System.Collections.Generic.List<string> trainingMissiles = new System.Collections.Generic.List<string>(2);
    /// <summary>
    /// The training counts give the base weapons int.MaxValue rounds and the second weapon a finite
    /// number.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, int> trainingCannonsCount = new System.Collections.Generic.Dictionary<string, int>(2);
    public System.Collections.Generic.Dictionary<string, int> trainingMissilesCount = new System.Collections.Generic.Dictionary<string, int>(2);
    int vsRating;
    int tempVSRating;
    int vsRatingAwardCount;
    int repairPlaneTimes;
    int experience;
    int level;
    int rank;
    int gold;
    int credit;
    int numberOfBuyMissile;
    int numberOfBuyCannon;
    int totlePlaySingleGames;
    int totlePlayCoopGames;
    int totlePlay1V1Games;
    int totlePlay2V2Games;
    int win1V1Games;
    int win2V2Games;
    int maxCompletedWaveOfSingle;
    int maxCompleteWaveOfCoop;
    int killsPlayerInBattle;
    int killsNpc;
    int dailyAwardCount;
    string lastPlayTime;
    /// <summary>
    /// Holds the digest as last computed by SetUserProfileMd5 or read from the save; isDataCracked
    /// compares it with a fresh computation.
    /// </summary>
    string md5Code;
    /// <summary>
    /// This field is read only when building the upload form, and no member of this class assigns
    /// it.
    /// </summary>
    bool isJailBroken;
    /// <summary>
    /// Mirrored in PlayerPrefs under Invert_Y: the property setter writes it, and Awake reads it
    /// back when the key exists.
    /// </summary>
    int invert_y;
    public int Invert_y
    {
        get
        {
            return invert_y;
        }
        set
        {
            invert_y = value;
            UnityEngine.PlayerPrefs.SetInt("Invert_Y", value);
        }
    }

    /// <summary>
    /// The pack indices and buy flags are saved and loaded with the profile. SetUserProfile resets
    /// them to 0 and false when their keys are absent.
    /// </summary>
    public int currentWeaponPackIndex;
    public int currentPlanePackIndex;
    public bool weaponPackBuy;
    public bool planePackBuy;

    /// <summary>
    /// These hold the last upload request and its form; each UploadUserProfile call replaces both.
    /// </summary>
    UnityEngine.WWW www;
    UnityEngine.WWWForm form;

    /// <summary>
    /// Sets the per-run values and refills the training collections in place. The collections are
    /// cleared first so that the Add calls never meet a key that is already there.
    /// </summary>
    void Awake()
    {
        today = System.DateTime.Now.ToString("yyyy-MM-dd");
        DeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        // The N format gives 32 hex digits without hyphens. Because a new value is made on every
        // run, a loaded digest has to be restamped with it, which isDataCracked(string) does.
        randomCode = System.Guid.NewGuid().ToString("N");
        trainingFighter = "TBF";
        trainingCannon = "G230";
        trainingMissile = "V10";

        trainingMissiles.Clear();
        trainingMissilesCount.Clear();
        trainingMissiles.Add("V10");
        trainingMissiles.Add("V31");
        // int.MaxValue gives the base training missile an effectively unlimited supply, while the
        // second missile gets 1000.
        trainingMissilesCount.Add("V10", int.MaxValue);
        trainingMissilesCount.Add("V31", 1000);

        trainingCannons.Clear();
        trainingCannonsCount.Clear();
        trainingCannons.Add("G230");
        trainingCannons.Add("G245");
        trainingCannonsCount.Add("G230", int.MaxValue);
        trainingCannonsCount.Add("G245", 10000);

        // Without the key, invert_y keeps its default of 0.
        if (UnityEngine.PlayerPrefs.HasKey("Invert_Y"))
        {
            invert_y = UnityEngine.PlayerPrefs.GetInt("Invert_Y");
        }
    }

    /// <summary>
    /// Replaces the iOS defaults from the field initializers with the Android and GooglePlay
    /// values, and takes the version string from the app config. AppController.inst must already
    /// exist when this runs.
    /// </summary>
    void Start()
    {
        deviceName = PlatformType.ANDROID.ToString();
        DeviceType = "GooglePlay";
        version = AppController.inst.config.version;
    }

    public string UserId
    {
        get
        {
            return userId;
        }

        set
        {
            userId = value;
        }
    }

    /// <summary>
    /// Both the getter and the setter keep only ASCII letters, digits and whitespace; for example,
    /// Ace_Pilot! becomes AcePilot.
    /// </summary>
    public string UserAlias
    {
        get
        {
            // The field starts null and Regex.Replace rejects null input, so the alias must be
            // assigned before its first read. Each read also writes the filtered text back to the
            // field.
            userAlias = System.Text.RegularExpressions.Regex.Replace(userAlias, @"[^0-9a-zA-Z\s]", string.Empty);
            return userAlias;
        }

        set
        {
            userAlias = System.Text.RegularExpressions.Regex.Replace(value, @"[^0-9a-zA-Z\s]", string.Empty);
            // An alias made only of stripped characters, such as !!!, becomes NewPlayer rather
            // than an empty name.
            if (userAlias.Length == 0)
            {
                userAlias = "NewPlayer";
            }
        }
    }

    public string DeviceId
    {
        get
        {
            return deviceId;
        }

        // Only Awake assigns this, from Unity's device identifier.
        private set
        {
            deviceId = value;
        }
    }

    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }

        set
        {
            // Clamp01 keeps the volume within 0 to 1, so 1.4 is stored as 1 and -0.2 as 0.
            soundVolume = UnityEngine.Mathf.Clamp01(value);
        }
    }

    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }

        set
        {
            musicVolume = UnityEngine.Mathf.Clamp01(value);
        }
    }

    public bool SoundOn
    {
        get
        {
            return soundOn;
        }

        set
        {
            soundOn = value;
        }
    }

    public bool MusicOn
    {
        get
        {
            return musicOn;
        }

        set
        {
            musicOn = value;
        }
    }

    /// <summary>
    /// The save stores this as its enum name, and SetUserProfile parses that name back without
    /// regard to case.
    /// </summary>
    public ControlType Control
    {
        get
        {
            return control;
        }

        set
        {
            control = value;
        }
    }

    public bool IsNewer
    {
        get
        {
            return isNewer;
        }

        set
        {            
            // Only a change from true to false writes the NEEDCHANGENAME pref. Setting it to true,
            // as ResetUserProfile does, or setting false again writes nothing.
            if (isNewer && !value)
            {
                UnityEngine.PlayerPrefs.SetString(PlayerPrefsManager.NEEDCHANGENAME, "true");
            }
            isNewer = value;
        }
    }

    public bool IsFinishTrain
    {
        get
        {
            return isFinishTrain;
        }

        set
        {
            isFinishTrain = value;
        }
    }

    public bool IsFinishSingle
    {
        get
        {
            return isFinishSingle;
        }

        set
        {
            isFinishSingle = value;
        }
    }

    public bool IsFinishBuy
    {
        get
        {
            return isFinishBuy;
        }

        set
        {
            isFinishBuy = value;
        }
    }

    public bool IsFinishUpgradeTech
    {
        get
        {
            return isFinishUpgradeTech;
        }

        set
        {
            isFinishUpgradeTech = value;
        }
    }

    /// <summary>
    /// Starts as the first avatar name from DataManager. ResetUserProfile also grants that avatar,
    /// so the initial choice is always one the default profile owns.
    /// </summary>
    string currentAvatar = DataManager.avatarNames[0];
    System.Collections.Generic.List<string> ownerAvatars = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> OwnerAvatars
    {
        get
        {
            return ownerAvatars;
        }

        private set
        {
            ownerAvatars = value;
        }
    }

    public string CurrentAvatar
    {
        get
        {
            return currentAvatar;
        }

        set
        {
            // A value missing from ownerAvatars is ignored without notice, and reassigning the
            // current avatar sends no UpdateAvatar event. For this reason the owner list has to be
            // filled before the current avatar is set, as ResetUserProfile and SetUserProfile do.
            if (ownerAvatars.Contains(value) && currentAvatar != value)
            {
                currentAvatar = value;
                Messenger.Broadcast("UpdateAvatar");
            }
        }
    }

    /// <summary>
    /// Adding an avatar that is already owned does nothing, so the list never holds duplicates.
    /// </summary>
    public void AddOwnerAvatars(string avatar)
    {
        if (!ownerAvatars.Contains(avatar))
        {
            ownerAvatars.Add(avatar);
        }
    }

    string lastDailyRewardDate = string.Empty;
    System.Collections.Generic.List<string> ownerFighters = new System.Collections.Generic.List<string>();
    System.Collections.Generic.List<string> unlockedFighters = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> OwnerFighters
    {
        get
        {
            return ownerFighters;
        }

        private set
        {
            ownerFighters = value;
        }
    }

    public string CurrentFighter
    {
        get
        {
            return currentFighter;
        }

        set
        {
            // Follows the same rule as CurrentAvatar: only an owned fighter that differs from the
            // current one is taken, and only then is CurrentFighterChange broadcast with the new
            // name.
            if (ownerFighters.Contains(value) && currentFighter != value)
            {
                currentFighter = value;
                Messenger<string>.Broadcast("CurrentFighterChange", currentFighter);
            }
        }
    }

    /// <summary>
    /// Registers a bought fighter. It gives the fighter a tech table with every tech of that plane
    /// at level 0, refills its durability to the maximum, and reports the purchase to Messenger
    /// listeners and to AnalyticsManager.
    /// </summary>
    public void AddOwnerFighters(string fighter)
    {
        if (!OwnerFighters.Contains(fighter) && fighter != basePlane)
        {
            Messenger<string>.Broadcast("BuyPlane", fighter);
            OwnerFighters.Add(fighter);
            // OwnerTechs.Add throws on a key that already exists, so the fighter must not have a
            // tech table yet. The Contains check above stops repeat calls for the same fighter
            // from reaching this point.
            System.Collections.Generic.Dictionary<string, int> startTech = new System.Collections.Generic.Dictionary<string, int>();
            foreach (Tech tech in DataManager.Planes[fighter].techs)
            {
                startTech.Add(tech.techName, 0);
            }
            OwnerTechs.Add(fighter, startTech);
            // The one-argument overload refills only planes already listed in fighterDurability.
            // ResetUserProfile fills that table for every name in DataManager.planeNames.
            AddFighterDurability(fighter);

            // The broadcast carries the owned count including the base plane; for example, it
            // sends 3 after buying two fighters on a fresh profile.
            Messenger<int>.Broadcast("ReportPlaneBuyAchievement", ownerFighters.Count);
            AnalyticsManager.inst.ReportPlaneBuy();
			AnalyticsManager.inst.ReportOwnerPlane(fighter);
        }
        else if (fighter == basePlane)
        {
            // Passing the base plane adds nothing. It writes the field directly, so no property
            // logic runs.
            isFinishBuy = true;
        }
    }

    public System.Collections.Generic.List<string> UnlockedFighters
    {
        get
        {
            return unlockedFighters;
        }

        private set
        {
            unlockedFighters = value;
        }
    }

    /// <summary>
    /// Only a fighter that is newly unlocked triggers the early-unlock achievement check; repeats
    /// are ignored.
    /// </summary>
    public void AddUnlockedFighters(string fighter)
    {
        if (!unlockedFighters.Contains(fighter))
        {
            unlockedFighters.Add(fighter);
            Messenger.Broadcast("ReportEarlyUnlockAchievement");
        }
    }

    public float TotleFlyTime
    {
        get
        {
            return totleFlyTimes;
        }

        set
        {
            // A negative total is stored as 0. Every assignment, including those made during load
            // and reset, sends ReportFlyTimeAchievement with the stored value.
            totleFlyTimes = value >= 0 ? value : 0;
            Messenger<float>.Broadcast("ReportFlyTimeAchievement", totleFlyTimes);
        }
    }

    public string LastDailyRewardDate
    {
        get
        {
            return lastDailyRewardDate;
        }

        set
        {
            lastDailyRewardDate = value;
        }
    }

    System.Collections.Generic.List<string> ownerMissiles = new System.Collections.Generic.List<string>();
    System.Collections.Generic.Dictionary<string, int> ownerMissileCounts = new System.Collections.Generic.Dictionary<string, int>();

    public System.Collections.Generic.List<string> OwnerMissiles
    {
        get
        {
            return ownerMissiles;
        }

        private set
        {
            ownerMissiles = value;
        }
    }

    public string CurrentMissile
    {
        get
        {
            // Reading this property can change state: if the stored missile is no longer owned,
            // the getter switches to baseMissile and returns it.
            if (ownerMissiles.Contains(currentMissile))
            {
                return currentMissile;
            }
            else
            {
                currentMissile = baseMissile;
                return currentMissile;
            }            
        }

        set
        {
            // An unowned value selects baseMissile instead of being ignored, which differs from
            // how CurrentFighter behaves.
            if (ownerMissiles.Contains(value))
            {
                currentMissile = value;
            } 
            else
            {
                currentMissile = baseMissile;
            }
        }
    }

    /// <summary>
    /// Adds rounds to a missile and registers it as owned if it is new. Both branches update the
    /// count in the same way; they differ only in the list add. For example, an owned V31 at 20
    /// plus 15 gives 35. Every call reports a missile buy to analytics, whatever the count.
    /// </summary>
    public void AddOwnerMissiles(string missile, int count)
    {
        if (OwnerMissiles.Contains(missile))
        {
            if (OwnerMissileCounts.ContainsKey(missile))
            {
                OwnerMissileCounts[missile] += count;
            }
            else
            {
                OwnerMissileCounts.Add(missile, count);
            }
        }
        else
        {
            OwnerMissiles.Add(missile);
            if (OwnerMissileCounts.ContainsKey(missile))
            {
                OwnerMissileCounts[missile] += count;
            }
            else
            {
                OwnerMissileCounts.Add(missile, count);
            }
        }
        AnalyticsManager.inst.ReportMissileBuy();
    }

    /// <summary>
    /// Unlike AddOwnerMissiles, this method overwrites the count when the missile is the one in
    /// currentMissile, and adds to the count otherwise. With currentMissile V31 at 20, passing 5
    /// leaves 5; for another owned missile at 3, passing 5 gives 8.
    /// </summary>
    public void SetOwnerMissiles(string missile, int count)
    {        
        if (!OwnerMissiles.Contains(missile))
        {
            OwnerMissiles.Add(missile);
        }
        // This compares with the currentMissile field directly, without the fallback that the
        // CurrentMissile getter applies.
        if (ownerMissileCounts.ContainsKey(missile) && missile != currentMissile)
        {
            ownerMissileCounts[missile] += count;
        }
        else if (ownerMissileCounts.ContainsKey(missile) && missile == currentMissile)
        {
            ownerMissileCounts[missile] = count;
        }
        else
        {
            ownerMissileCounts.Add(missile, count);
        }
        // A missile other than the base one is removed from both the list and the counts once its
        // count reaches 0 or below. The base missile stays even at 0, which matches the 0 that
        // ResetUserProfile gives it.
        if (ownerMissileCounts[missile] <= 0 && missile != baseMissile)
        {
            ownerMissileCounts.Remove(missile);
            OwnerMissiles.Remove(missile);
        }
    }

    /// <summary>
    /// Removes a missile from both collections regardless of its count and sends no analytics
    /// report. Unlike SetOwnerMissiles, it will also remove the base missile.
    /// </summary>
    public void RemoveOwnerMissiles(string missile)
    {
        if (OwnerMissiles.Contains(missile))
        {
            OwnerMissiles.Remove(missile);
        }
        if (OwnerMissileCounts.ContainsKey(missile))
        {
            OwnerMissileCounts.Remove(missile);
        }
    }

    public System.Collections.Generic.Dictionary<string, int> OwnerMissileCounts
    {
        get
        {
            return ownerMissileCounts;
        }

        private set
        {
            ownerMissileCounts= value;
        }
    }

    System.Collections.Generic.List<string> ownerCannons = new System.Collections.Generic.List<string>();
    System.Collections.Generic.Dictionary<string, int> ownerCannonCounts = new System.Collections.Generic.Dictionary<string, int>();

    public System.Collections.Generic.List<string> OwnerCannons
    {
        get
        {
            return ownerCannons;
        }

        private set
        {
            ownerCannons = value;
        }
    }

    public string CurrentCannon
    {
        get
        {
            // Like CurrentMissile, reading this property can reset an unowned selection to
            // baseCannon.
            if (ownerCannons.Contains(currentCannon))
            {
                return currentCannon;
            }
            else
            {
                currentCannon = baseCannon;
                return currentCannon;
            }
        }

        set
        {
            if (ownerCannons.Contains(value))
            {
                currentCannon = value;
            }
            else
            {
                currentCannon = baseCannon;
            }
        }
    }

    /// <summary>
    /// Cannon counterpart of AddOwnerMissiles. It registers the cannon if it is new, adds to the
    /// count or creates it, and reports a cannon buy to analytics on every call.
    /// </summary>
    public void AddOwnerCannons(string cannon, int count)
    {
        if (OwnerCannons.Contains(cannon))
        {
            if (OwnerCannonCounts.ContainsKey(cannon))
            {
                OwnerCannonCounts[cannon] += count;
            }
            else
            {
                OwnerCannonCounts.Add(cannon, count);
            }
        }
        else
        {
            OwnerCannons.Add(cannon);
            if (OwnerCannonCounts.ContainsKey(cannon))
            {
                OwnerCannonCounts[cannon] += count;
            }
            else
            {
                OwnerCannonCounts.Add(cannon, count);
            }
        }
        AnalyticsManager.inst.ReportCannonBuy();
    }

    /// <summary>
    /// Cannon counterpart of SetOwnerMissiles. It overwrites the count for the cannon in the
    /// currentCannon field and adds to the count for any other cannon. A cannon other than the base
    /// one is removed once its count falls to 0 or below.
    /// </summary>
    public void SetOwnerCannons(string cannon, int count)
    {
        if (!OwnerCannons.Contains(cannon))
        {
            OwnerCannons.Add(cannon);
        }
        if (ownerCannonCounts.ContainsKey(cannon) && cannon != currentCannon)
        {
            ownerCannonCounts[cannon] += count;
        }
        else if (ownerCannonCounts.ContainsKey(cannon) && cannon == currentCannon)
        {
            ownerCannonCounts[cannon] = count;
        }
        else
        {
            ownerCannonCounts.Add(cannon, count);
        }
        if (ownerCannonCounts[cannon] <= 0 && cannon != baseCannon)
        {
            ownerCannonCounts.Remove(cannon);
            OwnerCannons.Remove(cannon);
        }
    }


    /// <summary>
    /// Removes the cannon from both collections whatever its count, and it can remove the base
    /// cannon as well.
    /// </summary>
    public void RemoveOwnerCannons(string cannon)
    {
        if (OwnerCannons.Contains(cannon))
        {
            OwnerCannons.Remove(cannon);
        }
        if (OwnerCannonCounts.ContainsKey(cannon))
        {
            OwnerCannonCounts.Remove(cannon);
        }
    }

    public System.Collections.Generic.Dictionary<string, int> OwnerCannonCounts
    {
        get
        {
            return ownerCannonCounts;
        }

        private set
        {
            ownerCannonCounts = value;
        }
    }

    /// <summary>
    /// Sets a tech level on an owned fighter. The level must not exceed the length of that plane's
    /// tech tree array in DataManager, and fighters without a tech table are ignored. The indexer
    /// assignment adds the tech if the table doesn't have it yet.
    /// </summary>
    public void AddOwnerTechs(string fighter, string tech, int level)
    {
        if (OwnerTechs.ContainsKey(fighter) && level <= DataManager.Planes[fighter].trees.Length)
        {
            OwnerTechs[fighter][tech] = level;
            AnalyticsManager.inst.ReportUpgradeTech();
        }
    }

    System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>> ownerTechs =
        new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>>();

    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>> OwnerTechs
    {
        get
        {
            return ownerTechs;
        }

        private set
        {
            ownerTechs = value;
        }
    }

    System.Collections.Generic.Dictionary<string, int> ownerProps = new System.Collections.Generic.Dictionary<string, int>();

    public System.Collections.Generic.Dictionary<string, int> OwnerProps
    {
        get
        {
            return ownerProps;
        }

        private set
        {
            ownerProps = value;
        }
    }

    /// <summary>
    /// Changes the count of a prop already in OwnerProps by the given amount and clamps it at 0, so
    /// 2 plus -5 gives 0. Unknown prop names are ignored, so only props created by ResetUserProfile
    /// or loaded from the save can change.
    /// </summary>
    public void AddOwnerProp(string prop, int game)
    {
        if (OwnerProps.ContainsKey(prop))
        {
            OwnerProps[prop] += game;
            if (OwnerProps[prop] < 0)
            {
                OwnerProps[prop] = 0;
            }
        }
    }

    /// <summary>
    /// Each positive prop count drops by 1, and a count of zero stays at 0.
    /// </summary>
    public void ReduceOwnerProp()
    {
        // The keys are copied first because assigning through the dictionary's indexer while
        // enumerating its Keys collection would invalidate the enumerator.
        var ownerPropNames = new System.Collections.Generic.List<string>(ownerProps.Keys);
        for (int i = 0; i < ownerPropNames.Count; i++)
        {
            if (ownerProps[ownerPropNames[i]] > 0)
            {
                ownerProps[ownerPropNames[i]]--;
            }
        }
    }

    System.Collections.Generic.List<string> completedFighters = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> CompletedFighters
    {
        get
        {
            return completedFighters;
        }

        private set
        {
            completedFighters = value;
        }
    }

    /// <summary>
    /// A fighter is counted once; the first addition broadcasts the new total of completed
    /// fighters.
    /// </summary>
    public void AddCompleteFighters(string fighter)
    {
        if (!CompletedFighters.Contains(fighter))
        {
            CompletedFighters.Add(fighter);
            Messenger<int>.Broadcast("ReportCompleteTech", CompletedFighters.Count);
        }
    }

    string vsStartTime = string.Empty;

    public string VSStartTime
    {
        get
        {
            return vsStartTime;
        }

        set
        {
            vsStartTime = value;
        }
    }

    public int TempVSRating
    {
        get
        {
            return tempVSRating;
        }

        // Every assignment, even one that repeats the current value, rebuilds the VS point reward
        // and the task selector through two broadcasts.
        set
        {
            tempVSRating = value;
            Messenger.Broadcast("InitVSPointReward");
            Messenger<bool>.Broadcast("InitTaskSelector", false);
        }
    }

    public int VsRatingAwardCount
    {
        get
        {
            return vsRatingAwardCount;
        }

        set
        {
            vsRatingAwardCount = value;
        }
    }

    public int RepairPlaneTimes
    {
        get
        {
            return repairPlaneTimes;
        }

        set
        {
            repairPlaneTimes = value;            
            Messenger<int>.Broadcast("ReportPlaneRepair", repairPlaneTimes);
        }
    }

    public int VSRating
    {
        get
        {
            return vsRating;
        }

        set
        {
            // A negative rating is stored as 0. Rank only moves up here: it is raised when the
            // rating maps to a higher rank, and a falling rating leaves it unchanged.
            vsRating = value >= 0 ? value : 0;
            int preRank = VsRatingToRank(vsRating);
            if (preRank > Rank)
            {
               Rank = preRank;
            }
        }
    }

    //分段递进
    public int[] experiences =
    {
        0,
        110,
        290,
        550,
        900,

        1350,
        1910,
        2590,
        3400,
        4350,

        5450,
        6710,
        8140,
        9750,
        11550,

        13550,
        15760,
        18190,
        20850,
        23750,

        26900,
        30310,
        33990,
        37950,
        42200,

        46750,
        51610,
        56790,
        62300,
        68150,

        74350,
        80910,
        87840,
        95150,
        102850,

        110950,
        119460,
        128390,
        137750,
        147550,

        157800,
        168510,
        179690,
        191350,
        203500,

        216150,
        229310,
        242990,
        257200,
        271950,

        287250,
        303110,
        319540,
        336550,
        354150,

        372350,
        391160,
        410590,
        430650,
        451350,

        int.MaxValue
    };


    public int Experience
    {
        get
        {
            return experience;
        }

        set
        {
            // A negative total is stored as 0. newLevel ends as the index of the first threshold
            // above the total, and the int.MaxValue entry at the end of experiences stops the scan
            // for any smaller total.
            experience = value >= 0 ? value : 0;
            int newLevel = 0;
            for (; newLevel < experiences.Length; newLevel++)
            {
                if (experience < experiences[newLevel])
                {
                    break;
                }
            }

            int oldLevel = Level;
            // Raises Level one step at a time so that each step passes through the Level setter.
            // With a total of 300 and Level 1, the scan stops at 550 and newLevel is 3. The passes
            // then raise Level to 2 (300 ≥ 110), then to 3 (300 ≥ 290), and stop (300 < 550).
            // Level never goes past DataManager.maxLevel and never goes down here.
            for (int i = 0; i < newLevel + 1 - oldLevel; i++)
            {
                if (Level < DataManager.maxLevel)
                {
                    if (experience >= experiences[Level])
                    {
                        Level++;
                    }
                }
            }
        }
    }


    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
            // A value of 1 or less is stored without side effects. A higher value broadcasts the
            // level-up events and adds 3 gold straight to the field, which skips AddGold and its
            // UpdateMoney event. Assigning the same level again triggers this as well.
            if (level > 1)
            {
                Messenger<int>.Broadcast("ReportLevelUpAchievement", value);
                Messenger<string>.Broadcast("PopLevelup", value.ToString());
                gold += 3;
            }
        }
    }

    public int Rank
    {
        get
        {
            return rank;
        }

        set
        {
            rank = value;
            // Ranks of 1 and above are reported to the achievement listeners, while 0 is stored
            // without a report.
            if (rank >= 1)
            {
                Messenger<int>.Broadcast("ReportRankAchievement", rank);
            }
        }
    }

    public int Gold
    {
        get
        {
            return gold;
        }

        // Outside callers change gold only through AddGold, Consume or AddPrice. This private
        // setter sends no UpdateMoney event.
        private set
        {
            gold = value;
        }
    }

    /// <summary>
    /// Applies a signed change only if the balance stays at 0 or above. With 10 gold, -12 returns
    /// false and leaves 10, while -10 returns true and leaves 0. Zero returns true without
    /// broadcasting UpdateMoney.
    /// </summary>
    public bool AddGold(int value)
    {        
        if (value == 0) return true;
        if (gold+value < 0)
        {
            return false;
        }
        gold += value;
        Messenger.Broadcast("UpdateMoney");
        return true;
    }

    public int Credit
    {
        get
        {
            return credit;
        }

        private set
        {
            credit = value;
        }
    }

    /// <summary>
    /// Follows the same rule as AddGold, applied to credit.
    /// </summary>
    public bool AddCredit(int value)
    {
        if (value == 0) return true;
        if (credit+value < 0)
        {
            return false;
        }
        credit += value;
        Messenger.Broadcast("UpdateMoney");
        return true;
    }

    /// <summary>
    /// Charges a price in gold when it has a gold part, otherwise in credit, so a price with both
    /// parts charges only the gold. On refusal, moreMoney names the currency that ran short
    /// (MoreGold or MoreSilver) and the method returns false. On success it is MoreMoney.Null. A
    /// price with both parts zero returns false with Null.
    /// </summary>
    public bool Consume(Price price, ref MoreMoney moreMoney)
    {
        if (price.gold != 0)
        {
            int preGold = Gold;
            if (AddGold(-price.gold))
            {
                // With a nonzero amount, a successful AddGold changes the balance. The
                // reset-and-quit branch therefore runs only if Gold still reads the same value as
                // before the call.
                if (preGold == Gold)
                {
                    MonoSingleton<UserProfile>.inst.ResetUserProfile();
                    UnityEngine.Application.Quit();
                    return false;
                }
                moreMoney = MoreMoney.Null;
                return true;
            }
            moreMoney = MoreMoney.MoreGold;
            return false;
        }
        else if (price.credit != 0)
        {
            int preCredit = Credit;
            if (AddCredit(-price.credit))
            {
                // In the credit path, the reset and the quit request are followed by a return of
                // true.
                if (preCredit == Credit)
                {
                    MonoSingleton<UserProfile>.inst.ResetUserProfile();
                    UnityEngine.Application.Quit();
                }
                moreMoney = MoreMoney.Null;
                return true;
            }
            moreMoney = MoreMoney.MoreSilver;
            return false;
        }
        moreMoney = MoreMoney.Null;
        return false;
    }

    /// <summary>
    /// Adds both parts of a price, and each part is applied or refused on its own. A negative part
    /// that would overdraw one currency is skipped while the other part still applies.
    /// </summary>
    public void AddPrice(Price price)
    {
        AddGold(price.gold);
        AddCredit(price.credit);
    }

    public int NumberOfBuyMissile
    {
        get
        {
            return numberOfBuyMissile;
        }

        set
        {
            numberOfBuyMissile = value;
            // Both counters are sent together whenever either changes, so listeners always get the
            // cannon and missile totals as a pair.
            Messenger<int, int>.Broadcast("ReportWeaponBuyAchievement", numberOfBuyCannon, numberOfBuyMissile);
        }
    }

    public int NumberOfBuyCannon
    {
        get
        {
            return numberOfBuyCannon;
        }

        set
        {
            numberOfBuyCannon = value;
            Messenger<int, int>.Broadcast("ReportWeaponBuyAchievement", numberOfBuyCannon, numberOfBuyMissile);
        }
    }

    public int TotlePlaySingleGames
    {
        get
        {
            return totlePlaySingleGames;
        }

        set
        {
            // Like the other play and kill counters, this clamps negative values to 0.
            totlePlaySingleGames = value >= 0 ? value : 0;
        }
    }

    public int MaxCompletedWaveOfSingle
    {
        get
        {
            return maxCompletedWaveOfSingle;
        }

        set
        {
            // This stores any non-negative value rather than keeping a running maximum, and the
            // wave achievement broadcast goes out on every assignment.
            maxCompletedWaveOfSingle = value >= 0 ? value : 0;
            Messenger<int>.Broadcast("ReportWaveAchievement", maxCompletedWaveOfSingle);
        }
    }

    public int TotlePlayCoopGames
    {
        get
        {
            return totlePlayCoopGames;
        }

        set
        {
            totlePlayCoopGames = value >= 0 ? value : 0;
        }
    }

    public int MaxCompleteWaveOfCoop
    {
        get
        {
            return maxCompleteWaveOfCoop;
        }

        set
        {
            // Follows the same rule as MaxCompletedWaveOfSingle, applied to coop waves.
            maxCompleteWaveOfCoop = value >= 0 ? value : 0;
            Messenger<int>.Broadcast("ReportCoopWaveAchievement", maxCompleteWaveOfCoop);
        }
    }


    public int TotlePlay1V1Games
    {
        get
        {
            return totlePlay1V1Games;
        }

        set
        {
            totlePlay1V1Games = value >= 0 ? value : 0;
        }
    }

    public int TotlePlay2V2Games
    {
        get
        {
            return totlePlay2V2Games;
        }

        set
        {
            totlePlay2V2Games = value >= 0 ? value : 0;
        }
    }

    public int Win1V1Games
    {
        get
        {
            return win1V1Games;
        }

        set
        {
            win1V1Games = (value >= 0) ? value : 0;
            // Listeners get the combined 1v1 and 2v2 win total; for example, 4 and 3 give 7.
            Messenger<int>.Broadcast("ReportWinAchievement", Win1V1Games + Win2V2Games);
        }
    }

    public int Win2V2Games
    {
        get
        {
            return win2V2Games;
        }

        set
        {
            win2V2Games = (value >= 0) ? value : 0;
            Messenger<int>.Broadcast("ReportWinAchievement", Win1V1Games + Win2V2Games);
        }
    }

    public int KillsPlayerInBattle
    {
        get
        {
            return killsPlayerInBattle;
        }

        set
        {
            killsPlayerInBattle = value >= 0 ? value : 0;
        }
    }

    System.Collections.Generic.Dictionary<string, int> fighterKillsPlayerInBattle = new System.Collections.Generic.Dictionary<string, int>();

    public System.Collections.Generic.Dictionary<string, int> FighterKillsPlayerInBattle
    {
        get
        {
            return fighterKillsPlayerInBattle;
        }

        private set
        {
            fighterKillsPlayerInBattle = value;
        }
    }

    /// <summary>
    /// Creates the entry on first use, unlike AddFighterKillsNpc, which only updates planes that
    /// are already listed.
    /// </summary>
    public void AddFighterKillsPlayerInBattle(string planeName, int num)
    {
        if (fighterKillsPlayerInBattle.ContainsKey(planeName))
        {
            fighterKillsPlayerInBattle[planeName] += num;
        }
        else
        {
            fighterKillsPlayerInBattle.Add(planeName, num);
        }
    }

    System.Collections.Generic.Dictionary<string, float> fighterDurability = new System.Collections.Generic.Dictionary<string, float>();

    public System.Collections.Generic.Dictionary<string, float> FighterDurability
    {
        get
        {
            return fighterDurability;
        }

        private set
        {
            fighterDurability = value;
        }
    }

    /// <summary>
    /// Changes an existing plane's durability and keeps it between 0 and the plane's maximum from
    /// DataManager. With a maximum of 100, 90 plus 25 stores 100 and 10 minus 30 stores 0. Planes
    /// that aren't in fighterDurability are ignored.
    /// </summary>
    public void AddFighterDurability(string planeName, float num)
    {
        if (fighterDurability.ContainsKey(planeName))
        {
            fighterDurability[planeName] += num;
            if (fighterDurability[planeName] < 0)
            {
                fighterDurability[planeName] = 0;
            }
            if (fighterDurability[planeName] > DataManager.Planes[planeName].durability)
            {
                fighterDurability[planeName] = DataManager.Planes[planeName].durability;
            }
        }
    }

    /// <summary>
    /// Refills a listed plane to its full durability from DataManager.
    /// </summary>
    public void AddFighterDurability(string planeName)
    {
        if (fighterDurability.ContainsKey(planeName))
        {
            fighterDurability[planeName] = DataManager.Planes[planeName].durability;
        }        
    }

    public int KillsNpc
    {
        get
        {
            return killsNpc;
        }

        set
        {
            killsNpc = value >= 0 ? value : 0;
        }
    }

    System.Collections.Generic.Dictionary<string, int> fighterKillsNpc = new System.Collections.Generic.Dictionary<string, int>();

    public System.Collections.Generic.Dictionary<string, int> FighterKillsNpc
    {
        get
        {
            return fighterKillsNpc;
        }

        private set
        {
            fighterKillsNpc = value;
        }
    }

    /// <summary>
    /// Reads the stored value directly, so a plane missing from fighterDurability makes the
    /// dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public float Durability(string planeName)
    {
        return fighterDurability[planeName];
    }

    /// <summary>
    /// Planes without an entry are ignored. ResetUserProfile and SetUserProfile create the entries.
    /// </summary>
    public void AddFighterKillsNpc(string planeName, int num)
    {
        if (fighterKillsNpc.ContainsKey(planeName))
        {
            fighterKillsNpc[planeName] += num;
        }
    }

    System.Collections.Generic.List<string> achievements = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> Achievements
    {
        get
        {
            return achievements;
        }

        private set
        {
            achievements = value;
        }
    }

    /// <summary>
    /// Records an achievement once. The first time, it reports the achievement to GKSessionHelper
    /// as 100 percent under achievementPrefix plus the id. It also shows a notification with the
    /// name and explanation from DataManager, broadcasts the id, refreshes the task selector and
    /// pays the reward through AddPrice. Repeat ids do nothing, so the reward is paid at most once
    /// while the id stays in the list.
    /// </summary>
    public void AddAchievements(string value)
    {
        if (!achievements.Contains(value))
        {
            achievements.Add(value);
            GKSessionHelper.inst.ReportAchievement(achievementPrefix + value, 100f);
            GKAchievementNotification.popAchievement(
                DataManager.Achievements[value].achievementName,
                DataManager.Achievements[value].achievementExplanation);
            Messenger<string>.Broadcast("PopAchievement", value);
            Messenger<bool>.Broadcast("InitTaskSelector", false);
            AddPrice(DataManager.Achievements[value].reward);
        }
    }

    public int DailyAwardCount
    {
        get
        {
            return dailyAwardCount;
        }

        set
        {
            dailyAwardCount = value;
        }
    }

    System.Collections.Generic.List<string> transactions = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<string> Transactions
    {
        get
        {
            return transactions;
        }

        set
        {
            transactions = value;
        }
    }

    /// <summary>
    /// Start replaces the IOS default with ANDROID, and also replaces the device type and version
    /// defaults below.
    /// </summary>
    string deviceName = PlatformType.IOS.ToString();

    public string DeviceName
    {
        get
        {
            return deviceName;
        }

        set
        {
            deviceName = value;
        }
    }

    string deviceToken = string.Empty;

    public string DeviceToken
    {
        get
        {
            return deviceToken;
        }

        set
        {
            deviceToken = value;
        }
    }

    string deviceType = "iphone";

    public string DeviceType
    {
        get
        {
            return deviceType;
        }

        set
        {
            deviceType = value;
        }
    }



    /// <summary>
    /// Computed from the local clock on every read and cached in lastPlayTime. Only the whole-hour
    /// part of the UTC offset is used, so +5:30 shows as +5, giving text like yyyy-MM-dd HH:mm:ss
    /// GTM +5. A negative offset keeps its own minus sign, for example GTM -3.
    /// </summary>
    public string LastPlayTime
    {
        get
        {
            System.DateTime time = System.DateTime.Now;
            int zone = System.TimeZone.CurrentTimeZone.GetUtcOffset(time).Hours;
            lastPlayTime = time.ToString("yyyy-MM-dd HH:mm:ss") + " GTM " + (zone >= 0 ? "+" : string.Empty) + zone;
            return lastPlayTime;
        }
    }


    string version = "1.6";

    string weaponPackTime = string.Empty;

    /// <summary>
    /// The string form is what gets saved; SetUserProfile also parses it into WeaponPackDateTime.
    /// </summary>
    public string WeaponPackTime
    {
        get
        {
            return weaponPackTime;
        }

        set
        {
            weaponPackTime = value;
        }
    }
    string planePackTime = string.Empty;

    public string PlanePackTime
    {
        get
        {
            return planePackTime;
        }

        set
        {
            planePackTime = value;
        }
    }

    /// <summary>
    /// SetUserProfile clears this when a loaded kill or durability table had no EA entry.
    /// LoadUserProfile then checks the digest without those added entries and sets the flag back to
    /// true.
    /// </summary>
    bool needCheck = true;

    /// <summary>
    /// Builds one string from ownership, selections, weapon counts, tech levels, ratings,
    /// currencies and statistics in a fixed order, and hashes it with Utils.Md5Sum. Dictionary
    /// entries are appended as key and value run together, so V31 with 20 becomes V3120. Values not
    /// appended here, such as the volumes, alias, props, durability, achievements, transactions and
    /// tutorial flags, do not affect the result.
    /// </summary>
    string GetUserProfileMd5(string oldRandomCode)
    {
        System.Text.StringBuilder rawData = new System.Text.StringBuilder();
        rawData.Append(currentAvatar);
        foreach (string avatar in ownerAvatars)
        {
            rawData.Append(avatar);
        }
        rawData.Append(currentFighter);
        foreach (string fighter in ownerFighters)
        {
            rawData.Append(fighter);
        }
        foreach (string fighter in unlockedFighters)
        {
            rawData.Append(fighter);
        }
        rawData.Append(currentMissile);
        foreach (string missile in ownerMissiles)
        {
            rawData.Append(missile);
        }
        foreach (System.Collections.Generic.KeyValuePair<string, int> missile in ownerMissileCounts)
        {
            rawData.Append(missile.Key + missile.Value);
        }
        rawData.Append(currentCannon);
        foreach (string cannon in ownerCannons)
        {
            rawData.Append(cannon);
        }
        foreach (System.Collections.Generic.KeyValuePair<string, int> cannon in ownerCannonCounts)
        {
            rawData.Append(cannon.Key + cannon.Value);
        }
        foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, int>> techs in ownerTechs)
        {
            rawData.Append(techs.Key);
            foreach (System.Collections.Generic.KeyValuePair<string, int> tech in techs.Value)
            {
                rawData.Append(tech.Key + tech.Value);
            }
        }
        rawData.Append(vsRating);
        rawData.Append(experience);
        rawData.Append(level);
        rawData.Append(rank);
        rawData.Append(gold);
        rawData.Append(credit);
        rawData.Append(numberOfBuyCannon);
        rawData.Append(numberOfBuyMissile);
        rawData.Append(totlePlaySingleGames);
        rawData.Append(totlePlayCoopGames);
        rawData.Append(totlePlay1V1Games);
        rawData.Append(totlePlay2V2Games);
        rawData.Append(maxCompletedWaveOfSingle);
        rawData.Append(maxCompleteWaveOfCoop);
        rawData.Append(win1V1Games);
        rawData.Append(win2V2Games);
        rawData.Append(killsPlayerInBattle);
        rawData.Append(killsNpc);
        foreach (System.Collections.Generic.KeyValuePair<string, int> fighter in fighterKillsPlayerInBattle)
        {
            rawData.Append(fighter.Key + fighter.Value);
        }
        foreach (System.Collections.Generic.KeyValuePair<string, int> fighter in fighterKillsNpc)
        {
            rawData.Append(fighter.Key + fighter.Value);
        }
        // An empty argument selects this run's randomCode. LoadUserProfile passes the code saved
        // with the file instead, because the stored digest was made with that code.
        if (oldRandomCode.Length == 0)
        {
            rawData.Append(randomCode);
        } 
        else
        {
            rawData.Append(oldRandomCode);
        }
        return Utils.Md5Sum(rawData.ToString());
    }

    /// <summary>
    /// OnApplicationPause(true) reaches this through UploadUserProfile and SaveUserProfile, so the
    /// digest matches the values at the moment the app went to the background.
    /// </summary>
    void SetUserProfileMd5()
    {
        md5Code = GetUserProfileMd5(string.Empty);
    }

    /// <summary>
    /// Recomputes the digest with this run's randomCode. Any difference from md5Code resets the
    /// profile, asks the application to quit and returns true.
    /// </summary>
    bool isDataCracked()
    {
        if (md5Code != GetUserProfileMd5(string.Empty))
        {
            UnityEngine.Debug.LogWarning("isDataCracked");
            ResetUserProfile();
            UnityEngine.Application.Quit();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Load-time check that compares against the digest made with the saved file's random code. On
    /// a match, md5Code is restamped with this run's code so that later checks without an argument
    /// agree. A mismatch only returns true, and the caller turns it into an exception and a reset.
    /// </summary>
    bool isDataCracked(string oldRandomCode)
    {
        if (md5Code != GetUserProfileMd5(oldRandomCode))
        {
            return true;
        }
        md5Code = GetUserProfileMd5(string.Empty);
        return false;
    }

    void OnApplicationPause(bool isPause)
    {
        // Going to the background uploads the profile, which also saves it. Coming back checks the
        // digest that this save refreshed, so only values changed between the pause and the resume
        // make the check fail.
        if (isPause)
        {
            if (isUserProfileChecked)
            {
                UploadUserProfile();
            }
        } 
        else
        {
            if (isUserProfileChecked)
            {
                isDataCracked();
            }
        }
    }

    void OnApplicationQuit()
    {
        // Quitting uploads the profile too, which saves it first.
        if (isUserProfileChecked)
        {
            UploadUserProfile();
        }
    }

    /// <summary>
    /// Rebuilds a default profile: starting settings, the base and donated items, zeroed statistics
    /// and full durability for every plane. It then stamps a digest over the result.
    /// </summary>
    public void ResetUserProfile()
    {  
        UnityEngine.Debug.Log("ResetUserProfile");
        PlayerPrefsManager.DeleteAllKey();
        // Clearing the flag makes the SaveUserProfile call at the end return without writing, and
        // it stops pause and quit uploads until the flag is true again.
        isUserProfileChecked = false;
        isCreateProfile = true;
        SoundVolume = 0.5f;
        MusicVolume = 0.5f;
        SoundOn = true;
        MusicOn = true;
        Control = ControlType.ACCELERATION;
        IsNewer = true;
        IsFinishTrain = false;
        IsFinishSingle = false;
        IsFinishBuy = false;

        IsFinishUpgradeTech = false;
        ResetTrainingData();
        // Owner lists are replaced before the matching Current setters run, because those setters
        // ignore or redirect values that aren't owned.
        OwnerAvatars = new System.Collections.Generic.List<string>() { DataManager.avatarNames[0], DataManager.avatarNames[1] };
        CurrentAvatar = DataManager.avatarNames[0];

        OwnerFighters = new System.Collections.Generic.List<string>() { basePlane };
        CurrentFighter = basePlane;
        UnlockedFighters = new System.Collections.Generic.List<string>() { basePlane };

        TotleFlyTime = 0;
        LastDailyRewardDate = string.Empty;
        lastPlayTime = string.Empty;

        OwnerMissiles = new System.Collections.Generic.List<string> { baseMissile, donatedMissile };
        // The base missile starts at 0 rounds and still stays owned, because the removal rule in
        // SetOwnerMissiles spares it; the donated missile gets DataManager's stock count.
        OwnerMissileCounts = new System.Collections.Generic.Dictionary<string, int>()
        {
            { baseMissile, 0 },
            { donatedMissile, DataManager.Missiles[donatedMissile].missileCount }
        };

        CurrentMissile = donatedMissile;

        OwnerCannons = new System.Collections.Generic.List<string> { baseCannon, donatedCannon };
        OwnerCannonCounts = new System.Collections.Generic.Dictionary<string, int>()
        {
            { baseCannon, 0 },
            { donatedCannon, DataManager.Cannons[donatedCannon].cannonCount }
        };
        CurrentCannon = donatedCannon;

        // Only the base plane gets a tech table, with every tech at level 0, which matches what
        // AddOwnerFighters builds for each bought fighter.
        System.Collections.Generic.Dictionary<string, int> startTech = new System.Collections.Generic.Dictionary<string, int>();
        foreach (Tech tech in DataManager.Planes[basePlane].techs)
        {
            startTech.Add(tech.techName, 0);
        }
        OwnerTechs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>>()
        {
            { basePlane, startTech }
        };
        OwnerProps = new System.Collections.Generic.Dictionary<string, int>
        {
            { DataManager.propNames[0], 0 },
            { DataManager.propNames[1], 0 },
            { DataManager.propNames[2], 0 }
        };

        CompletedFighters = new System.Collections.Generic.List<string>();

        TempVSRating = 0;
        VsRatingAwardCount = 0;
        RepairPlaneTimes = 0;
        VSStartTime = string.Empty;
        // VSRating may raise Rank through its own rule, but the Rank = 0 line below runs
        // afterwards, so the reset profile ends at rank 0. In the same way, Level is set to 0
        // after Experience = 0 may have raised it, and the next Experience assignment lifts it to
        // at least 1.
        VSRating = 150;
        Experience = 0;
        Level = 0;
        Rank = 0;
        // These go through the private setters, so no UpdateMoney event goes out for the starting
        // 3 gold and 1150 credit.
        Gold = 3;
        Credit = 1150;
        NumberOfBuyCannon = 0;
        NumberOfBuyMissile = 0;
        TotlePlaySingleGames = 0;
        TotlePlayCoopGames = 0;
        TotlePlay1V1Games = 0;
        TotlePlay2V2Games = 0;
        Win1V1Games = 0;
        Win2V2Games = 0;
        MaxCompletedWaveOfSingle = 0;
        MaxCompleteWaveOfCoop = 0;
        KillsPlayerInBattle = 0;
        KillsNpc = 0;

        FighterKillsPlayerInBattle = new System.Collections.Generic.Dictionary<string, int>();
        FighterKillsNpc = new System.Collections.Generic.Dictionary<string, int>();
        FighterDurability = new System.Collections.Generic.Dictionary<string, float>();
        // Every plane in DataManager.planeNames gets zero kills and full durability. These entries
        // are what let AddFighterKillsNpc and AddFighterDurability update the planes later.
        foreach (string fighter in DataManager.planeNames)
        {
            FighterKillsPlayerInBattle.Add(fighter, 0);
            FighterKillsNpc.Add(fighter, 0);
            FighterDurability.Add(fighter, DataManager.Planes[fighter].durability);
        }

        Achievements = new System.Collections.Generic.List<string>();        

        DailyAwardCount = 0;

        WeaponPackTime = string.Empty;
        currentWeaponPackIndex = 0;
        currentPlanePackIndex = 0;
        weaponPackBuy = false;
        planePackBuy = false;
        lastPlayTime = string.Empty;
        // md5Code is cleared and then recomputed from the new defaults, so the first resume check
        // compares against them.
        md5Code = string.Empty;

        SetUserProfileMd5();
        SaveUserProfile();
    }

    /// <summary>
    /// Restores the training loadout by assigning new collections, rather than clearing the
    /// existing ones as Awake does.
    /// </summary>
    public void ResetTrainingData()
    {
        trainingFighter = "TBF";
        trainingCannon = "G230";
        trainingMissile = "V10";

        trainingMissiles = new System.Collections.Generic.List<string>() { "V31", "V10" };
        trainingMissilesCount = new System.Collections.Generic.Dictionary<string, int>() { { "V10", int.MaxValue }, { "V31", 1000 } };

        trainingCannons = new System.Collections.Generic.List<string>() { "G230", "G245" };
        trainingCannonsCount = new System.Collections.Generic.Dictionary<string, int>() { { "G230", int.MaxValue }, { "G245", 10000 } };
    }

    public void SaveUserProfile()
    {
        // When the profile hasn't been checked, nothing is written and md5Code is left as it was.
        if (!isUserProfileChecked)
        {
            return;
        }
        string filePath = UnityEngine.Application.persistentDataPath + "/" + userId + fileName; 
        System.IO.FileStream fileStream = null;
        System.IO.BinaryWriter writer = null;
        try
        {            
            System.Collections.Generic.Dictionary<string, string> keyValuePairs = new System.Collections.Generic.Dictionary<string, string>();

            // Scalars are stored as their ToString text, and collections are stored as JSON text
            // nested inside the outer JSON object. SetUserProfile parses both forms back under the
            // same key names.
            keyValuePairs.Add("userAlias", UserAlias);
            keyValuePairs.Add("soundVolume", SoundVolume.ToString());
            keyValuePairs.Add("musicVolume", MusicVolume.ToString());
            keyValuePairs.Add("soundOn", SoundOn.ToString());
            keyValuePairs.Add("musicOn", MusicOn.ToString());
            keyValuePairs.Add("control", Control.ToString());
            keyValuePairs.Add("isNewer", IsNewer.ToString());
            keyValuePairs.Add("isFinishTrain", IsFinishTrain.ToString());
            keyValuePairs.Add("isFinishSingle", IsFinishSingle.ToString());
            keyValuePairs.Add("isFinishBuy", IsFinishBuy.ToString());
            keyValuePairs.Add("isFinishUpgradeTech", IsFinishUpgradeTech.ToString());
            keyValuePairs.Add("currentAvatar", CurrentAvatar);
            keyValuePairs.Add("ownerAvatars", JsonParse.Json.Serialize(OwnerAvatars));
            keyValuePairs.Add("currentFighter", CurrentFighter);
            keyValuePairs.Add("ownerFighters", JsonParse.Json.Serialize(OwnerFighters));
            keyValuePairs.Add("unlockedFighters", JsonParse.Json.Serialize(UnlockedFighters));
            keyValuePairs.Add("lastDailyRewardDate", LastDailyRewardDate);
            keyValuePairs.Add("totleFlyTimes", TotleFlyTime.ToString());
            keyValuePairs.Add("currentMissile", CurrentMissile);
            keyValuePairs.Add("ownerMissiles", JsonParse.Json.Serialize(OwnerMissiles));
            keyValuePairs.Add("ownerMissileCounts", JsonParse.Json.Serialize(OwnerMissileCounts));
            keyValuePairs.Add("currentCannon", CurrentCannon);
            keyValuePairs.Add("ownerCannons", JsonParse.Json.Serialize(OwnerCannons));
            keyValuePairs.Add("ownerCannonCounts", JsonParse.Json.Serialize(OwnerCannonCounts));
            // Tech names are turned into DataManager's integer ids for storage, and SetUserProfile
            // maps them back with techIntName.
            keyValuePairs.Add("ownerTechs", JsonParse.Json.Serialize(ChangeOwnerTech(OwnerTechs)));
            keyValuePairs.Add("ownerProps", JsonParse.Json.Serialize(OwnerProps));

            keyValuePairs.Add("tempVSRating", TempVSRating.ToString());
            keyValuePairs.Add("vsRatingAwardCount", VsRatingAwardCount.ToString());
            keyValuePairs.Add("repairPlaneTimes", RepairPlaneTimes.ToString());
            keyValuePairs.Add("vsStartTime", VSStartTime);
            keyValuePairs.Add("vsRating", VSRating.ToString());
            keyValuePairs.Add("experience", Experience.ToString());
            keyValuePairs.Add("level", Level.ToString());
            keyValuePairs.Add("rank", Rank.ToString());
            keyValuePairs.Add("gold", Gold.ToString());
            keyValuePairs.Add("credit", Credit.ToString());
            keyValuePairs.Add("numberOfBuyCannon", NumberOfBuyCannon.ToString());
            keyValuePairs.Add("numberOfBuyMissile", NumberOfBuyMissile.ToString());
            keyValuePairs.Add("totlePlaySingleGames", TotlePlaySingleGames.ToString());
            keyValuePairs.Add("totlePlayCoopGames", TotlePlayCoopGames.ToString());
            keyValuePairs.Add("totlePlay1V1Games", TotlePlay1V1Games.ToString());            
            keyValuePairs.Add("totlePlay2V2Games", TotlePlay2V2Games.ToString());
            keyValuePairs.Add("win1V1Games", Win1V1Games.ToString());
            keyValuePairs.Add("win2V2Games", Win2V2Games.ToString());
            keyValuePairs.Add("maxCompletedWaveOfSingle", MaxCompletedWaveOfSingle.ToString());
            keyValuePairs.Add("maxCompleteWaveOfCoop", MaxCompleteWaveOfCoop.ToString());
            keyValuePairs.Add("killsPlayerInBattle", KillsPlayerInBattle.ToString());
            keyValuePairs.Add("killsNpc", KillsNpc.ToString());
            keyValuePairs.Add("fighterKillsNpc", JsonParse.Json.Serialize(FighterKillsNpc));
            keyValuePairs.Add("fighterKillsPlayerInBattle", JsonParse.Json.Serialize(FighterKillsPlayerInBattle));
            keyValuePairs.Add("fighterDurability", JsonParse.Json.Serialize(fighterDurability));
            keyValuePairs.Add("achievements", JsonParse.Json.Serialize(Achievements));
            keyValuePairs.Add("dailyAwardCount", dailyAwardCount.ToString());
            keyValuePairs.Add("transactions", JsonParse.Json.Serialize(Transactions));
            keyValuePairs.Add("weaponPackTime", WeaponPackTime);
            keyValuePairs.Add("planePackTime", PlanePackTime);
            keyValuePairs.Add("currentWeaponPackIndex", currentWeaponPackIndex.ToString());
            keyValuePairs.Add("currentPlanePackIndex", currentPlanePackIndex.ToString());
            keyValuePairs.Add("weaponPackBuy", weaponPackBuy.ToString());
            keyValuePairs.Add("planePackBuy", planePackBuy.ToString());

            // The digest is refreshed just before it is written so that it covers exactly the
            // values in this file. randomCode goes with it because the next run's load needs that
            // code to recompute the same digest.
            SetUserProfileMd5();

            keyValuePairs.Add("md5Code", md5Code);
            keyValuePairs.Add("randomCode", randomCode);

            // FileMode.Create replaces any existing file. BinaryWriter.Write(string) writes a
            // length-prefixed string, which LoadUserProfile reads back with
            // BinaryReader.ReadString.
            fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            writer = new System.IO.BinaryWriter(fileStream);               
            string data = JsonParse.Json.Serialize(keyValuePairs);
            writer.Write(Utils.PassportEncrypt(data, AppController.inst.config.profileKey));                    

            keyValuePairs = null;            
            data = null;
        }
        catch (System.Exception e)
        {
            // A failed save is only logged. The streams are closed and set to null here, so the
            // finally block does not close them a second time.
            UnityEngine.Debug.LogWarning(e);
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }
    }

    /// <summary>
    /// Reads, decrypts and applies the saved profile for the current userId, then verifies its
    /// digest. A missing file, unparsable content, a failed parse of any value, a missing
    /// randomCode key or a digest mismatch all end in ResetUserProfile.
    /// </summary>
    public void LoadUserProfile()
    {
        UnityEngine.Debug.Log("LoadUserProfile");
        string filePath = UnityEngine.Application.persistentDataPath + "/" + userId + fileName;
        System.IO.FileInfo file = new System.IO.FileInfo(filePath);
        if (!file.Exists) 
        {
            UnityEngine.Debug.Log("File not Exit, Create new");
            ResetUserProfile();
            return;
        }
        System.IO.BinaryReader reader = null;
        System.IO.FileStream fileStream = null;
        try
		{            
            fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
            reader = new System.IO.BinaryReader(fileStream);
                        
            string content = Utils.PassportDecrypt(reader.ReadString(), AppController.inst.config.profileKey);

            // Every NUL character is removed from the decrypted text before it is parsed as JSON.
            if (content.Contains(System.Convert.ToChar(0).ToString()))
            {
                content = content.Replace(System.Convert.ToChar(0).ToString(), string.Empty);
            }

            System.Collections.Generic.Dictionary<string, object> ht = JsonParse.Json.Deserialize(content) as System.Collections.Generic.Dictionary<string, object>;                    
            if (ht == null)
            {
                throw new System.Exception("Data Cracked1");
            }
            SetUserProfile(ht);
            if (needCheck)
            {
                // The digest is checked against the random code saved with the file, not the one
                // made for this run.
                if (isDataCracked(ht["randomCode"].ToString()))
                {
                    throw new System.Exception("Data Cracked2");
                }
            }
            else
            {
                // The loaded tables lacked EA, so SetUserProfile added EA entries that the stored
                // digest never covered. They are taken out, the digest is checked against the file
                // as saved, and only then are they put back and the digest recomputed to include
                // them. Durability is not part of the digest, so its EA entry stays in place.
                int playerKillsEA;
                int npcKillsEA;
                bool hasPlayerKillsEA = FighterKillsPlayerInBattle.TryGetValue("EA", out playerKillsEA);
                bool hasNpcKillsEA = FighterKillsNpc.TryGetValue("EA", out npcKillsEA);
                FighterKillsPlayerInBattle.Remove("EA");
                FighterKillsNpc.Remove("EA");
                if (isDataCracked(ht["randomCode"].ToString()))
                {
                    throw new System.Exception("Data Cracked2");
                }
                if (hasPlayerKillsEA)
                {
                    FighterKillsPlayerInBattle.Add("EA", playerKillsEA);
                }
                if (hasNpcKillsEA)
                {
                    FighterKillsNpc.Add("EA", npcKillsEA);
                }
                SetUserProfileMd5();
                // Loading a profile like this also marks the buy and tech-upgrade steps as done.
                IsFinishBuy = true;
                IsFinishUpgradeTech = true;
            }
            // Restored so that the next load runs the normal check unless SetUserProfile clears
            // the flag again.
            needCheck = true;
            content = null;
            ht = null;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogWarning(e);
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
            ResetUserProfile();
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }                
    }

    /// <summary>
    /// Deletes only the file for the current userId; the values in memory are left as they are.
    /// </summary>
    public void ClearSave()
    {
        string filePath = UnityEngine.Application.persistentDataPath + "/" + userId + fileName;
        System.IO.FileInfo file = new System.IO.FileInfo(filePath);
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Applies a profile dictionary passed in by the caller, using the same keys as the save. It
    /// then marks three tutorial steps as done, restamps the digest with this run's code and saves.
    /// Any exception during this resets the profile instead.
    /// </summary>
    public void UpdateUserProfile(System.Collections.Generic.Dictionary<string, object> ht)
    {
        UnityEngine.Debug.Log("UpdateUserProfile");
        try
        {
            SetUserProfile(ht);
            IsFinishBuy = true;
            IsFinishUpgradeTech = true;
            IsFinishSingle = true;
            SetUserProfileMd5();
            SaveUserProfile();
        }
        catch (System.Exception)
        {
            ResetUserProfile();
        }
    }

    /// <summary>
    /// Copies values from a parsed key-value dictionary into the profile. Each key is optional, and
    /// a missing one keeps the current value, except for the pack times, indices and buy flags,
    /// which fall back to defaults. Numeric text goes through int.Parse or float.Parse, whose
    /// exceptions reach the caller.
    /// </summary>
    private void SetUserProfile(System.Collections.Generic.Dictionary<string, object> ht)
    {
        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
        System.Collections.Generic.Dictionary<string, object> dictStringObject = new System.Collections.Generic.Dictionary<string, object>();
        if (ht.ContainsKey("userAlias"))
        {
            UserAlias = ht["userAlias"].ToString();
        }
        if (ht.ContainsKey("soundVolume"))
        {
            SoundVolume = float.Parse(ht["soundVolume"].ToString());
        }
        if (ht.ContainsKey("musicVolume"))
        {
            MusicVolume = float.Parse(ht["musicVolume"].ToString());
        }
        if (ht.ContainsKey("soundOn"))
        {
            // TryParse writes false into the field when it fails, and the property is then set to
            // the default; soundOn, for instance, falls back to true.
            if (!bool.TryParse(ht["soundOn"].ToString(), out soundOn))
            {
                SoundOn = true;
            }
        }
        if (ht.ContainsKey("musicOn"))
        {
            if (!bool.TryParse(ht["musicOn"].ToString(), out musicOn))
            {
                MusicOn = true;
            }
        }
        if (ht.ContainsKey("control"))
        {
            // Enum.Parse ignores case here and throws for a name that ControlType doesn't define.
            Control = (ControlType)System.Enum.Parse(typeof(ControlType),ht["control"].ToString(), true);
        }
        if (ht.ContainsKey("achievements"))
        {            
            list = JsonParse.Json.Deserialize(ht["achievements"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                // Achievements keeps its list instance and is cleared and refilled, while the
                // owner lists below are replaced with new instances.
                Achievements.Clear();
                foreach (object obj in list)
                {
                    Achievements.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("isNewer"))
        {
            if (!bool.TryParse(ht["isNewer"].ToString(), out isNewer))
            {
                IsNewer = true;
            }
        }
        if (ht.ContainsKey("isFinishTrain"))
        {
            if (!bool.TryParse(ht["isFinishTrain"].ToString(), out isFinishTrain))
            {
                IsFinishTrain = false;
            }
        }
        if (ht.ContainsKey("isFinishSingle"))
        {
            if (!bool.TryParse(ht["isFinishSingle"].ToString(), out isFinishSingle))
            {
                IsFinishSingle = false;
            }
        }
        if (ht.ContainsKey("isFinishBuy"))
        {
            if (!bool.TryParse(ht["isFinishBuy"].ToString(), out isFinishBuy))
            {
                IsFinishBuy = false;
            }
        }
        if (ht.ContainsKey("isFinishUpgradeTech"))
        {
            if (!bool.TryParse(ht["isFinishUpgradeTech"].ToString(), out isFinishUpgradeTech))
            {
                IsFinishUpgradeTech = false;
            }
        }
        if (ht.ContainsKey("ownerAvatars"))
        {
            list = JsonParse.Json.Deserialize(ht["ownerAvatars"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                OwnerAvatars = new System.Collections.Generic.List<string>();
                foreach (object obj in list)
                {
                    OwnerAvatars.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("currentAvatar"))
        {
            // Set after ownerAvatars so that the CurrentAvatar setter can find the saved avatar
            // among the owned ones; the fighter, missile and cannon selections below follow the
            // same order.
            CurrentAvatar = ht["currentAvatar"].ToString();
        }
        if (ht.ContainsKey("ownerFighters"))
        {
            list = JsonParse.Json.Deserialize(ht["ownerFighters"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                OwnerFighters = new System.Collections.Generic.List<string>();
                foreach (object obj in list)
                {
                    OwnerFighters.Add(obj.ToString());
                }                
            }
        }
        if (ht.ContainsKey("currentFighter"))
        {
            CurrentFighter = ht["currentFighter"].ToString();
        }
        if (ht.ContainsKey("unlockedFighters"))
        {
            list = JsonParse.Json.Deserialize(ht["unlockedFighters"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                UnlockedFighters = new System.Collections.Generic.List<string>();
                foreach (object obj in list)
                {
                    UnlockedFighters.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("lastDailyRewardDate"))
        {
            LastDailyRewardDate = ht["lastDailyRewardDate"].ToString();
        }
        if (ht.ContainsKey("totleFlyTimes"))
        {
            TotleFlyTime = float.Parse(ht["totleFlyTimes"].ToString());
        }
        if (ht.ContainsKey("ownerMissiles"))
        {
            list = JsonParse.Json.Deserialize(ht["ownerMissiles"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                OwnerMissiles = new System.Collections.Generic.List<string>();
                foreach (object obj in list)
                {
                    OwnerMissiles.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("ownerMissileCounts"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["ownerMissileCounts"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                OwnerMissileCounts = new System.Collections.Generic.Dictionary<string, int>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> missile in dictStringObject)
                {
                    OwnerMissileCounts.Add(missile.Key, int.Parse(missile.Value.ToString()));
                }
            }
        }
        if (ht.ContainsKey("currentMissile"))
        {
            CurrentMissile = ht["currentMissile"].ToString();
        }
        if (ht.ContainsKey("ownerCannons"))
        {
            list = JsonParse.Json.Deserialize(ht["ownerCannons"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                OwnerCannons = new System.Collections.Generic.List<string>();
                foreach (object obj in list)
                {
                    OwnerCannons.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("ownerCannonCounts"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["ownerCannonCounts"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                OwnerCannonCounts = new System.Collections.Generic.Dictionary<string, int>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> cannon in dictStringObject)
                {
                    OwnerCannonCounts.Add(cannon.Key, int.Parse(cannon.Value.ToString()));
                }
            }
        }
        if (ht.ContainsKey("currentCannon"))
        {
            CurrentCannon = ht["currentCannon"].ToString();
        }
        if (ht.ContainsKey("ownerTechs"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["ownerTechs"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                OwnerTechs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> techs in dictStringObject)
                {
                    // Each fighter's value must itself be a JSON object, or the cast throws. Its
                    // keys are integer tech ids, as written by ChangeOwnerTech, and are mapped
                    // back to names with DataManager.techIntName.
                    System.Collections.Generic.Dictionary<string, object> dictTech = (System.Collections.Generic.Dictionary<string, object>)techs.Value;
                    System.Collections.Generic.Dictionary<string, int> dictNewTech = new System.Collections.Generic.Dictionary<string, int>();
                    foreach(System.Collections.Generic.KeyValuePair<string, object> tech in dictTech)
                    {
                        dictNewTech.Add(DataManager.techIntName[int.Parse(tech.Key)], int.Parse(tech.Value.ToString()));
                    }
                    OwnerTechs.Add(techs.Key, dictNewTech);
                }
            }
        }

        if (ht.ContainsKey("ownerProps"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["ownerProps"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                OwnerProps = new System.Collections.Generic.Dictionary<string, int>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> prop in dictStringObject)
                {
                    OwnerProps.Add(prop.Key, int.Parse(prop.Value.ToString()));
                }
            }
        }
        if (ht.ContainsKey("tempVSRating"))
        {
            TempVSRating = int.Parse(ht["tempVSRating"].ToString());
        }
        if (ht.ContainsKey("vsRatingAwardCount"))
        {
            VsRatingAwardCount = int.Parse(ht["vsRatingAwardCount"].ToString());
        }
        if (ht.ContainsKey("repairPlaneTimes"))
        {
            RepairPlaneTimes = int.Parse(ht["repairPlaneTimes"].ToString());
        }
        if (ht.ContainsKey("vsStartTime"))
        {
            VSStartTime = ht["vsStartTime"].ToString();
            // An unparsable start time is replaced by LoadGames' gameStartTime, which is stored
            // both as a DateTime and as its string form.
            if (!System.DateTime.TryParse(VSStartTime, out VSStartDateTime))
            {
                VSStartDateTime = MonoSingleton<LoadGames>.inst.gameStartTime;
                VSStartTime = VSStartDateTime.ToString();
            }
        }
        if (ht.ContainsKey("vsRating"))
        {
            // Loaded before rank; assigning VSRating can raise Rank, and the saved rank is applied
            // right after.
            VSRating = int.Parse(ht["vsRating"].ToString());
        }
        if (ht.ContainsKey("experience"))
        {
            // Experience and level are applied before gold. The 3 gold that each Level setter step
            // adds during loading is then overwritten by the saved amount.
            Experience = int.Parse(ht["experience"].ToString());
        }
        if (ht.ContainsKey("level"))
        {
            Level = int.Parse(ht["level"].ToString());
        }

        if (ht.ContainsKey("rank"))
        {
            Rank = int.Parse(ht["rank"].ToString());
        }

        if (ht.ContainsKey("gold"))
        {
            Gold = int.Parse(ht["gold"].ToString());
        }
        if (ht.ContainsKey("credit"))
        {
            Credit = int.Parse(ht["credit"].ToString());
        }
        if (ht.ContainsKey("numberOfBuyCannon"))
        {
            NumberOfBuyCannon = int.Parse(ht["numberOfBuyCannon"].ToString());
        }
        if (ht.ContainsKey("numberOfBuyMissile"))
        {
            NumberOfBuyMissile = int.Parse(ht["numberOfBuyMissile"].ToString());
        }
        if (ht.ContainsKey("totlePlaySingleGames"))
        {
            TotlePlaySingleGames = int.Parse(ht["totlePlaySingleGames"].ToString());
        }
        if (ht.ContainsKey("totlePlayCoopGames"))
        {
            TotlePlayCoopGames = int.Parse(ht["totlePlayCoopGames"].ToString());
        }
        if (ht.ContainsKey("totlePlay1V1Games"))
        {
            TotlePlay1V1Games = int.Parse(ht["totlePlay1V1Games"].ToString());
        }
        if (ht.ContainsKey("totlePlay2V2Games"))
        {
            TotlePlay2V2Games = int.Parse(ht["totlePlay2V2Games"].ToString());
        }
        if (ht.ContainsKey("win1V1Games"))
        {
            Win1V1Games = int.Parse(ht["win1V1Games"].ToString());
        }
        if (ht.ContainsKey("win2V2Games"))
        {
            Win2V2Games = int.Parse(ht["win2V2Games"].ToString());
        }
        if (ht.ContainsKey("maxCompletedWaveOfSingle"))
        {
            MaxCompletedWaveOfSingle = int.Parse(ht["maxCompletedWaveOfSingle"].ToString());
        }
        if (ht.ContainsKey("maxCompleteWaveOfCoop"))
        {
            MaxCompleteWaveOfCoop = int.Parse(ht["maxCompleteWaveOfCoop"].ToString());
        }
        if (ht.ContainsKey("killsPlayerInBattle"))
        {
            KillsPlayerInBattle = int.Parse(ht["killsPlayerInBattle"].ToString());
        }
        if (ht.ContainsKey("killsNpc"))
        {
            KillsNpc = int.Parse(ht["killsNpc"].ToString());
        }

        if (ht.ContainsKey("fighterKillsPlayerInBattle"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["fighterKillsPlayerInBattle"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                FighterKillsPlayerInBattle = new System.Collections.Generic.Dictionary<string, int>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> fighter in dictStringObject)
                {
                    FighterKillsPlayerInBattle.Add(fighter.Key, int.Parse(fighter.Value.ToString()));
                }
                // A table saved without an EA entry gets EA with 0 kills, and needCheck is
                // cleared, which tells LoadUserProfile to verify the digest without the added
                // entries.
                if (!FighterKillsPlayerInBattle.ContainsKey("EA"))
                {
                    FighterKillsPlayerInBattle.Add("EA", 0);
                    needCheck = false;
                }
            }
        }

        if (ht.ContainsKey("fighterKillsNpc"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["fighterKillsNpc"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject!= null)
            {
                FighterKillsNpc = new System.Collections.Generic.Dictionary<string, int>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> fighter in dictStringObject)
                {
                    FighterKillsNpc.Add(fighter.Key, int.Parse(fighter.Value.ToString()));
                }
                if (!FighterKillsNpc.ContainsKey("EA"))
                {
                    FighterKillsNpc.Add("EA", 0);
                    needCheck = false;
                }
            }
        }

        if (ht.ContainsKey("fighterDurability"))
        {
            dictStringObject = JsonParse.Json.Deserialize(ht["fighterDurability"].ToString()) as System.Collections.Generic.Dictionary<string, object>;
            if (dictStringObject != null)
            {
                FighterDurability = new System.Collections.Generic.Dictionary<string, float>();
                foreach (System.Collections.Generic.KeyValuePair<string, object> fighter in dictStringObject)
                {
                    FighterDurability.Add(fighter.Key, float.Parse(fighter.Value.ToString()));
                }
                if (!FighterDurability.ContainsKey("EA"))
                {
                    // A missing EA durability entry starts at that plane's full durability.
                    FighterDurability.Add("EA", DataManager.Planes["EA"].durability);
                    needCheck = false;
                }
            }
        }
        // Loaded transactions are appended to the current list without clearing it first.
        if (ht.ContainsKey("transactions") && ht["transactions"] != null)
        {
            list = JsonParse.Json.Deserialize(ht["transactions"].ToString()) as System.Collections.Generic.List<object>;
            if (list != null)
            {
                foreach (object obj in list)
                {
                    transactions.Add(obj.ToString());
                }
            }
        }
        if (ht.ContainsKey("dailyAwardCount"))
        {
            DailyAwardCount = int.Parse(ht["dailyAwardCount"].ToString());
        }
        if (ht.ContainsKey("weaponPackTime"))
        {
            WeaponPackTime = ht["weaponPackTime"].ToString();
            // An unparsable or missing pack time becomes LoadGames' gameStartTime, which is stored
            // both as a DateTime and as its string form; the plane pack time below follows the
            // same rule.
            if (!System.DateTime.TryParse(WeaponPackTime, out WeaponPackDateTime))
            {
                WeaponPackDateTime = MonoSingleton<LoadGames>.inst.gameStartTime;
                WeaponPackTime = WeaponPackDateTime.ToString();
            }
        }
        else
        {
            WeaponPackDateTime = MonoSingleton<LoadGames>.inst.gameStartTime;
            WeaponPackTime = WeaponPackDateTime.ToString();
        }
        if (ht.ContainsKey("planePackTime"))
        {
            PlanePackTime = ht["planePackTime"].ToString();
            if (!System.DateTime.TryParse(PlanePackTime, out PlanePackDateTime))
            {
                PlanePackDateTime = MonoSingleton<LoadGames>.inst.gameStartTime;
                PlanePackTime = PlanePackDateTime.ToString();
            }
        }
        else
        {
            PlanePackDateTime = MonoSingleton<LoadGames>.inst.gameStartTime;
            PlanePackTime = PlanePackDateTime.ToString();
        }
        if (ht.ContainsKey("currentWeaponPackIndex"))
        {
            currentWeaponPackIndex = int.Parse(ht["currentWeaponPackIndex"].ToString());
        }
        else
        {
            currentWeaponPackIndex = 0;
        }
        if (ht.ContainsKey("currentPlanePackIndex"))
        {
            currentPlanePackIndex = int.Parse(ht["currentPlanePackIndex"].ToString());
        }
        else
        {
            currentPlanePackIndex = 0;
        }

        if (ht.ContainsKey("weaponPackBuy"))
        {
            if (!bool.TryParse(ht["weaponPackBuy"].ToString(), out weaponPackBuy))
            {
                weaponPackBuy = false;
            }
        }
        else
        {
            weaponPackBuy = false;
        }
        if (ht.ContainsKey("planePackBuy"))
        {
            if (!bool.TryParse(ht["planePackBuy"].ToString(), out planePackBuy))
            {
                planePackBuy = false;
            }
        }
        else
        {
            planePackBuy = false;
        }

        // The stored digest is taken last and is checked by the caller, not here.
        if (ht.ContainsKey("md5Code"))
        {
            md5Code = ht["md5Code"].ToString();
        }        
        ht = null;
    }

    /// <summary>
    /// Sends the profile to the server as form fields. The text of each field is also appended to
    /// rawData in the same order, and the server key is appended last before hashing, so the Md5
    /// field signs exactly the values sent.
    /// </summary>
    public void UploadUserProfile()
    {
        // Saving first also refreshes md5Code. When isUserProfileChecked is false, both the save
        // and the upload are skipped.
        SaveUserProfile();
        if (!isUserProfileChecked)
        {
            return;
        }
        string value = string.Empty;
        System.Text.StringBuilder rawData = new System.Text.StringBuilder();
        form = new UnityEngine.WWWForm();
        // AppId is sent encrypted with the server key and is signed in that encrypted form.
        string appId = Utils.PassportEncrypt(AppController.inst.config.appId, AppController.inst.config.serverKey);

        form.AddField("AppId", appId);
        rawData.Append(appId);

        form.AddField("userId", UserId);
        rawData.Append(UserId);

        form.AddField("userAlias", UserAlias);
        rawData.Append(UserAlias);

        form.AddField("deviceId", DeviceId);
        rawData.Append(DeviceId);

        form.AddField("control", Control.ToString());
        rawData.Append(Control.ToString());
        
        form.AddField("isNewer", IsNewer.ToString());
        rawData.Append(IsNewer.ToString());

        form.AddField("isFinishTrain", IsFinishTrain.ToString());
        rawData.Append(IsFinishTrain.ToString());

        form.AddField("isFinishSingle", IsFinishSingle.ToString());
        rawData.Append(IsFinishSingle.ToString());

        form.AddField("currentAvatar", CurrentAvatar);
        rawData.Append(CurrentAvatar);

        value = JsonParse.Json.Serialize(OwnerAvatars);
        form.AddField("ownerAvatars", value);
        rawData.Append(value);

        form.AddField("currentFighter", CurrentFighter);
        rawData.Append(CurrentFighter);

        value = JsonParse.Json.Serialize(OwnerFighters);
        form.AddField("ownerFighters", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(UnlockedFighters);
        form.AddField("unlockedFighters", value);
        rawData.Append(value);

        form.AddField("totleFlyTimes", TotleFlyTime.ToString());
        rawData.Append(TotleFlyTime.ToString());

        form.AddField("lastDailyRewardDate", LastDailyRewardDate);
        rawData.Append(LastDailyRewardDate);

        form.AddField("currentMissile", CurrentMissile);
        rawData.Append(CurrentMissile);

        value = JsonParse.Json.Serialize(OwnerMissiles);
        form.AddField("ownerMissiles", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(OwnerMissileCounts);
        form.AddField("ownerMissileCounts", value);
        rawData.Append(value);

        form.AddField("currentCannon", CurrentCannon);
        rawData.Append(CurrentCannon);

        value = JsonParse.Json.Serialize(OwnerCannons);
        form.AddField("ownerCannons", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(OwnerCannonCounts);
        form.AddField("ownerCannonCounts", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(ChangeOwnerTech(OwnerTechs));
        form.AddField("ownerTechs", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(OwnerProps);
        form.AddField("ownerProps", value);
        rawData.Append(value);

        form.AddField("tempVSRating", TempVSRating.ToString());
        rawData.Append(TempVSRating.ToString());

        form.AddField("vsRatingAwardCount", VsRatingAwardCount.ToString());
        rawData.Append(VsRatingAwardCount.ToString());

        form.AddField("vsStartTime", VSStartTime);
        rawData.Append(VSStartTime);

        form.AddField("vsRating", VSRating.ToString());
        rawData.Append(VSRating.ToString());

        form.AddField("experience", Experience.ToString());
        rawData.Append(Experience.ToString());

        form.AddField("level", Level.ToString());
        rawData.Append(Level.ToString());

        form.AddField("rank", Rank.ToString());
        rawData.Append(Rank.ToString());

        form.AddField("gold", Gold.ToString());
        rawData.Append(Gold.ToString());

        form.AddField("credit", Credit.ToString());
        rawData.Append(Credit.ToString());

        form.AddField("numberOfBuyCannon", NumberOfBuyCannon.ToString());
        rawData.Append(NumberOfBuyCannon.ToString());

        form.AddField("numberOfBuyMissile", NumberOfBuyMissile.ToString());
        rawData.Append(NumberOfBuyMissile.ToString());

        form.AddField("totlePlaySingleGames", TotlePlaySingleGames.ToString());
        rawData.Append(TotlePlaySingleGames.ToString());

        form.AddField("totlePlayCoopGames", TotlePlayCoopGames.ToString());
        rawData.Append(TotlePlayCoopGames.ToString());

        form.AddField("totlePlay1V1Games", TotlePlay1V1Games.ToString());
        rawData.Append(TotlePlay1V1Games.ToString());

        form.AddField("totlePlay2V2Games", TotlePlay2V2Games.ToString());
        rawData.Append(TotlePlay2V2Games.ToString());

        form.AddField("win1V1Games", Win1V1Games.ToString());
        rawData.Append(Win1V1Games.ToString());

        form.AddField("win2V2Games", Win2V2Games.ToString());
        rawData.Append(Win2V2Games.ToString());

        form.AddField("maxCompletedWaveOfSingle", MaxCompletedWaveOfSingle.ToString());
        rawData.Append(MaxCompletedWaveOfSingle.ToString());
        
        form.AddField("maxCompleteWaveOfCoop", MaxCompleteWaveOfCoop.ToString());
        rawData.Append(MaxCompleteWaveOfCoop.ToString());

        form.AddField("killsPlayerInBattle", KillsPlayerInBattle.ToString());
        rawData.Append(KillsPlayerInBattle.ToString());

        form.AddField("killsNpc", KillsNpc.ToString());
        rawData.Append(KillsNpc.ToString());

        value = JsonParse.Json.Serialize(FighterKillsNpc);
        form.AddField("fighterKillsNpc", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(FighterKillsPlayerInBattle);
        form.AddField("fighterKillsPlayerInBattle", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(FighterDurability);
        form.AddField("fighterDurability", value);
        rawData.Append(value);

        value = JsonParse.Json.Serialize(Achievements);
        form.AddField("achievements", value);
        rawData.Append(value);

        form.AddField("dailyAwardCount", DailyAwardCount.ToString());
        rawData.Append(DailyAwardCount.ToString());

        // Reading the LastPlayTime getter refreshes the lastPlayTime field, so the raw field
        // appended next holds the same text that was sent.
        form.AddField("lastPlayTime", LastPlayTime);
        rawData.Append(lastPlayTime);

        // The value sent is 1 when isJailBroken is false and 0 when it is true.
        value = (!isJailBroken ? 1 : 0).ToString();
        form.AddField("isJailBroken", value);
        rawData.Append(value);

        form.AddField("deviceName", DeviceName);
        rawData.Append(DeviceName);

        form.AddField("deviceType", DeviceType);
        rawData.Append(DeviceType);

        form.AddField("version", version);
        rawData.Append(version);

        value = JsonParse.Json.Serialize(Transactions);
        form.AddField("transactions", value);
        rawData.Append(value);

        // The server key goes into the signature but is never sent as a field.
        rawData.Append(AppController.inst.config.serverKey);

        form.AddField("Md5", Utils.Md5Sum(rawData.ToString()));

        // WWW starts the POST when it is constructed, and this method does not read the response.
        www = new UnityEngine.WWW(AppController.inst.config.url_server_ios, form);
    }    
    
    /// <summary>
    /// Coroutine that waits until the given request finishes, then logs either its error or, when
    /// there is none, its response text.
    /// </summary>
    System.Collections.IEnumerator WaitForUpload(UnityEngine.WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            UnityEngine.Debug.Log(www.error);
        }
        else
        {
            UnityEngine.Debug.Log(www.text);
        }
    }

    /// <summary>
    /// Maps a rating to a 1-based rank, using DataManager.rankVsRating as ascending upper bounds:
    /// rank i+1 covers ratings above entry i-1 and up to entry i. With bounds of 100, 200 and 300,
    /// a rating of 80 gives 1, 150 gives 2 and 300 gives 3. A rating above the last bound matches
    /// nothing and falls back to the initial 1.
    /// </summary>
    public static int VsRatingToRank(int vsRating)
    {
        int rank = 1;
        for (int i = 0; i < DataManager.rankVsRating.Length; i++)
        {            
            if (i == 0)
            {
                if (vsRating <= DataManager.rankVsRating[i])
                {
                    rank = i + 1;
                    break;
                }
            } 
            else if (vsRating <= DataManager.rankVsRating[i] && vsRating > DataManager.rankVsRating[i-1])
            {
                rank = i + 1;
                break;
            }
        }
        return rank;
    }

    /// <summary>
    /// Copies the tech tables with each tech name replaced by its DataManager.techNameInt id, for
    /// saving and upload. SetUserProfile reverses this through techIntName.
    /// </summary>
    System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, int>> ChangeOwnerTech(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, int>> ownerTechs)
    {
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, int>> dict =
            new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, int>>();
        foreach(System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<string, int>> fighter in ownerTechs)
        {
            System.Collections.Generic.Dictionary<int, int> tempDict = new System.Collections.Generic.Dictionary<int, int>();
            foreach(System.Collections.Generic.KeyValuePair<string, int> tech in fighter.Value)
            {
                tempDict.Add(DataManager.techNameInt[tech.Key], tech.Value);
            }
            dict.Add(fighter.Key, tempDict);
        }
        return dict;
    }
}
