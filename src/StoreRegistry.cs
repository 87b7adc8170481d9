/*
 * Holds shop prices for colors and hats, and keeps the chosen color, the chosen hat and the
 * purchase flags in PlayerPrefs. Init must run before any price lookup, because the price arrays
 * stay null until then.
 */
using UnityEngine;

public class StoreRegistry
{
    private static int[] _colorPrices;
    private static int[] _hatPrices;

    public const string PLAYER_MATERIAL = "PLAYER_MATERIAL";
    public const string COLOR_PURCHASED = "COLOR_PURCHASED";
    public const string HAT_PURCHASED = "HAT_PURCHASED";
    public const string PLAYER_HAT = "PLAYER_HAT";

    public static void Init()
    {
        // The array index is the item number. Items 0 to 4 are free and the last valid index is
        // 13.
        _colorPrices = new int[] { 0, 0, 0, 0, 0, 100, 500,
            1200, 2000, 3500, 4000, 5000, 6000, 6000 };
        _hatPrices = new int[]   { 0, 0, 0, 0, 0, 100, 500,
            1200, 2000, 3500, 4000, 5000, 6000, 6000, };
    }

    public static int GetColorPrice(int index)
    {
        // An index outside 0 to 13 throws, and so does any call made before Init.
        return _colorPrices[index];
    }

    public static int GetHatPrice(int index)
    {
        return _hatPrices[index];
    }

    public static int PlayerMaterialIndex
    {
        get
        {
            // Returns 0 when nothing has been saved yet.
            return PlayerPrefs.GetInt(PLAYER_MATERIAL, 0);
        }

        set 
        {
            PlayerPrefs.SetInt(PLAYER_MATERIAL, value);
        }
    }

    public static int PlayerHatlIndex
    {
        get
        {
            return PlayerPrefs.GetInt(PLAYER_HAT, 0);
        }

        set
        {
            PlayerPrefs.SetInt(PLAYER_HAT, value);
        }
    }

    public static void SetColorPurchased(int colorNumber)
    {
        // The key joins the prefix and the number, so color 5 is stored under COLOR_PURCHASED5.
        PlayerPrefsX.SetBool(COLOR_PURCHASED + colorNumber, true);
    }

    public static bool GetColorPurchased(int colorNumber)
    {
        return PlayerPrefsX.GetBool(COLOR_PURCHASED + colorNumber, false);
    }

    public static void SetHatPurchased(int hatNumber)
    {
        // Hat 3 is stored under PLAYER_HAT3. GetHatPurchased reads the same prefix, so both must
        // change together.
        PlayerPrefsX.SetBool(PLAYER_HAT + hatNumber, true);
    }

    public static bool GetHatPurchased(int hatNumber)
    {
        return PlayerPrefsX.GetBool(PLAYER_HAT + hatNumber, false);
    }

}
