/*
 * Supplies fixed item catalogs and records per-item flags in PlayerPrefs. Each Get method builds a
 * new dictionary keyed by the item's id string, so callers can change the result without affecting
 * later calls. SaveDataToPrefs stores a "True" marker under a key made from two strings.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DataProvider 
{
    /// <summary>
    /// Builds the key as name, underscore, imageName, so ("Vinyl", "3") writes "True" under
    /// "Vinyl_3". Save writes pending PlayerPrefs to disk immediately instead of waiting for the
    /// application to quit.
    /// </summary>
    public static void SaveDataToPrefs(string name, string imageName)
    {
        PlayerPrefs.SetString(name + "_" + imageName, "True");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keys "0" to "7" match each item's first constructor argument; entries 0–2 pass false as the
    /// last argument and entries 3–7 pass true.
    /// </summary>
    public static Dictionary<string, BaseItem> GetVynilsDictionary()
    {
        return new Dictionary<string, BaseItem>()
        {
            {"0", new BaseItem("0", "Vinyl", BaseItem.CurrencyType.Default, 0, false)},
            {"1", new BaseItem("1", "Vinyl", BaseItem.CurrencyType.Default, 0, false)},
            {"2", new BaseItem("2", "Vinyl", BaseItem.CurrencyType.Default, 0, false)},
            {"3", new BaseItem("3", "Vinyl", BaseItem.CurrencyType.Default, 0, true)},
            {"4", new BaseItem("4", "Vinyl", BaseItem.CurrencyType.Default, 0, true)},
            {"5", new BaseItem("5", "Vinyl", BaseItem.CurrencyType.Default, 0, true)},
            {"6", new BaseItem("6", "Vinyl", BaseItem.CurrencyType.Default, 0, true)},
            {"7", new BaseItem("7", "Vinyl", BaseItem.CurrencyType.Default, 0, true)},
        };
    }

    public static Dictionary<string, BaseItem> GetColorsDictionary()
    {
        return new Dictionary<string, BaseItem>()
        {
            {"0", new BaseItem("0", "Color", BaseItem.CurrencyType.Default, 0, false)},
            {"1", new BaseItem("1", "Color", BaseItem.CurrencyType.Default, 0, false)},
            {"2", new BaseItem("2", "Color", BaseItem.CurrencyType.Default, 0, false)},
            {"3", new BaseItem("3", "Color", BaseItem.CurrencyType.Default, 0, true)},
            {"4", new BaseItem("4", "Color", BaseItem.CurrencyType.Default, 0, true)},
            {"5", new BaseItem("5", "Color", BaseItem.CurrencyType.Default, 0, true)},
            {"6", new BaseItem("6", "Color", BaseItem.CurrencyType.Default, 0, true)},
            {"7", new BaseItem("7", "Color", BaseItem.CurrencyType.Default, 0, true)},
        };
    }

    /// <summary>
    /// Unlike the vinyl and color catalogs, keys run from "1" to "6" and each item's second
    /// argument carries its number; only items 1 and 2 pass false as the last argument.
    /// </summary>
    public static Dictionary<string, BaseItem> GetCarsDictionary()
    {
        return new Dictionary<string, BaseItem>()
        {
            {"1", new BaseItem("1", "Car1", BaseItem.CurrencyType.Default, 0, false)},
            {"2", new BaseItem("2", "Car2", BaseItem.CurrencyType.Default, 0, false)},
            {"3", new BaseItem("3", "Car3", BaseItem.CurrencyType.Default, 0, true)},
            {"4", new BaseItem("4", "Car4", BaseItem.CurrencyType.Default, 0, true)},
            {"5", new BaseItem("5", "Car5", BaseItem.CurrencyType.Default, 0, true)},
            {"6", new BaseItem("6", "Car6", BaseItem.CurrencyType.Default, 0, true)},
        };
    }
}
