using System;
using Assets.Scripts.Controller;
using Assets.Scripts.Controller.Scan;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.UI;
using UnityEngine;
using Vuforia;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>
    /// Scene 3: the AR scanner, one image target per printed card (its name is that of its clip
    /// under Resources/ScannerSounds), the scan tutorial panel and the way back.
    /// </summary>
    public static class ScanSceneBuilder
    {
        public static void Build()
        {
            Text("ScanText", null, "Point the camera at a note card to hear it.", 0f, 8f);
            GameObject scanner = Make("ScaningCardController");
            ScaningCardController scaningCardController = scanner.AddComponent<ScaningCardController>();
            Set(scaningCardController, "_stringInstument", Make("StringInstrument").AddComponent<AudioSource>());
            Set(scaningCardController, "_trackableParent", Make("Trackables").transform);
            foreach (NoteDurationEnum duration in Enum.GetValues(typeof(NoteDurationEnum)))
            {
                foreach (NoteEnum note in Enum.GetValues(typeof(NoteEnum)))
                {
                    Make("ImageTarget").AddComponent<TrackableBehaviour>().TrackableName = note + "_" + duration;
                }
            }

            ScanTutorialController scanTutorialController = Make("ScanTutorialController").AddComponent<ScanTutorialController>();
            GameObject tutorialPanel = Make("ScanTutorialPanel", null, 0f, 0f, false);
            Text("ScanTutorialText", tutorialPanel.transform, "Lay a printed note card on the table and hold the camera over it.");
            Button("ScanTutorialDone", tutorialPanel.transform, 0f, -3f, scanTutorialController.CompleteScanTutorialOnClick, () => tutorialPanel.SetActive(false));
            Set(scanTutorialController, "_tutorialPanel", tutorialPanel);

            Button("Back", null, -10f, -9f, Make("ScanMenuUI").AddComponent<ScanMenuUI>().OpenMenuScene);
        }
    }
}
