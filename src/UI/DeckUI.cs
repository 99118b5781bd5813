/*
 * Shows the deck image and shakes the deck. SetDeckSprite picks a sprite by comparing the pass
 * count with passesCount from the shared GameOptions. StartShake runs a coroutine that jitters the
 * position around where it stood when the shake began for the given seconds of real time; stopping
 * early or finishing restores that position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;


namespace Assets.Scripts.UI
{
    public class DeckUI : MonoBehaviour
    {
        public Image deckImage;
        public Image deckGlow;
        public Sprite hasNotPassesSprite;
        public Sprite hasPassesSprite;

        private Coroutine _shakeCoroutine;
        private Vector3 _posBeforeShake;
        private GameOptions _gameOptions;


        private void Start()
        {
            _gameOptions = Singleton<GameOptions>.Instance;
        }

        public void SetDeckSprite(int currentPass)
        {
            // Example: with passesCount 3, passes 0 to 2 show hasPassesSprite, and 3 or more show
            // hasNotPassesSprite.
            deckImage.sprite = currentPass >= _gameOptions.passesCount ? hasNotPassesSprite : hasPassesSprite;
        }

        public void StartShake(float time, float power)
        {
            // Stopping first restores the resting position, so the new shake records it instead of
            // a jittered one.
            if(_shakeCoroutine != null)
            {
                StopShake();
            }

            _shakeCoroutine = StartCoroutine(Shake(time, power));
        }

        public void StopShake()
        {
            if(_shakeCoroutine != null)
            {
                StopCoroutine(_shakeCoroutine);
                _shakeCoroutine = null;
                transform.position = _posBeforeShake;
            }
        }

        private IEnumerator Shake(float time, float power)
        {
            // Real time, so the shake runs regardless of Time.timeScale.
            float startTime = Time.realtimeSinceStartup;
            float fraction = 0;
            float randXPos = 0;
            float randYPos = 0;
            Vector3 newPos = Vector3.zero;
            _posBeforeShake = transform.position;

            while (fraction < 1)
            {
                fraction = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / time);
                // Each frame takes a fresh offset up to power on x and y around the stored
                // position, leaving z unchanged.
                randXPos = Random.Range(-power, power);
                randYPos = Random.Range(-power, power);
                newPos = new Vector3(_posBeforeShake.x + randXPos, _posBeforeShake.y + randYPos, _posBeforeShake.z);
                transform.position = newPos;
                yield return null;
            }

            _shakeCoroutine = null;
            transform.position = _posBeforeShake;
        }
    }
}
