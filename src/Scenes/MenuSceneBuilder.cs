using Assets.Scripts.Controller;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Services;
using UnityEngine;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>Scene 1: the main menu, its tutorial hint and the instrument choice.</summary>
    public static class MenuSceneBuilder
    {
        public static void Build()
        {
            AudioService audioService = AudioService(null);
            GameObject menu = Make("MenuController");
            MenuController menuController = menu.AddComponent<MenuController>();
            Animator animator = menu.AddComponent<Animator>();
            Set(menuController, "_animator", animator);

            Text("Title", null, "Music Solitaire", 0f, 8f);
            Button("Play", null, 0f, 4f, audioService.PlayButtonOnClickClip, () => menuController.LoadSceneOnClick((int)ScenesEnum.CoreScene));
            Button("Scan", null, 0f, 2f, audioService.PlayButtonOnClickClip, () => menuController.LoadSceneOnClick((int)ScenesEnum.ScanScene));
            Button("RestartTutorial", null, 0f, 0f, audioService.PlayButtonOnClickClip, menuController.RestartTutorialOnClick);
            Button("Website", null, 0f, -2f, audioService.PlayButtonOnClickClip, menuController.OpenWebSite);

            InstrumentSelectController instrumentSelect = Make("InstrumentSelectController").AddComponent<InstrumentSelectController>();
            Set(instrumentSelect, "_instrumentsGlowButtonsImages", InstrumentButtons(null, -5f, instrumentSelect.SetMusicalInstrumentOnclick, audioService));

            GameObject hintPanel = Make("TutorialHintPanel", null, 0f, 0f, false);
            Text("TutorialHintText", hintPanel.transform, "Tutorial complete! Press Play for a game, or choose another instrument below.");
            Button("BlockPanel", hintPanel.transform, 0f, 0f, menuController.BlockPanelOnClick);
            animator.states["LastTutorialStep"] = State(new[] { hintPanel }, null);
            animator.states["HideTutorial"] = State(null, new[] { hintPanel });
        }
    }
}
