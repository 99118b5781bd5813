/*
 * Plays a button click clip or an instrument clip through one shared AudioSource, choosing
 * instrument clips by integer index into the serialized list, which must be in range.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.Services
{
    public class AudioService : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private AudioClip _buttonOnClickClip;
        [SerializeField] private List<AudioClip> _musicalInstrumentsClips;

        public void PlayButtonOnClickClip()
        {
            PlayClip(_buttonOnClickClip);
        }

        public void PlayMusicInstrumetClip(int instrumentType)
        {
            PlayClip(_musicalInstrumentsClips[instrumentType]);
        }

        private void PlayClip(AudioClip clip)
        {
            // Stopping first means a new request replaces the playing clip instead of overlapping
            // it.
            _audioSource.Stop();
            _audioSource.clip = clip;
            _audioSource.Play();
        }
    }
}
