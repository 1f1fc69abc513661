/*
 * Keeps the player's progress in Unity PlayerPrefs. Per-level values use keys of the form
 * "stage_<stage>_<field>Level<level>": an open flag, three star flags, best score and coins. Flat
 * keys hold coins, energy, boosters, rating state, ads, notifications and four time strings. Init
 * must run before any star or score query. On first launch it seeds defaults and five stages, and
 * on every call it rebuilds the in-memory star and score totals. SaveLevel writes one level's
 * result and recomputes those totals, which TotalStars and TotalScore only read.
 */
using System.Collections.Generic;
using UnityEngine;

public class Progress
{
    /// <summary>
    /// Reads GameManager.instance for the starting amounts and the debug flag, so that instance
    /// must exist before this is called; Clear also calls it right after wiping PlayerPrefs.
    /// </summary>
    public static void Init()
    {
        Debug.Log("Init Progress");

        // GetInt returns 0 for a missing key, so this block runs on a fresh install and again
        // after Clear deletes everything.
        if (PlayerPrefs.GetInt("started") == 0)
        {
            Debug.Log("Init Start Progress");

            PlayerPrefs.SetInt("started", 1);
            PlayerPrefs.SetInt("rated", 0);
            
            PlayerPrefs.SetInt("rated_s", 0);

            // Starting energy and boosters are taken from GameManager at this moment, so changing
            // those settings affects only players who have not yet passed this block.
            PlayerPrefs.SetInt("energy", GameManager.instance.countOfEnergy);
            PlayerPrefs.SetInt("alarmy", GameManager.instance.countOfStartBoosters);
            PlayerPrefs.SetInt("isAlarmyAvailable", 0);
            PlayerPrefs.SetInt("tale2", 0);
            PlayerPrefs.SetInt("tale3", 0);
            PlayerPrefs.SetInt("tale4", 0);
            PlayerPrefs.SetInt("tale5", 0);
            // The four time keys start as empty strings and are otherwise only written through the
            // Time properties.
            PlayerPrefs.SetString("time", string.Empty);
            PlayerPrefs.SetString("time0", string.Empty);
            PlayerPrefs.SetString("time1", string.Empty);
            PlayerPrefs.SetString("time2", string.Empty);

            PlayerPrefs.SetInt("notification", 0);

            PlayerPrefs.SetInt("ads", 1);


            // Every stage gets levels 1 to 30 with only level 1 open, including stage 1, which
            // OpenAllProgress and the debug branch treat as having 15 levels.
            InitStage(1);
            InitStage(2);
            InitStage(3);
            InitStage(4);
            InitStage(5);

        }

        // These three loops run on every Init, not just the first: levels 31 to 45 of stages 2 to
        // 4 are set back to closed with no stars, score or collected coins each time.
        for (int i = 31; i <= 45; i++)
        {
            PlayerPrefs.SetInt("stage_" + 2 + "_openLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 2 + "_star1Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 2 + "_star2Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 2 + "_star3Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 2 + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 2 + "_collectedCoinsLevel" + i, 0);
        }

        for (int i = 31; i <= 45; i++)
        {
            PlayerPrefs.SetInt("stage_" + 3 + "_openLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 3 + "_star1Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 3 + "_star2Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 3 + "_star3Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 3 + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 3 + "_collectedCoinsLevel" + i, 0);
        }

        for (int i = 31; i <= 45; i++)
        {
            PlayerPrefs.SetInt("stage_" + 4 + "_openLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 4 + "_star1Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 4 + "_star2Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 4 + "_star3Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + 4 + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + 4 + "_collectedCoinsLevel" + i, 0);
        }

        // One slot per stage; CalculateStars writes slot stage-1, so these entries must exist
        // before the calls below.
        totalStars.Add(0); 
        totalStars.Add(0); 
        totalStars.Add(0); 
        totalStars.Add(0); 
        totalStars.Add(0);

        // CalculateScore adds into totalScore, so it has to be zeroed first or earlier sums would
        // be counted again.
        totalScore = 0;
        CalculateScore(1);
        CalculateScore(2);
        CalculateScore(3);
        CalculateScore(4);
        CalculateScore(5);

        CalculateStars(1);
        CalculateStars(2);
        CalculateStars(3);
        CalculateStars(4);
        CalculateStars(5);

        // Saving a level as open opens the next one, so this unlocks levels 2 to 16 of stage 1 and
        // 2 to 31 of stages 2 to 4, leaves stage 5 as seeded and sets tales 2 to 5.
        if(GameManager.instance.debugMode)
        {
            // All zeros, so SaveLevel here never adds a star, and stars already set to 1 stay set.
            List<int> arr_s = new List<int>();
            arr_s.Add(0);
            arr_s.Add(0);
            arr_s.Add(0);
            for (int i = 1; i <= 15; i++)
            {
                SaveLevel(1, i, true, arr_s, 0,0);
            }

            for (int i = 1; i <= 30; i++)
            {
                SaveLevel(2, i, true, arr_s, 0, 0);
            }

            for (int i = 1; i <= 30; i++)
            {
                SaveLevel(3, i, true, arr_s, 0,0);
            }

            for (int i = 1; i <= 30; i++)
            {
                SaveLevel(4, i, true, arr_s, 0,0);
            }

            SetTale(2);
            SetTale(3);
            SetTale(4);
            SetTale(5);
        }
    }

