using System;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Cloud copy of the save data, kept as the signed-in player's saved game on Google Play.
/// </summary>
public static class GooglePlayManager
{
    const string saveName = "UserData";

    /// <summary>
    /// Does nothing while no player is signed in.
    /// </summary>
    public static void SaveToCloud(string data)
    {
        if (!Social.localUser.authenticated)
            return;
        PlayGamesPlatform.Instance.SaveGameData(saveName, data, (success) => Debug.Log("Save to cloud : " + success));
    }

    /// <summary>
    /// The callback is always invoked, with false and null when there is nothing or no sign-in.
    /// </summary>
    public static void LoadFromCloud(Action<bool, string> callback)
    {
        if (!Social.localUser.authenticated)
        {
            callback(false, null);
            return;
        }
        PlayGamesPlatform.Instance.LoadGameData(saveName, callback);
    }
}
