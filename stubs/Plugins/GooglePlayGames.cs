// Stand-in for the Google Play Games plug-in and Unity's Social API: a sign-in stand-in.
// A local player signs in (Authenticate calls back true). Reported scores and achievement progress
// are kept in memory (PlayGamesPlatform.Scores / Achievements) and answered with success; the
// Show...UI calls print what was reported. The saved-game client keeps each saved game in a file in
// the persistent data folder: "<persistentDataPath>/cloud_<playerId>_<name>.txt".
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        // The Play Games stand-in is the only platform here, so it is also the default.
        public static ISocialPlatform Active
        {
            get { if (active == null) active = GooglePlayGames.PlayGamesPlatform.Instance; return active; }
            set { active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum UIStatus { Valid = 1, InternalError = -2, NotAuthorized = -3 }

    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
            /// <summary>
            /// These options are ignored and the same empty configuration is always built, whereas
            /// the real builder records them for sign-in.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public Builder RequestEmail() { return this; }
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public Builder RequestIdToken() { return this; }
            public PlayGamesClientConfiguration Build() { return config; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;
    using UnityEngine;

    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get { return "local_player"; } }
        public string userName { get { return "Player"; } }
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once with a fixed id and name, while the real plug-in
            // goes through the Play Games service and can call back false.
            authenticated = true;
            if (PlayGamesPlatform.DebugLogEnabled) Debug.Log("[Play Games] signed in as " + userName);
            if (callback != null) callback(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;

        /// <summary>Best score reported per leaderboard id (kept only while signed in).</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        /// <summary>Highest progress (percent) reported per achievement id (kept only while signed in).</summary>
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

        public static PlayGamesPlatform Instance
        {
            get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance.config = configuration; }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut() { user.authenticated = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                // Only a higher score replaces the one kept in memory, while a real leaderboard
                // can be set to rank lower scores first.
                if (!Scores.TryGetValue(board, out best) || score > best) Scores[board] = score;
            }
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                double old;
                bool known = Achievements.TryGetValue(achievementID, out old);
                if (!known || progress > old) Achievements[achievementID] = progress;
                // The service's own popup when an achievement reaches 100 %.
                if (progress >= 100 && (!known || old < 100)) Debug.Log("[Play Games] achievement unlocked: " + achievementID);
            }
            if (callback != null) callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            // This only writes the kept scores to the log, where the real call opens the
            // leaderboard screen.
            Debug.Log("[Play Games] leaderboards:");
            foreach (var kv in Scores) Debug.Log("  " + kv.Key + ": " + kv.Value);
        }

        public void ShowLeaderboardUI(string leaderboardId, Action<UIStatus> callback)
        {
            long best;
            Debug.Log("[Play Games] leaderboard " + leaderboardId + ": " + (Scores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score"));
            if (callback != null) callback(user.authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements:");
            foreach (var kv in Achievements) Debug.Log("  " + kv.Key + ": " + kv.Value + "%");
        }

        public void ShowAchievementsUI(Action<UIStatus> callback)
        {
            ShowAchievementsUI();
            if (callback != null) callback(user.authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
        }

        public ISavedGameClient SavedGame { get; }

        PlayGamesPlatform() { SavedGame = new FileSavedGameClient(user); }
    }

    /// <summary>
    /// The saved-game client: one file per player and save name in the persistent data folder. A
    /// saved game that was never written opens empty; every request fails while nobody is signed in.
    /// </summary>
    class FileSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata { public string Filename { get; set; } }

        readonly PlayGamesLocalUser user;

        public FileSavedGameClient(PlayGamesLocalUser user) { this.user = user; }

        string PathOf(ISavedGameMetadata metadata)
        {
            return Path.Combine(Application.persistentDataPath, "cloud_" + user.id + "_" + metadata.Filename + ".txt");
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and conflict strategy are ignored, so the status depends only on
            // whether the player is signed in.
            if (!user.authenticated) callback(SavedGameRequestStatus.AuthenticationError, null);
            else callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!user.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            string path = PathOf(metadata);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            // The metadata update is ignored and the bytes go to a local file instead of the cloud
            // save that the real client commits.
            File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
