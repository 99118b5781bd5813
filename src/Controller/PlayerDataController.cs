/*
 * Holds the single PlayerData for the app and keeps it in a file named PlayerData under the
 * persistent data path. Awake runs the singleton setup first, then loads that file if it exists or
 * starts with a fresh PlayerData. Other code changes the object in place and calls SavePlayerData
 * to write it back.
 */
using System.IO;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls player data saving.
    /// </summary>
    public class PlayerDataController : Singleton<PlayerDataController>
    {
        #region Public Variables
        public PlayerData PlayerData { get; private set; }
        #endregion

        #region Private Variables
        private string _playerDataFilePath;
        #endregion

        #region Unity Functions
        protected override void Awake()
        {
            base.Awake();
            _playerDataFilePath = Application.persistentDataPath + "/PlayerData";
            LoadPlayerData();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Saves player data
        /// </summary>
        public void SavePlayerData()
        {
            // Writes the whole object each time, through BinaryOperations, to the same path that
            // the load reads.
            BinaryOperations.SerializeData<PlayerData>(PlayerData, _playerDataFilePath);
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Loads player data from memory or creates
        /// </summary>
        private void LoadPlayerData()
        {
            if (File.Exists(_playerDataFilePath))
            {
                PlayerData = BinaryOperations.DeserializedData<PlayerData>(_playerDataFilePath);
            }
            else
            {
                CreatePlayerData();
            }
        }
        /// <summary>
        /// Sets new players data
        /// </summary>
        private void CreatePlayerData()
        {
            PlayerData = new PlayerData();
        }
        #endregion
    }
}
