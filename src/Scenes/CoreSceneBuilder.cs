using System.Collections.Generic;
using Assets.Scripts.Controller;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>Scene 2: the game, its menu bar, pause menu and end-of-game panels.</summary>
    public static class CoreSceneBuilder
    {
        public static void Build()
        {
            AudioService audioService = AudioService(null);
            GameObject turns = Make("TutorialTurnController", null, 0f, 0f, false);
            TutorialTurnController tutorialTurnController = turns.AddComponent<TutorialTurnController>();
            Set(tutorialTurnController, "_tutorialGameModel", Set(turns.AddComponent<TutorialGameModel>(), "_tutorialBaseTurnDatas", new List<TutorialBaseTurnData>()));

            var field = new GameFieldBuilder(Make("GameController"), Make("GameField").transform, tutorialTurnController);
            GameController gameController = field.gameController;
            GameControllerUI gameControllerUI = field.gameControllerUI;

            MenuUI menuUI = Make("MenuUI").AddComponent<MenuUI>();
            Set(menuUI, "_actionController", field.actionController);
            Set(menuUI, "_undoBtn", Button("Undo", null, -6f, -9f, audioService.PlayButtonOnClickClip,
                () => field.comandController.SetComand((int)ComandEnum.UndoComand)));
            Button("Shuffle", null, -2f, -9f, audioService.PlayButtonOnClickClip, () => field.comandController.SetComand((int)ComandEnum.ShuffleComand));
            Button("Pause", null, 2f, -9f, audioService.PlayButtonOnClickClip, gameControllerUI.ShowPausePanelOnClick);

            PauseController pauseController = Make("PauseController").AddComponent<PauseController>();
            GameObject pausePanel = Make("PausePanel", null, 0f, 0f, false);
            Set(gameControllerUI, "_pausePanel", pausePanel);
            Text("PauseTitle", pausePanel.transform, "Pause", 0f, 8f);
            Button("Resume", pausePanel.transform, -6f, 4f, audioService.PlayButtonOnClickClip, gameControllerUI.HidePausePanelOnClick);
            Button music = Button("Music", pausePanel.transform, -2f, 4f, audioService.PlayButtonOnClickClip, pauseController.ActiveMusicOnClick);
            Button("NewGame", pausePanel.transform, 2f, 4f, audioService.PlayButtonOnClickClip, pauseController.NewGameOnClick, gameControllerUI.HidePausePanelOnClick);
            Button("Exit", pausePanel.transform, 6f, 4f, audioService.PlayButtonOnClickClip, gameController.ExitGame);
            Button("CardDesign", pausePanel.transform, 0f, 0f, audioService.PlayButtonOnClickClip, field.cardFactory.ChangeCards);
            GameOptionsController gameOptionsController = Make("GameOptionsController").AddComponent<GameOptionsController>();
            Set(gameOptionsController, "_instrumentsGlowButtonsImages",
                InstrumentButtons(pausePanel.transform, -4f, gameOptionsController.SetMusicalInstrumentOnclick, audioService));

            GameObject backdrop = Make("Backdrop");
            AudioSource backdropAudioSource = backdrop.AddComponent<AudioSource>();
            backdropAudioSource.clip = Clip("Backdrop music");
            Set(pauseController, "_hintContonroller", field.hintContonroller);
            Set(pauseController, "_gameController", gameController);
            Set(pauseController, "_backDropAudioSource", backdropAudioSource);
            Set(pauseController, "_musicOnSprite", Sprite("Music on"));
            Set(pauseController, "_musicOffSprite", Sprite("Music off"));
            Set(pauseController, "_musicImage", music.gameObject.AddComponent<Image>());

            GameObject winPanel = EndPanel("Win", "You won! Every foundation is full.", pauseController, gameController);
            GameObject noMovesPanel = EndPanel("NoMoves", "No moves left.", pauseController, gameController);
            field.noMovesEvent.AddListener(() => noMovesPanel.SetActive(true));

            GameObject autoFillPanel = Make("AutoFillPanel", null, 0f, 0f, false);
            Text("AutoFillText", autoFillPanel.transform, "Every card is open: finish the game automatically?", 0f, 2f);
            Button("StartAutoFill", autoFillPanel.transform, -3f, -2f, gameControllerUI.StartAutoFillingOnClick);
            Button("CancelAutoFill", autoFillPanel.transform, 3f, -2f, gameControllerUI.HideAutoFillingPanelOnClick);

            field.gameAnimator.states["Entry"] = State(null, null, "CheckGame");
            field.gameAnimator.states["StartGame"] = State(null, null, "StartGame");
            field.gameAnimator.states["WinGame"] = State(new[] { winPanel }, null);
            field.gameAnimator.states["ShowAutoFillingPanel"] = State(new[] { autoFillPanel }, null);
            field.gameAnimator.states["HideAutoFillingPanel"] = State(null, new[] { autoFillPanel });
        }

        /// <summary>A panel that offers a new game or the way out, and hides itself on a new game.</summary>
        private static GameObject EndPanel(string name, string message, PauseController pauseController, GameController gameController)
        {
            GameObject panel = Make(name + "Panel", null, 0f, 0f, false);
            Text(name + "Text", panel.transform, message, 0f, 2f);
            Button(name + "NewGame", panel.transform, -3f, -2f, () => panel.SetActive(false), pauseController.NewGameOnClick);
            Button(name + "Exit", panel.transform, 3f, -2f, gameController.ExitGame);
            return panel;
        }
    }
}
