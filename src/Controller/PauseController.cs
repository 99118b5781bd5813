/*
 * Handles the pause menu's music toggle and new-game button. Start takes the player data from the
 * PlayerDataController singleton. It then sets the background audio source and the button sprite
 * from the stored music flag. Each toggle flips the flag, pauses or resumes the audio, swaps the
 * sprite and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Extensions;

namespace Assets.Scripts.Controller
{
    public class PauseController : MonoBehaviour
    {
        [SerializeField]
        private HintContonroller _hintContonroller;
        [SerializeField]
        private GameController _gameController;
        [Space]
        [SerializeField]
        private AudioSource _backDropAudioSource;
        [SerializeField]
        private Sprite _musicOnSprite;
        [SerializeField]
        private Sprite _musicOffSprite;
        [SerializeField]
        private Image _musicImage;

        /// <summary>
        /// Cached in Start, so the click handlers depend on Start having run first.
        /// </summary>
        private PlayerData _playerData;
        private PlayerDataController _playerDataController;

        private void Start()
        {
            _playerDataController = Singleton<PlayerDataController>.Instance;
            _playerData = _playerDataController.PlayerData;

            PrepareMusic();
        }

        public void ActiveMusicOnClick()
        {
            if (_playerData.isMusicOn)
            {
                _playerData.isMusicOn = false;
                _musicImage.sprite = _musicOffSprite;
                _backDropAudioSource.Pause();
            }
            else
            {
                _playerData.isMusicOn = true;
                // Unmuting is needed because PrepareMusic mutes the source when music starts
                // switched off.
                _backDropAudioSource.mute = false;
                _musicImage.sprite = _musicOnSprite;
                _backDropAudioSource.UnPause();
            }
            _playerDataController.SavePlayerData();
        }

        public void NewGameOnClick()
        {
            // The input hint is reset before the game restarts.
            _hintContonroller.ResetInputHint();
            _gameController.RestartGame();
        }

        private void CheckMusicSprite()
        {
            _musicImage.sprite = _playerData.isMusicOn ? _musicOnSprite : _musicOffSprite;
        }

        private void PrepareMusic()
        {
            if (_playerData.isMusicOn)
            {
                _backDropAudioSource.Play();
                _musicImage.sprite = _musicOnSprite;
            }
            else
            {
                _musicImage.sprite = _musicOffSprite;
                // Muted Play followed by Pause leaves the clip in a paused state without any
                // sound. A later UnPause from the toggle can then resume it.
                _backDropAudioSource.mute = true;
                _backDropAudioSource.Play();
                _backDropAudioSource.Pause();
            }
        }
    }
}
