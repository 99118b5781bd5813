using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>
    /// Scene 4: the tutorial's texts, instrument choice, suit and card displays, then a scripted
    /// game over all 52 cards whose guided turns end in classic play.
    /// </summary>
    public static class TutorialSceneBuilder
    {
        private static readonly string[] _texts =
        {
            "Welcome! In this solitaire every card is a note: its rank is the pitch, its suit the length.",
            "Choose the instrument the cards will play, then tap it again to go on.",
            "Listen to the notes of each length.",
            "Four random cards: tap one to hear it again.",
            "Now a game. Move the glowing card onto the card that glows next.",
            "Well done! A card goes on one a pitch higher, of a length from the other group.",
            "When no move is left, tap the deck to open its next card.",
            "Tap a card to send it up to its foundation. Fill all four to finish."
        };

        public static void Build()
        {
            AudioService audioService = AudioService(null);
            Text tutorialText = Text("TutorialText", null, _texts[0], 0f, 10f);
            GameObject nextStepHint = Make("NextStepHint", null, 10f, -7f, false);
            Text("NextStepHintText", nextStepHint.transform, "Press Next");
            TutorialController tutorialController = Make("TutorialController").AddComponent<TutorialController>();
            Button nextStep = Button("Next", null, 10f, -9f, tutorialController.NextButtonOnClick);
            Button("Skip", null, -10f, -9f, Make("SkipTutorialController").AddComponent<SkipTutorialController>().SkipTutorialOnClick);

            GameObject turns = Make("TutorialTurnController");
            TutorialTurnController turnController = turns.AddComponent<TutorialTurnController>();
            TutorialGameModel gameModel = turns.AddComponent<TutorialGameModel>();
            Set(turnController, "_tutorialGameModel", gameModel);

            GameObject table = Make("GameTable");
            GameObject gameField = Make("GameField", table.transform, 0f, 0f, false);
            var field = new GameFieldBuilder(table, gameField.transform, turnController);

            TutorialHintController hintController = Make("TutorialHintController").AddComponent<TutorialHintController>();
            Set(hintController, "_tutorialController", tutorialController);
            Set(hintController, "_foundationController", field.foundationController);
            Set(hintController, "_tableController", field.tableController);
            Set(hintController, "_deckController", field.deckController);
            Set(gameModel, "_tutorialHintController", hintController);
            Set(gameModel, "_tutorialBaseTurnDatas", new List<TutorialBaseTurnData>
            {
                TableTurn(NoteEnum.Octave, NoteDurationEnum.HalfNote, NoteEnum.ThreeNoteChord, NoteDurationEnum.WholeNote),
                TableTurn(NoteEnum.Interval, NoteDurationEnum.EighthNote, NoteEnum.Octave, NoteDurationEnum.HalfNote),
                ScriptableObject.CreateInstance<TutorialDeckTurnData>(),
                TableTurn(NoteEnum.ThreeNoteChord, NoteDurationEnum.QuarterNote, NoteEnum.FourNoteChord, NoteDurationEnum.EighthNote),
                TableTurn(NoteEnum.Interval, NoteDurationEnum.WholeNote, NoteEnum.CC, NoteDurationEnum.WholeNote)
            });

            CardsAppearanceController cardsAppearance = Make("CardsAppearanceController").AddComponent<CardsAppearanceController>();
            Set(cardsAppearance, "_generation", Generation(field));
            Set(cardsAppearance, "_tutorialController", tutorialController);
            Set(cardsAppearance, "_gameTableAnimator", field.gameAnimator);
            Set(cardsAppearance, "_nextStepText", nextStepHint);
            Set(cardsAppearance, "_nextStepButton", nextStep);
            Set(cardsAppearance, "_tutorialText", tutorialText);
            Set(cardsAppearance, "_cardFactory", field.cardFactory);
            Set(cardsAppearance, "_cardsParents", Enumerable.Range(0, 13).Select(i => Make("Slot" + (i + 1), null, -12f + 2f * i, 4f)).ToList());

            GameObject tutorialAnimator = Make("TutorialAnimator");
            Animator animator = tutorialAnimator.AddComponent<Animator>();
            TutorialAnimationEventController animationEvents = AnimationEvents(tutorialAnimator, cardsAppearance, turnController, tutorialController, field);
            AnimationEvents(table, cardsAppearance, turnController, tutorialController, field);

            GameObject instrumentsPanel = Make("InstrumentsPanel", null, 0f, 0f, false);
            TutorialInstrumentsButtonsController instruments = instrumentsPanel.AddComponent<TutorialInstrumentsButtonsController>();
            Set(instruments, "_instrumentsGlowButtonsImages", InstrumentButtons(instrumentsPanel.transform, 0f, instruments.SetMusicalInstrumentOnclick, audioService));
            Set(instruments, "_tutorialController", tutorialController);
            Button("ChangeText", instrumentsPanel.transform, 0f, -4f, tutorialController.ChangeTextInChooseInstrumentTextOnClick);

            Set(tutorialController, "_tutorialAnimationEventController", animationEvents);
            Set(tutorialController, "_tutorialHintController", hintController);
            Set(tutorialController, "_hintContonroller", field.hintContonroller);
            Set(tutorialController, "_cardsAppearanceController", cardsAppearance);
            Set(tutorialController, "_animator", animator);
            Set(tutorialController, "_nextStepButton", nextStep);
            Set(tutorialController, "_tutorialText", tutorialText);
            Set(tutorialController, "_tutorialTextStructure", new[]
            {
                _texts[0], _texts[1], _texts[2], _texts[3], "The note C in each length:|whole |half |quarter |eighth", _texts[4], _texts[5], _texts[6], _texts[7]
            }.Select(text => new TutorialTextStructure { tutorialTextParts = text.Split('|').ToList() }).ToList());
            Set(tutorialController, "_suitsTextStructure", Enum.GetValues(typeof(NoteDurationEnum)).Cast<NoteDurationEnum>().Select(duration => new TutorialTextStructure
            {
                tutorialTextParts = new[] { "Hear the " + duration + "s, from C up:" }
                    .Concat(Enum.GetValues(typeof(NoteEnum)).Cast<NoteEnum>().Skip(1).Select(note => " " + note))
                    .Concat(new[] { " - and the Rest is silent." }).ToList()
            }).ToList());

            animator.states["Entry"] = State(null, null, "HideNextStepText", "ShowNextStepText");
            animator.states["NextStep=1"] = State(new[] { instrumentsPanel }, null, "BlockTouch", "ShowTutorialText");
            animator.states["NextStep=2"] = State(null, new[] { instrumentsPanel }, "ShowSuit");
            animator.states["NextStep=3"] = State(null, null, "ShowTutorialText", "ShowRandomFourCards");
            animator.states["NextStep=4"] = State(null, null, "ShowCCards");
            animator.states["NextStep=5"] = State(null, new[] { nextStepHint }, "ShowTutorialText", "StartTutorialGame");
            animator.states["LastAnimation"] = State(null, new[] { nextStep.gameObject });
            field.gameAnimator.states["StartTutorialGame"] = State(new[] { gameField }, null, "StartGame", "DisplayTutorialHint@0.5");
        }

        private static TutorialAnimationEventController AnimationEvents(GameObject animatorObject, CardsAppearanceController cardsAppearance,
            TutorialTurnController turnController, TutorialController tutorialController, GameFieldBuilder field)
        {
            TutorialAnimationEventController animationEvents = animatorObject.AddComponent<TutorialAnimationEventController>();
            Set(animationEvents, "_cardsAppearanceController", cardsAppearance);
            Set(animationEvents, "_tutorialTurnController", turnController);
            Set(animationEvents, "_tutorialController", tutorialController);
            Set(animationEvents, "_commandController", field.comandController);
            return animationEvents;
        }

        private static TutorialTableTurnData TableTurn(NoteEnum fromNote, NoteDurationEnum fromDuration, NoteEnum toNote, NoteDurationEnum toDuration)
        {
            TutorialTableTurnData turn = ScriptableObject.CreateInstance<TutorialTableTurnData>();
            turn.fromNoteName = fromNote;
            turn.fromNoteDuration = fromDuration;
            turn.toNoteName = toNote;
            turn.toNoteDuration = toDuration;
            return turn;
        }

        /// <summary>
        /// Foundations hold Rest to CC of each length; the other 16 cards lie in the deck (its last
        /// card on top) and the columns, so that the turns above walk through them.
        /// </summary>
        private static List<TutorialGameGenerationStructure> Generation(GameFieldBuilder field)
        {
            var piles = new List<Tuple<Component, string>>
            {
                Tuple.Create((Component)field.deckController.deckPill, "3C Diamonds, Octave Spades, Interval Hearts, 3C Hearts"),
                Tuple.Create((Component)field.tableController.pills[0].tablePill, "4C Clubs, 3C Clubs+"),
                Tuple.Create((Component)field.tableController.pills[1].tablePill, "Octave Diamonds+"),
                Tuple.Create((Component)field.tableController.pills[2].tablePill, "Interval Spades+"),
                Tuple.Create((Component)field.tableController.pills[3].tablePill, "4C Spades+"),
                Tuple.Create((Component)field.tableController.pills[4].tablePill, "Interval Clubs+"),
                Tuple.Create((Component)field.tableController.pills[5].tablePill, "4C Diamonds, Octave Hearts, Interval Diamonds+"),
                Tuple.Create((Component)field.tableController.pills[6].tablePill, "4C Hearts, 3C Spades, Octave Clubs+")
            };
            piles.AddRange(field.foundationController.foundations.Select((foundation, suit) => Tuple.Create((Component)foundation,
                string.Join(", ", Enum.GetNames(typeof(NoteEnum)).Take(9).Select(note => note + " " + (SuitsEnum)suit + "+")))));

            return piles.Select(pile => new TutorialGameGenerationStructure
            {
                pillElement = pile.Item1.gameObject,
                pillElementsSequences = pile.Item2.Split(new[] { ", " }, StringSplitOptions.None).Select(Card).ToList()
            }).ToList();
        }

        /// <summary>"Rank Suit", ending in + when the card lies open; 3C and 4C are the chords.</summary>
        private static TutorialPillElementSequance Card(string card)
        {
            string[] words = card.TrimEnd('+').Split(' ');
            string rank = words[0] == "3C" ? "ThreeNoteChord" : words[0] == "4C" ? "FourNoteChord" : words[0];
            return new TutorialPillElementSequance
            {
                cardsRanks = (NoteEnum)Enum.Parse(typeof(NoteEnum), rank),
                cardsSuits = (SuitsEnum)Enum.Parse(typeof(SuitsEnum), words[1]),
                isCardOpen = card.EndsWith("+")
            };
        }
    }
}
