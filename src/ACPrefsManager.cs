/*
 * Persists progress in PlayerPrefs: bonus bucks, score, per-level scores, rider and bike stats,
 * and several flags. Integers are stored through an add-then-multiply step and read back by
 * divide-then-subtract, so callers only see plain values. Flags are stored as one of two integers
 * and read true only for the 'true' one. Keys join fixed digit-string prefixes with indices or
 * names.
 */
using UnityEngine;

public class ACPrefsManager
{
	public static bool IsDebugMode()
	{
		return false;
	}
	
	//Bonus Bucks
	private static string bonusBucksKey = "30459812";
	
	public static int GetBonusBucks()
	{
		// Writing 0 first stores (0+7)*23 = 161, so the read below returns 0 for a missing key
		// rather than 0/23-7 = -7.
		if(!PlayerPrefs.HasKey(bonusBucksKey))
			SetBonusBucks(0);

		int bonusBucks = PlayerPrefs.GetInt(bonusBucksKey);
		bonusBucks = (bonusBucks/23) - 7;
		
		return bonusBucks;
	}
	
	public static void SetBonusBucks(int bonusBucks)
	{
		// Example: 10 is stored as (10+7)*23 = 391, and GetBonusBucks returns 391/23-7 = 10.
		bonusBucks = (bonusBucks + 7)*23;

		PlayerPrefs.SetInt(bonusBucksKey, bonusBucks);
	}
	
	public static void IncrementBonusBucks(int amount)
	{
		// The decoded value plus amount is re-encoded, so the stored form never reaches callers.
		SetBonusBucks(GetBonusBucks() + amount);
	}
	
	public static void DecrementBonusBucks(int amount)
	{
		SetBonusBucks(GetBonusBucks() - amount);
	}

	//Score
	private static string scoreKey = "94839256";
	
	public static int GetScore()
	{
		if(!PlayerPrefs.HasKey(scoreKey))
			SetScore(0);
		
		int score = PlayerPrefs.GetInt(scoreKey);
		// A stored 161 reads as 161/7-23 = 0.
		score = (score/7) - 23;

		return score;
	}
	
	public static void SetScore(int score)
	{
		score = (score + 23)*7;

		PlayerPrefs.SetInt(scoreKey, score);
	}
	
	public static void IncrementScore(int amount)
	{
		SetScore(GetScore() + amount);
	}
	
	public static void DecrementScore(int amount)
	{
		SetScore(GetScore() - amount);
	}
	
	
	//Riders
	private static string riderKey = "845";
	private static string riderStatKey = "023";

    public static bool HasRiderStat(int rider, int stat)
    {
        return PlayerPrefs.HasKey(riderKey + rider + riderStatKey + stat);
    }
	
	public static void SetRiderStat(int rider, int stat, int val)
	{
		val = (val + 5)*37;
		PlayerPrefs.SetInt(riderKey + rider + riderStatKey + stat, val);
	}
	
	public static int GetRiderStat(int rider, int stat)
	{
		// No default is written here: a missing key reads as 0, giving 0/37-5 = -5, so callers can
		// check HasRiderStat first.
		int val = PlayerPrefs.GetInt(riderKey + rider + riderStatKey + stat);
		val =  (val/37) - 5;
		return val;
	}

	//Bikes
	private static string bikeKey = "645";
	private static string bikeStatKey = "498";
	
	public static bool HasBikeStat(int rider, int bike, int stat)
	{
		// Bike keys include the rider index, so each rider keeps separate bike stats.
		return PlayerPrefs.HasKey(riderKey + rider + bikeKey + bike + bikeStatKey + stat);
	}
	
	public static void SetBikeStat(int rider, int bike, int stat, int val)
	{
		val = (val + 11)*31;
		PlayerPrefs.SetInt(riderKey + rider + bikeKey + bike + bikeStatKey + stat, val);
	}
	
	public static int GetBikeStat(int rider, int bike, int stat)
	{
		// A missing key decodes to 0/31-11 = -11.
		int val = PlayerPrefs.GetInt(riderKey + rider + bikeKey + bike + bikeStatKey + stat);
		val =  (val/31) - 11;
		return val;
	}

	//Initial bonus bucks
	private static string intialRiderBucksKey = "00332456";

	public static bool GetInitialRiderBucksAdded()
	{
		// Unset keys fall back to 54, the same value SetInitialRiderBucksAdded(false) writes, so
		// both read as false.
		return PlayerPrefs.GetInt(intialRiderBucksKey, 54) == 98;
	}
	
	public static void SetInitialRiderBucksAdded(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(intialRiderBucksKey, 98);
		}
		else
		{
			PlayerPrefs.SetInt(intialRiderBucksKey, 54);
		}
	}


	private static string initialBikeBucksKey = "00432556";

	public static bool GetInitialBikeBucksAdded()
	{
		return PlayerPrefs.GetInt(initialBikeBucksKey, 35) == 79;
	}
	
	public static void SetInitialBikeBucksAdded(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(initialBikeBucksKey, 79);
		}
		else
		{
			PlayerPrefs.SetInt(initialBikeBucksKey, 35);
		}
	}
	
	//Remove ads
	private static string removeAdsKey = "70019283";
	
	public static bool GetRemoveAds()
	{
		// Only a stored 103 reads as true; the default 97 covers unset keys.
		return PlayerPrefs.GetInt(removeAdsKey, 97) == 103;
	}
	
	public static void SetRemoveAds(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(removeAdsKey, 103);
		}
		else
		{
			PlayerPrefs.SetInt(removeAdsKey, 97);
		}
	}

    //Item purchased
    private static string purchaseKeyPrefix = "50234950";

    public static bool GetItemPurchased(string purchaseKey)
    {
        // purchaseKey is appended to a fixed prefix, so each item name gets its own flag.
        return PlayerPrefs.GetInt(purchaseKeyPrefix + purchaseKey, 23) == 31;
    }
    
    public static void SetItemPurchased(string purchaseKey, bool val)
    {
        if(val)
        {
            PlayerPrefs.SetInt(purchaseKeyPrefix + purchaseKey, 31);
        }
        else
        {
            PlayerPrefs.SetInt(purchaseKeyPrefix + purchaseKey, 23);
        }
    }


    //Scores per level
    private static string levelScoreKey = "23144567";

    public static int GetScore(int level)
    {
        // Same seed-with-zero pattern as GetScore(), here per level with multiplier 11.
        if (!PlayerPrefs.HasKey(levelScoreKey + level))
            SetScore(level, 0);

        int score = PlayerPrefs.GetInt(levelScoreKey + level);
        score = (score / 11) - 23;
        return score;
    }

    public static void SetScore(int level, int score)
    {
        score = (score + 23) * 11;
        PlayerPrefs.SetInt(levelScoreKey + level, score);
    }
}
