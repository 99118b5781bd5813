using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Assets.Scripts.Scenes.SceneParts;

namespace Assets.Scripts.Scenes
{
    /// <summary>
    /// The game field shared by the core and tutorial scenes: deck, opened deck, seven columns,
    /// four foundations, their controllers and the card factory with its prefabs.
    /// </summary>
    public class GameFieldBuilder
    {
        public const float CARD_WIDTH = 3f;
        public const float CARD_HEIGHT = 4.5f;

        public GameController gameController;
        public Animator gameAnimator;
        public ComandController comandController;
        public ActionController actionController;
        public GameFieldController gameFieldController;
        public HintContonroller hintContonroller;
        public FoundationController foundationController;
        public TableController tableController;
        public DeckController deckController;
        public CardFactory cardFactory;
        public GameControllerUI gameControllerUI;
        public UnityEvent noMovesEvent = new UnityEvent();

        /// <summary>The GameController and its Animator go on gameObject; the piles under field.</summary>
        public GameFieldBuilder(GameObject gameObject, Transform field, TutorialTurnController tutorialTurnController)
        {
            gameController = gameObject.AddComponent<GameController>();
            gameAnimator = gameObject.AddComponent<Animator>();
            comandController = Make("ComandController", field).AddComponent<ComandController>();
            actionController = Make("ActionController", field).AddComponent<ActionController>();
            gameFieldController = Make("GameFieldController", field).AddComponent<GameFieldController>();
            hintContonroller = Make("HintContonroller", field).AddComponent<HintContonroller>();
            foundationController = Make("FoundationController", field).AddComponent<FoundationController>();
            tableController = Make("TableController", field).AddComponent<TableController>();
            deckController = Make("DeckController", field).AddComponent<DeckController>();
            gameControllerUI = Make("GameControllerUI", field).AddComponent<GameControllerUI>();
            cardFactory = Make("CardFactory", field).AddComponent<CardFactory>();

            Set(gameController, "_hintContonroller", hintContonroller);
            Set(gameController, "_gameFieldController", gameFieldController);
            Set(gameController, "_comandController", comandController);
            Set(gameController, "_animator", gameAnimator);

            Set(actionController, "_tableController", tableController);
            Set(actionController, "_hintController", hintContonroller);
            Set(actionController, "_gameControllerUI", gameControllerUI);
            Set(actionController, "_deckController", deckController);

            Set(gameFieldController, "_deckController", deckController);
            Set(gameFieldController, "_tableController", tableController);
            Set(gameFieldController, "_foundationController", foundationController);

            Set(hintContonroller, "_noMovesEvent", noMovesEvent);
            Set(hintContonroller, "_gameController", gameController);
            Set(hintContonroller, "_foundationController", foundationController);
            Set(hintContonroller, "_tableController", tableController);
            Set(hintContonroller, "_deckController", deckController);

            Set(gameControllerUI, "_animator", gameAnimator);
            Set(gameControllerUI, "_comandController", comandController);
            Set(gameControllerUI, "_gameFieldController", gameFieldController);
            Set(gameControllerUI, "_hintContonroller", hintContonroller);

            foundationController.foundations = Enumerable.Range(0, 4).Select(i =>
                Pile<FoundationElement>("Foundation" + (i + 1), field, 3.5f * i, 6f, "Foundation slot")).ToList();
            Set(foundationController, "_skipFillingButton", Button("SkipCard", field, 6f, -9f));
            Set(foundationController, "_gameController", gameController);
            Set(foundationController, "_deckController", deckController);
            Set(foundationController, "_tableController", tableController);
            Set(foundationController, "_actionController", actionController);

            tableController.pills = Enumerable.Range(0, 7).Select(i => new ColumnStructure
            {
                tablePill = Pile<TableElement>("Column" + (i + 1), field, -10.5f + 3.5f * i, 1f, "Column slot"),
                maxInitialCardInPill = i + 1
            }).ToList();
            Set(tableController, "_actionController", actionController);
            Set(tableController, "_hintContonroller", hintContonroller);

            deckController.deckPill = Make("DeckPile", field, -10.5f, 6f).AddComponent<DeckElelemt>();
            deckController.deckOpenedPill = Make("OpenedDeck", field, -7f, 6f).AddComponent<DeckOpenedElement>();
            Button deckButton = Button("Deck", field, -10.5f, 6f, deckController.DeckOnClick);
            DeckUI deckUI = deckButton.gameObject.AddComponent<DeckUI>();
            deckUI.hasPassesSprite = Sprite("Deck");
            deckUI.hasNotPassesSprite = Sprite("Deck (no passes left)");
            deckUI.deckImage = deckButton.gameObject.AddComponent<Image>();
            deckUI.deckImage.sprite = deckUI.hasPassesSprite;
            deckUI.deckGlow = Image("DeckGlow", deckButton.transform, "Glow", 0f, 0f, false);
            deckController.deckUI = deckUI;
            var onDeckClick = new UnityEvent();
            onDeckClick.AddListener(() => comandController.SetComand((int)ComandEnum.PassComand));
            Set(deckController, "onClickEvetn", onDeckClick);
            Set(deckController, "_cardFactory", cardFactory);
            Set(deckController, "_tableController", tableController);
            Set(deckController, "_tutorialTurnController", tutorialTurnController);
            Set(deckController, "_gameFieldController", gameFieldController);

            cardFactory.cardPrefab = CardPrefab("Card", typeof(CardInputController), true);
            cardFactory.tutorialCardPrefab = CardPrefab("TutorialCard", typeof(TutorialCardInputController), true);
            cardFactory.tutorialUICardPrefab = CardPrefab("TutorialUICard", typeof(TutorialUICardInputController), false);
            cardFactory.cardGraphics = new[] { string.Empty, " (modern)" }.Select(CardGraphics).ToList();
        }

