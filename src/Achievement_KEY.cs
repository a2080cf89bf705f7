/*
 * Holds the achievement identifier strings in one public static array of 21 entries; index 0 holds
 * ID_01, so the number in each identifier is its index plus one.
 */
using UnityEngine;


public class ACHIEVEMENT_KEY
{
    public static string[] API_KEY = new string[]
    {
        "ACHIEVEMENT_ID_01",
        "ACHIEVEMENT_ID_02",
        "ACHIEVEMENT_ID_03",
        "ACHIEVEMENT_ID_04",
        "ACHIEVEMENT_ID_05",
        "ACHIEVEMENT_ID_06",
        "ACHIEVEMENT_ID_07",
        "ACHIEVEMENT_ID_08",
        "ACHIEVEMENT_ID_09",
        "ACHIEVEMENT_ID_10",
        "ACHIEVEMENT_ID_11",
        "ACHIEVEMENT_ID_12",
        "ACHIEVEMENT_ID_13",
        "ACHIEVEMENT_ID_14",
        "ACHIEVEMENT_ID_15",

        "ACHIEVEMENT_ID_16",
        "ACHIEVEMENT_ID_17",
        "ACHIEVEMENT_ID_18",
        "ACHIEVEMENT_ID_19",
        "ACHIEVEMENT_ID_20",
        "ACHIEVEMENT_ID_21"
    };
}
