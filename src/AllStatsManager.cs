/*
 * Exposes the player's saved upgrade levels and selected weapon as static integers. Each one is
 * fetched from PlayerPrefs on its first read and held in a static field after that. Callers such
 * as the car's Start read them to scale stats. After the saved values change, Reload must be
 * called, or the old cached numbers keep coming back.
 */
using UnityEngine;

/// <summary>
/// Saved upgrade levels read lazily from PlayerPrefs and cached until Reload; -1 marks a value not
/// yet loaded.
/// </summary>
public class AllStatsManager
{
    /// <summary>
    /// Each cache starts at -1 so the first Get call loads it; a saved value of -1 cannot be told
    /// from the not-loaded marker and is read from PlayerPrefs again on every call.
    /// </summary>
    private static int stamina = -1;
    private static int stunts = -1;
    private static int offense = -1;
    private static int defense = -1;
    private static int engine = -1;
    private static int nitro = -1;
    private static int handling = -1;
    private static int exhaust = -1;
    private static int tires = -1;
    private static int selectedWeapon = -1;

    public static int GetStamina()
    {
        if (stamina == -1) {
            // A missing key yields 0, so an upgrade never bought reads as level zero; every getter
            // below follows the same pattern.
            stamina = PlayerPrefs.GetInt("r_sta", 0);
        }
        return stamina;
    }

    public static int GetStunts()
    {
        if (stunts == -1) {
            stunts = PlayerPrefs.GetInt("r_stu", 0);
        }
        return stunts;
    }

    public static int GetOffense()
    {
        if (offense == -1) {
            offense = PlayerPrefs.GetInt("r_off", 0);
        }
        return offense;
    }

    public static int GetDefense()
    {
        if (defense == -1) {
            defense = PlayerPrefs.GetInt("r_def", 0);
        }
        return defense;
    }

    public static int GetEngine()
    {
        if (engine == -1) {
            engine = PlayerPrefs.GetInt("b_eng", 0);
        }
        return engine;
    }

    public static int GetNitro()
    {
        if (nitro == -1) {
            nitro = PlayerPrefs.GetInt("b_nit", 0);
        }
        return nitro;
    }

    public static int GetHandling()
    {
        if (handling == -1) {
            handling = PlayerPrefs.GetInt("b_han", 0);
        }
        return handling;
    }

    public static int GetExhaust()
    {
        if (exhaust == -1) {
            exhaust = PlayerPrefs.GetInt("b_exh", 0);
        }
        return exhaust;
    }

    public static int GetTires()
    {
        if (tires == -1) {
            tires = PlayerPrefs.GetInt("b_tir", 0);
        }
        return tires;
    }

    /// <summary>
    /// Forgets the cached values, so that the next reads take what is saved now.
    /// </summary>
    public static void Reload()
    {
        // The chained assignment resets all ten caches, the selected weapon included, to the
        // not-loaded marker in one statement.
        stamina = stunts = offense = defense = engine = nitro = handling = exhaust = tires = selectedWeapon = -1;
    }

	public static int GetSelectedWeapon()
	{
		if (selectedWeapon == -1) {
			selectedWeapon = PlayerPrefs.GetInt("selectedWeapon", 0);
		}
		return selectedWeapon;
	}
}