        /// <summary>A pile: tag Pill, a collider, its highlight image as first child.</summary>
        private static T Pile<T>(string name, Transform field, float x, float y, string slotSprite) where T : Component
        {
            GameObject pile = Make(name, field, x, y);
            pile.tag = "Pill";
            Image(name + "Highlight", pile.transform, "Highlight", 0f, 0f, false);
            pile.AddComponent<SpriteRenderer>().sprite = Sprite(slotSprite);
            pile.AddComponent<BoxCollider2D>().size = new Vector2(CARD_WIDTH, CARD_HEIGHT);
            return pile.AddComponent<T>();
        }

        private static GameObject CardPrefab(string name, Type inputController, bool isTouchable)
        {
            GameObject prefab = GameObject.CreatePrefab(name);
            prefab.tag = "Card";
            Card card = prefab.AddComponent<Card>();
            prefab.AddComponent(inputController);
            card.cardCanvas = prefab.AddComponent<Canvas>();
            if (isTouchable)
            {
                prefab.AddComponent<BoxCollider2D>().size = new Vector2(CARD_WIDTH, CARD_HEIGHT);
            }
            card.cardLocalTransform = Make("CardView", prefab.transform).transform;
            card.cardFaceSprite = Image("Face", card.cardLocalTransform, "Face");
            card.cardFaceSprite.gameObject.SetActive(false);
            card.cardSuitSprite = Image("Back", card.cardLocalTransform, "Back");
            card.cardGlowSprite = Image("Glow", card.cardLocalTransform, "Glow", 0f, 0f, false);
            return prefab;
        }

        /// <summary>A back sprite and 4 x 13 face sprites named by pitch and length.</summary>
        private static CardGraphicStructure CardGraphics(string design)
        {
            return new CardGraphicStructure
            {
                suitSprite = Sprite("Back" + design),
                cards = Enum.GetValues(typeof(NoteDurationEnum)).Cast<NoteDurationEnum>().Select(duration => new CardSpritesStructure
                {
                    cardsSprites = Enum.GetValues(typeof(NoteEnum)).Cast<NoteEnum>().Select(note => Sprite(note + " " + duration + design)).ToList()
                }).ToList()
            };
        }
    }
}
