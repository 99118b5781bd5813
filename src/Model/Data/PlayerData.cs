/*
 * Serializable player progress and settings: the tutorial completion flags and whether music is
 * on, which defaults to true.
 */
using System;
using Assets.Scripts.Model.Enums;
using UnityEngine;

namespace Assets.Scripts.Model.Data
{
    [Serializable]
    public class PlayerData
    {
        public bool isScannerTutorialComplete;
        public bool isSolitaireTutorialComplete;
        public bool isMusicOn = true;
    }
}
