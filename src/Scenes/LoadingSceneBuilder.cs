using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Controllers.Performance;
using Assets.Scripts.Manager;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using UnityEngine;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>
    /// Scene 0: the loading screen and the singletons that persist from it (every scene change
    /// passes through here, where the copies destroy themselves).
    /// </summary>
    public static class LoadingSceneBuilder
    {
        public static void Build()
        {
            Text("Loading", null, "Loading...");
            GameObject disclaimer = Make("ScanDisclaimer", null, 0f, -3f, false);
            Text("ScanDisclaimerText", disclaimer.transform, "Scanning plays the printed note cards: keep the camera on one card at a time.");
            Set(Make("LoadingSceneController").AddComponent<LoadingSceneController>(), "_ScanDisclamer", disclaimer);

            Make("SceneController").AddComponent<SceneController>();
            Make("PlayerDataController").AddComponent<PlayerDataController>();
            GameOptions gameOptions = Make("GameOptions").AddComponent<GameOptions>();
            gameOptions.suitsCount = 4;
            gameOptions.cardsInSuit = 13;
            gameOptions.passesCount = 3;
            gameOptions.currentMusicalInstrument = MusicalInstrumentsEnum.Piano;
            Set(Make("AdManager").AddComponent<AdManager>(), "_gamesCountToDisplay", 3);
            Make("FPSController").AddComponent<FPSController>();

            GameObject cardAudio = Make("CardAudio");
            cardAudio.tag = "CardAudio";
            cardAudio.AddComponent<AudioSource>();
            cardAudio.AddComponent<MusicalInstrumentsController>().musicalInstruments = Instruments().Select(CreateInstrument).ToList();
        }

        private static MusicalInstrument CreateInstrument(MusicalInstrumentsEnum type)
        {
            MusicalInstrument instrument = ScriptableObject.CreateInstance<MusicalInstrument>();
            instrument.name = type.ToString();
            instrument.musicalInstrumentType = type;
            instrument.notes = System.Enum.GetValues(typeof(NoteEnum)).Cast<NoteEnum>().Select(note => new NoteSoundsStructure
            {
                noteName = note,
                wholeNoteClip = Clip(type + " " + note + " " + NoteDurationEnum.WholeNote),
                halfNoteClip = Clip(type + " " + note + " " + NoteDurationEnum.HalfNote),
                quarterNoteClip = Clip(type + " " + note + " " + NoteDurationEnum.QuarterNote),
                eighthNoteClip = Clip(type + " " + note + " " + NoteDurationEnum.EighthNote)
            }).ToList();
            return instrument;
        }
    }
}
