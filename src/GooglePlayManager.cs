using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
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
        Open((status, game) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                Debug.Log("Save to cloud : False");
                return;
            }
            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), Encoding.UTF8.GetBytes(data),
                (written, metadata) => Debug.Log("Save to cloud : " + (written == SavedGameRequestStatus.Success)));
        });
    }

    /// <summary>
    /// The callback is always invoked, with false and null when a request fails or no one is signed in,
    /// and with "" when nothing was saved yet.
    /// </summary>
    public static void LoadFromCloud(Action<bool, string> callback)
    {
        if (!Social.localUser.authenticated)
        {
            callback(false, null);
            return;
        }
        Open((status, game) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                callback(false, null);
                return;
            }
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (read, bytes) =>
            {
                if (read == SavedGameRequestStatus.Success)
                    callback(true, Encoding.UTF8.GetString(bytes));
                else
                    callback(false, null);
            });
        });
    }

    static void Open(Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, callback);
    }
}
