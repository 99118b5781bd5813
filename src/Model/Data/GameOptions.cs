/*
 * Singleton holding the settings of the current game, plus the screen's aspect ratio.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Enums;
using UnityEngine;

namespace Assets.Scripts.Model.Data
{
    public class GameOptions : Singleton<GameOptions>
    {
        public MusicalInstrumentsEnum currentMusicalInstrument;
        public bool isNormalGame;
        public int suitsCount;
        public int cardsInSuit;
        public int passesCount;
        public float screenFactor;

        private void Start()
        {
            // The cast avoids integer division: a 1920 by 1080 screen gives about 1.78, not 1.
            screenFactor = (float)Screen.width / Screen.height;
        }
    }
}
