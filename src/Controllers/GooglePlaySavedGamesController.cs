/*
 * Saves and loads the game's save string through Google Play Games Saved Games, in one fixed slot.
 * SaveGame and LoadGame both open that slot with automatic conflict resolution, then commit or
 * read its bytes, and give their outcome only through the callback, never by return. Initialize
 * must run first, since both paths read the GameManager's network user, and saving also reads the
 * world model for played time. The save string is stored as UTF-8 bytes and restored from them
 * unchanged.
 */
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// Облачное сохранение через Google Play Games (Saved Games): в облако кладётся та же строка сохранения,
    /// что хранится у пользователя (User.SaveData), и из облака она же возвращается.
    /// </summary>
    public class GooglePlaySavedGamesController
    {
        private const string SAVE_NAME = "GameSave";

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void SaveGame(Action<bool> onSaved)
        {
            var saveData = _gameManager.NetworkService.User.SaveData;
            // An empty or missing local save reports false at once, without opening the cloud
            // slot.
            if (string.IsNullOrEmpty(saveData))
            {
                onSaved(false);
                return;
            }

            Open((status, game) =>
            {
                if (status != SavedGameRequestStatus.Success)
                {
                    Debug.LogWarning("Cloud save: open failed " + status);
                    onSaved(false);
                    return;
                }

                var worldModel = _gameManager.DataManager.SaveLoadManager.GameWorldModel;
                // Played time is TotalSecondsPlayed from the loaded world model, or zero when no
                // world model is loaded.
                var update = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved " + DateTime.Now)
                    .WithUpdatedPlayedTime(TimeSpan.FromSeconds(worldModel != null ? worldModel.PlayerSaveModel.TotalSecondsPlayed : 0))
                    .Build();
                // The callback gets true only when the commit itself succeeds; the returned
                // metadata is not used.
                PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, Encoding.UTF8.GetBytes(saveData),
                    (commitStatus, metadata) => onSaved(commitStatus == SavedGameRequestStatus.Success));
            });
        }

        public void LoadGame(Action<bool> onLoaded)
        {
            Open((status, game) =>
            {
                if (status != SavedGameRequestStatus.Success)
                {
                    Debug.LogWarning("Cloud save: open failed " + status);
                    onLoaded(false);
                    return;
                }

                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (readStatus, data) =>
                {
                    // A failed read, a missing blob or an empty one all count as a failed load, so
                    // the local SaveData is replaced only by non-empty cloud data.
                    if (readStatus != SavedGameRequestStatus.Success || data == null || data.Length == 0)
                    {
                        onLoaded(false);
                        return;
                    }

                    var user = _gameManager.NetworkService.User;
                    user.SaveData = Encoding.UTF8.GetString(data);
                    // Only the user's SaveData string is replaced and flagged dirty; nothing here
                    // parses it or reloads the world.
                    user.IsDirty = true;
                    onLoaded(true);
                });
            });
        }

        private void Open(Action<SavedGameRequestStatus, ISavedGameMetadata> onOpened)
        {
            // UseLongestPlaytime keeps the conflicting copy with the most played time, which is
            // the value SaveGame writes from TotalSecondsPlayed.
            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME,
                DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, onOpened);
        }
    }
}
