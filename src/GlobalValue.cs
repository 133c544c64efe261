/*
 * Static accessors store player progress and horse customization. Cash goes through DBManager
 * funds under the "cash" key. Medals, tutorial state, selected player, combo and the four horse
 * part values are PlayerPrefs integers, and each reads as 0 when unset. The key strings are public
 * static fields that are not readonly, so reassigning one makes later reads and writes use a
 * different saved entry. isShowRewardButton is a separate random check.
 */
using SIS;
using UnityEngine;

public class GlobalValue : MonoBehaviour
{
    public static string Cash = "cash";
    public static string Medals = "Medals";
    public static string TutorialString = "Tutorial";
    public static string PlayerIndex = "PlayerIndex";
    public static string ComboIndex = "ComboIndex";
    public static string skin = "HorseSkin";
    public static string saddle = "HorseSaddle";
    public static string mane = "HorseMane";
    public static string armor = "HorseArmor";

    /// <summary>
    /// Cash is the one value stored through DBManager instead of PlayerPrefs, so its starting value
    /// on a fresh install comes from DBManager and not from a 0 default here.
    /// </summary>
    public static int SavedCash
    {
        get
        {
            return DBManager.GetFunds(Cash);
        }
        set
        {
            DBManager.SetFunds(Cash, value);
        }
    }

    /// <summary>
    /// The setters call PlayerPrefs.SetInt without PlayerPrefs.Save, so a write reaches disk only
    /// when Unity next saves its preferences.
    /// </summary>
    public static int SavedMedals
    {
        get
        {
            return PlayerPrefs.GetInt(Medals, 0);
        }
        set
        {
            PlayerPrefs.SetInt(Medals, value);
        }
    }

    public static int Tutorial
    {
        get
        {
            return PlayerPrefs.GetInt(TutorialString, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TutorialString, value);
        }
    }

    public static int PlayerId
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PlayerIndex, value);
        }
    }

    public static int HorseSkin
    {
        get
        {
            return PlayerPrefs.GetInt(skin, 0);
        }
        set
        {
            PlayerPrefs.SetInt(skin, value);
        }
    }
    public static int HorseSaddle
    {
        get
        {
            return PlayerPrefs.GetInt(saddle, 0);
        }
        set
        {
            PlayerPrefs.SetInt(saddle, value);
        }
    }
    public static int HorseMane
    {
        get
        {
            return PlayerPrefs.GetInt(mane, 0);
        }
        set
        {
            PlayerPrefs.SetInt(mane, value);
        }
    }
    public static int HorseArmor
    {
        get
        {
            return PlayerPrefs.GetInt(armor, 0);
        }
        set
        {
            PlayerPrefs.SetInt(armor, value);
        }
    }
    public static int Combo
    {
        get
        {
            return PlayerPrefs.GetInt(ComboIndex, 0);
        }
        set
        {
            PlayerPrefs.SetInt(ComboIndex, value);
        }
    }

    /// <summary>
    /// With int bounds, Random.Range excludes the maximum and returns 0, 1 or 2. Only 1 yields
    /// true, which gives about a one-in-three chance on each call.
    /// </summary>
    public static bool isShowRewardButton()
    {
        return Random.Range(0, 3) == 1;
    }
}
