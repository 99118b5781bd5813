using UnityEngine;
using Vuforia;

namespace Assets.Scripts.Controller.Scan
{
    /// <summary>
    /// Controls AR card scanning system
    /// </summary>
    public class ScaningCardController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private AudioSource _stringInstument;
        [SerializeField]
        private Transform _trackableParent;
        #endregion

        #region Pravite Variables
        private string _audioClipPath = string.Empty;       
        private readonly string _audioFolderPath = "ScannerSounds/";

        #endregion

        #region Unity Functions

        /// <summary>
        /// Calls when is being sworned
        /// </summary>
        private void Start()
        {
            // Trackables are wired only after Vuforia has started, because they are searched for
            // in OnVuforiaStarted.
            VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        }

        /// <summary>
        /// The AR controller outlives the scene, so the callback is taken back with this object.
        /// </summary>
        private void OnDestroy()
        {
            VuforiaARController.Instance.UnregisterVuforiaStartedCallback(OnVuforiaStarted);
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Gets handeled card from Card controller and plays scan handeling
        /// </summary>
        /// <param name="cardName"></param>
        private void OnScanHandled(string cardName)
        {
           OnScanCompleted(cardName);
        }

        /// <summary>
        /// Gets note and duration of card and plays audio's clip of this card in Astrument
        /// </summary>
        /// <param name="metaData">String of card metaData</param>
        private void OnScanCompleted(string metaData)
        {
            // The trackable name is used as a file name under Resources/ScannerSounds. A card
            // image and its clip must share the same name.
            _audioClipPath = _audioFolderPath + metaData;           
            // Stops any clip that is playing, so quick scans do not overlap.
            _stringInstument.Stop();
            _stringInstument.PlayOneShot((AudioClip)Resources.Load(_audioClipPath, typeof(AudioClip)));
            _audioClipPath = string.Empty;
        }


        /// <summary>
        /// Calls when Vuforia starts and seach all trackable's cards and sets DefaultTrackableEventHandler in them
        /// </summary>
        private void OnVuforiaStarted()
        {
            TrackableBehaviour[] trackables = FindObjectsOfType<TrackableBehaviour>();

            GameObject trackableCardObject;
            foreach (TrackableBehaviour trackable in trackables)
            {
                trackableCardObject = trackable.gameObject;
                // The object is renamed to its trackable name, which is the name used for the
                // sound clip.
                trackableCardObject.name = trackable.TrackableName;

                // Components are added only once per trackable, so a second callback does not
                // stack handlers.
                if (trackable.GetComponent<DefaultTrackableEventHandler>() == null)
                {
                    trackableCardObject.AddComponent<DefaultTrackableEventHandler>();
                    trackableCardObject.AddComponent<TurnOffBehaviour>();
                }

                trackableCardObject.transform.SetParent(_trackableParent);
                // The callback is assigned again each time, replacing any earlier one.
                trackableCardObject.GetComponent<DefaultTrackableEventHandler>().onCardDetected = OnScanHandled;
            }
        }
        #endregion
    }
}
