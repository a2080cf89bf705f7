/*
 * Process-wide constants and mutable shared values for scoring, container layout, prices, colors
 * and push power, read and written as statics by the rest of the game.
 */
using UnityEngine;
public static class SystemValues
{
    public static LocalMulti localMulti;

    public static readonly int SCORE_PER_CONTAINER = 1000;
    public static readonly int MAX_RISKBONUS = 100;

    /// <summary>
    /// Indexed by the integer value of DIFFICULT; GameData reads the HARD slot whenever isTogether is set.
    /// Total capacity is floor times MAX_CONTAINER_LINE, e.g. 10 * 3 = 30.
    /// </summary>
    public static readonly int[] MAX_CONTAINER_FLOOR = { 10, 10, 10, 0, 10 };
    public static readonly int MAX_CONTAINER_LINE = 3;

    /// <summary>
    /// Nine modes; COINMULTIPLIER has one entry per mode, indexed by GameData.ModeIndex.
    /// </summary>
    public static readonly int MAX_MODE_COUNT = 9;
    public static readonly int[] RESULTSCORE = { 10000, 20000, 30000, 40000 };
    public static readonly int[] CLEARBONUS = { 2000, 6000, 10000 };

    public static readonly int[] BASICCOINTOSCORE = { 20, 50, 100 };
    public static readonly float[] COINMULTIPLIER = { 1f, 1.5f, 2f, 1.5f, 2f, 2.5f, 2f, 2.5f, 3f };
    /// <summary>
    /// Starts as the same array as BASICCOINTOSCORE; GameValue.Set replaces it with a scaled copy,
    /// so the base values stay as listed.
    /// </summary>
    public static int[] COINTTOSCORE = BASICCOINTOSCORE;

    public static readonly int[] priceOfCustom = { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900 };

    public static readonly int[] coinToContainer = { 1, 2, 3, 0 };
    public static readonly int[] coinToBuyer = { 300, 1000, 2000 };

    public static readonly Color Color_MenuLocked = new Color(0.733333325f, 0.733333325f, 0.733333325f);

    public static readonly Color[] playerColors =
    {
        new Color(0.9372549f,0.9372549f,0.6039216f),//Sunshine
        new Color(1f,0.4196079f,0.8862745f)//Marble
    };

    public static readonly int maxDropCount = 1;
    public static readonly int REVIVE_COUNT = 5;
    public static readonly int REVIVE_AGAIN = 6;
    public static readonly int countOfADS = 3;
    public static float offsetContainerPopup = 0;
    public static readonly int priceToMulti = 10;
    public static readonly int priceToRevive = 10;
    public static readonly int priceToShowADS = 50;
    public static int reviveCount = 0;
    public static int highestFloor = 0;

    public static int distanceOfFloor = 4;
    public static int heightOfOne = 0;
    public static readonly int minPushPower = 5;
    public static readonly int maxPushPower = 50;
    /// <summary>
    /// Starts at 25, half of maxPushPower.
    /// </summary>
    public static int pushPower = (int)(maxPushPower * 0.5f);

    public static bool initialized = false;
    public static bool enableCheat = false;

}