    /// <summary>
    /// Opens every level with all three stars and zero score and coins, but does not recompute
    /// totals, so TotalStars keeps its old counts until the next SaveLevel or Init.
    /// </summary>
    public static void OpenAllProgress()
    {
        OpenStage(1, 15);
        OpenStage(2, 30);
        OpenStage(3, 30);
        OpenStage(4, 30);
        OpenStage(5, 30);
    }

    /// <summary>
    /// Only levels 1 to levels are written; any higher level keeps its stored values.
    /// </summary>
    private static void OpenStage(int stage, int levels)
    {
        for (int i = 1; i <= levels; i++)
        {
            PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 1);
            PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + i, 1);
            PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + i, 1);
            PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + i, 1);
            PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_collectedCoinsLevel" + i, 0);
        }
    }
    /// <summary>
    /// Resets levels 1 to 30 of one stage: level 1 open, the rest closed, and stars, best score and
    /// collected coins set to 0.
    /// </summary>
    private static void InitStage(int stage)
    {
        for (int i = 1; i <= 30; i++)
        {
            if (i == 1)
            {
                PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + i, 0);
            }

            PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + i, 0);
            PlayerPrefs.SetInt("stage_" + stage + "_collectedCoinsLevel" + i, 0);
        }
    }

    //stage - id uroven
    //possible values
    //open
    //star1
    //star2
    //star3
    //score
    //coins

    public static void Clear()
    {
        Debug.Log("Progress Cleared");
        SocialManager.instance.Reset();
        // Tale flags 1 to 5 are copied to indices 0 to 4 before DeleteAll erases them; afterwards
        // only the true ones are written back, since Init leaves tales at 0.
        bool [] tales = new bool[5];
        for (int i = 1; i <= 5; i++)
        {
            tales.SetValue(GetTale(i), i - 1);
        }

        // Saved now and restored at the end, because Init's first-run block resets ads to 1.
        int ads = Ads;

        // Removes every PlayerPrefs key, so "started" reads 0 and Init takes its first-run path.
        PlayerPrefs.DeleteAll();
        Init();

        for (int i = 1; i <= 5; i++)
        {
            if((bool)tales.GetValue(i-1))
            {
                SetTale(i);
            }
        }

        Ads = ads;
    }

    public static int Notification
    {
        get
        {
            return PlayerPrefs.GetInt("notification");
        }
        set
        {
            PlayerPrefs.SetInt("notification", value);
        }
    }

    /// <summary>
    /// True only when the key holds exactly 1; a missing key reads 0 and so returns false.
    /// </summary>
    public static bool GetTale(int i)
    {
        return PlayerPrefs.GetInt("tale" + i) == 1;
    }

    public static void SetTale(int i)
    {
        PlayerPrefs.SetInt("tale" + i, 1);
    }

    public static bool GetAward(int i)
    {
        return PlayerPrefs.GetInt("award" + i) == 1;
    }

    public static void SetAward(int i)
    {
        PlayerPrefs.SetInt("award" + i, 1);
    }

    /// <summary>
    /// Adds one to a named counter; a missing key starts from 0, so the first call stores 1.
    /// </summary>
    public static void SetCounter(string name)
    {
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);
    }

    public static int GetCounter(string name)
    {
        return PlayerPrefs.GetInt(name);
    }

    public static bool Rated
    {
        get
        {
            return PlayerPrefs.GetInt("rated") == 1;
        }
        set
        {
            if(value == true)
            {
                PlayerPrefs.SetInt("rated", 1);
            }
            else
            {
                PlayerPrefs.SetInt("rated", 0);
            }
        }
    }
    public static int RatedSkiped
    {
        get
        {
            return PlayerPrefs.GetInt("rated_s");
        }
        set
        {
            PlayerPrefs.SetInt("rated_s", value);
        }
    }
    public static int Coins
    {
        get {
            coins = PlayerPrefs.GetInt("coins");
            return coins;
        }
        set
        {
            // A negative value is ignored entirely, leaving both the cached field and the saved
            // coins unchanged.
            if (value >= 0)
            {
                coins = value;
                PlayerPrefs.SetInt("coins", coins);
            }
        }
    }

    public static int Energy
    {
        get {
            energy = PlayerPrefs.GetInt("energy");
            return energy;
        }
        set {
            // A negative value leaves the cached field as it was, and that field is still written
            // out, so the stored energy becomes the value from the last get or valid set.
            if (value >= 0)
                energy = value;
            PlayerPrefs.SetInt("energy", energy); } }

    public static int Alarmy
    {
        get { alarmy = PlayerPrefs.GetInt("alarmy"); return alarmy; }
        // Same rule as Energy: a negative value keeps the cached count, which is then written
        // back.
        set { if (value >= 0)
                alarmy = value; PlayerPrefs.SetInt("alarmy", alarmy); } }

    public static bool IsAlarmyAvailable
    {
        get { return PlayerPrefs.GetInt("isAlarmyAvailable") == 1;}
        set
        {
            if (value == true)
            {
                PlayerPrefs.SetInt("isAlarmyAvailable", 1);
            }
            else
            {
                PlayerPrefs.SetInt("isAlarmyAvailable", 0);
            }
        }
    }

    /// <summary>
    /// Stored and returned as raw strings with no parsing; Init seeds this key and the other three
    /// with empty strings.
    /// </summary>
    public static string Time
    {
        get { time = PlayerPrefs.GetString("time"); return time; }
        set { time = value; PlayerPrefs.SetString("time", time); } }

    public static string Time2
    {
        get { time2 = PlayerPrefs.GetString("time2"); return time2; }
        set { time2 = value; PlayerPrefs.SetString("time2", time2); } }

    public static string Time1
    {
        get { time1 = PlayerPrefs.GetString("time1"); return time1; }
        set { time1 = value; PlayerPrefs.SetString("time1", time1); } }

    public static string Time0
    {
        get { time0 = PlayerPrefs.GetString("time0"); return time0; }
        set { time0 = value; PlayerPrefs.SetString("time0", time0); } }

    /// <summary>
    /// Accepts any value, including negatives; Init seeds it with 1 and Clear carries it over a
    /// wipe.
    /// </summary>
    public static int Ads
    {
        get { ads = PlayerPrefs.GetInt("ads"); return ads; }
        set { ads = value; PlayerPrefs.SetInt("ads", ads); } }

    /// <summary>
    /// The open flag goes to level+1, a star flag is written only while it is not already 1, and
    /// best score and coins only rise. Example: saving level 5 with stars {1,0,1} and score 300
    /// over stored {0,1,0} and 250 leaves {1,1,1} and 300. stars needs at least three entries.
    /// </summary>
    public static void SaveLevel(int stage, int level, bool open, List<int> stars, int bestScore, int coins)
    {
        int val = 0;
        if (open)
            val = 1;

        // With open false this writes 0, which closes the next level even if it was open.
        PlayerPrefs.SetInt("stage_" + stage + "_openLevel" + (level+1).ToString(), val);

        if(PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + level) != 1)
            PlayerPrefs.SetInt("stage_" + stage + "_star1Level" + level, stars[0]);
        if (PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + level) != 1)
            PlayerPrefs.SetInt("stage_" + stage + "_star2Level" + level, stars[1]);
        if (PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + level) != 1)
            PlayerPrefs.SetInt("stage_" + stage + "_star3Level" + level, stars[2]);

        if (PlayerPrefs.GetInt("stage_" + stage + "_bestScoreLevel" + level) < bestScore)
            PlayerPrefs.SetInt("stage_" + stage + "_bestScoreLevel" + level, bestScore);

        // Coins are kept under the "_coinsLevel" key, the one LoadLevel reads for "coins"; the
        // "_collectedCoinsLevel" keys written by InitStage and OpenStage are separate entries.
        if (PlayerPrefs.GetInt("stage_" + stage + "_coinsLevel" + level) <  coins)
            PlayerPrefs.SetInt("stage_" + stage + "_coinsLevel" + level, coins);

        // All five stages are recounted, not only the one saved, so both totals match PlayerPrefs
        // after every save.
        totalScore = 0;
        CalculateScore(1);
        CalculateScore(2);
        CalculateScore(3);
        CalculateScore(4);
        CalculateScore(5);

        CalculateStars(1);
        CalculateStars(2);
        CalculateStars(3);
        CalculateStars(4);
        CalculateStars(5);
    }

    /// <summary>
    /// Adds best scores of levels 1 to 45 into the shared totalScore, which callers zero
    /// beforehand.
    /// </summary>
    static void CalculateScore(int stage)
    {
        int count = 0;
        for (int i = 1; i <= 45; i++)
        {
            int score = LoadLevel(stage, i, "score");
            count += score;
        }

        totalScore += count;
    }

    /// <summary>
    /// Counts star flags over levels 1 to 30 only and overwrites the stage's slot. Example: ten
    /// levels with all three stars give 30.
    /// </summary>
    static void CalculateStars(int stage)
    {
        int count = 0;
        for (int i = 1; i <= 30; i++)
        {
            count += PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + i);
            count += PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + i);
            count += PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + i);
        }

        totalStars[stage - 1] = count;
    }

    /// <summary>
    /// With the default 0, returns the sum of every slot; with 1 to 5, returns that stage's count
    /// as of the last Init or SaveLevel.
    /// </summary>
    public static int TotalStars(int stage = 0)
    {
        int count = 0;
        if (stage != 0)
        {
            count = totalStars[stage - 1];
        }
        else
        {
            foreach (var item in totalStars)
            {
                count += item;
            }
        }

        return count;
    }

    public static int TotalScore()
    {
        return totalScore;
    }

    /// <summary>
    /// Counts every open level among 1 to 100 rather than finding the highest one. Example: levels
    /// 1 to 4 open and 6 open gives 5.
    /// </summary>
    public static int AvailableLevel(int stage)
    {
        int count = 0;

        for (int i = 1; i <= 100; i++)
        {
            if (LoadLevel(stage, i, "open") == 1)
            {
                count++;
            }
        }

        return count;
    }

    public static int LoadLevel(int stage, int level, string value)
    {
        //star 1 2 3
        if (value == "open")
        {
            int level_lu = PlayerPrefs.GetInt("stage_" + stage + "_openLevel" + level);
            // Level 0 always reads as open, whatever is stored.
            if(level == 0)
            {
                level_lu = 1;
            }
            return level_lu;
        }
        else
            if (value == "star1")
            return PlayerPrefs.GetInt("stage_" + stage + "_star1Level" + level);
        else
            if (value == "star2")
            return PlayerPrefs.GetInt("stage_" + stage + "_star2Level" + level);
        else
            if (value == "star3")
            return PlayerPrefs.GetInt("stage_" + stage + "_star3Level" + level);
        else
            if (value == "score")
            return PlayerPrefs.GetInt("stage_" + stage + "_bestScoreLevel" + level);
        else
            if (value == "coins")
            return PlayerPrefs.GetInt("stage_" + stage + "_coinsLevel" + level);

        return 0;
    }

    /// <summary>
    /// Static copies of the last value read or written; the getters reread PlayerPrefs each time,
    /// so PlayerPrefs holds the real values.
    /// </summary>
    static int coins;
    static int energy;
    static int alarmy;
    static int isAlarmyAvailable;
    static string time;
    static string time0;
    static string time1;
    static string time2;
    static int ads;

    static int totalScore = 0;
    

    /// <summary>
    /// Index stage-1 holds that stage's star count, filled by CalculateStars after Init has
    /// appended the entries.
    /// </summary>
    static List<int> totalStars = new List<int>();
}
