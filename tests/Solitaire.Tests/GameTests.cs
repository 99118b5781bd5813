/*
 * Drives whole games through GameRun and checks the outcome. Each test boots a fresh run with the
 * tutorial marked complete and deals with PlayGame. Many then swap the deal for a small NewLayout
 * built from Lay calls on chosen piles. Actions go in as typed commands (press, tap, drag, wait),
 * and their printed lines are asserted. Card and pile state is read straight from the scene's
 * controllers through Find, Column, Pile and Foundation. Timed effects such as the hint glow, note
 * playback, dealing and shuffling are checked before and after given waits.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using UnityEngine;
using Xunit;
using static Assets.Scripts.Tests.GameRun;

namespace Assets.Scripts.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Gives a card's identity as name plus length, for example "E WholeNote". Comparing these
        /// strings checks that all 52 dealt faces differ and that faces moved between piles.
        /// </summary>
        private static string Note(Card card) { return card.noteData.noteName + " " + card.noteData.noteDuration; }

        [Fact]
        public void NewGameDealsShuffledCardsToSevenColumnsAndTheDeckThenHints()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                for (int i = 0; i < 7; i++)
                {
                    // Column i holds i + 1 cards, so the columns hold 1 + 2 + ... + 7 = 28 cards.
                    // Only the last card of each column is open; Take(i) covers every card below
                    // it.
                    Assert.Equal(i + 1, Column(i).Count);
                    Assert.True(Column(i).Last().isOpen);
                    Assert.DoesNotContain(Column(i).Take(i), card => card.isOpen);
                }
                List<Card> deck = Find<DeckController>().deckPill.GetCards;
                Assert.Equal(24, deck.Count);
                List<string> dealt = deck.Concat(Enumerable.Range(0, 7).SelectMany(Column)).Select(Note).ToList();
                Assert.Equal(52, dealt.Distinct().Count());
                // Sorting the 52 names and comparing with the dealt order catches an unshuffled
                // deal. A deal that came out already sorted would also fail here.
                Assert.NotEqual(dealt.OrderBy(note => note), dealt);
                // No hint glow right after the deal. One has appeared once 5 more seconds have
                // passed.
                Assert.DoesNotContain("image Glow", game.Screen());
                Assert.Contains("image Glow", game.Run("wait 5", "show"));
            }
        }

        [Fact]
        public void DeckPassesOpenCardsTakeThemBackAndStopAtThePassLimit()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                DeckController deck = Find<DeckController>();
                // One press moves one card from the deck (24 to 23) to the opened pile, face up.
                // Each pass loop below then draws whatever is left.
                game.Run("press Deck", "wait 0.2");
                Assert.Equal(23, deck.deckPill.CardsCount);
                Assert.True(deck.deckOpenedPill.GetFirstCard.isOpen);
                for (int pass = 1; pass <= 3; pass++)
                {
                    while (deck.deckPill.CardsCount > 0)
                    {
                        game.Run("press Deck", "wait 0.2");
                    }
                    Assert.Equal(24, deck.deckOpenedPill.CardsCount);
                    // The expected label for passes 1 and 2 ends in a newline, so it fails if "(no
                    // passes left)" follows "image Deck". After pass 3 that suffix must be shown,
                    // and the next press leaves the deck empty.
                    Assert.Contains(pass < 3 ? "Deck at (-10.5, 6) image Deck\n" : "image Deck (no passes left)", game.Screen());
                    game.Run("press Deck", "wait 0.2");
                }
                Assert.Equal(0, deck.deckPill.CardsCount);
                Assert.False(deck.IsCanPass);
            }
        }

        [Fact]
        public void DragMovesOpenCardsOntoAFittingColumnAndOpensTheCardBeneath()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] first = null, second = null, third = null;
                NewLayout(() =>
                {
                    // A trailing + lays the card face up. G WholeNote under D HalfNote stays
                    // closed until D leaves, and the test later checks that it opens.
                    first = Lay(Pile(0), "G WholeNote", "D HalfNote+");
                    second = Lay(Pile(1), "E WholeNote+");
                    third = Lay(Pile(2), "F QuarterNote+");
                    Lay(Pile(6), "B EighthNote");
                });
                // D HalfNote dropped on F QuarterNote is refused and stays on column 0. Dropped on
                // E WholeNote it is taken, and then the G beneath it opens. A lone G WholeNote
                // dropped on empty column 4 is refused.
                game.Drag(first[1], third[0].transform.position);
                Assert.Equal(Pile(0), first[1].currentPill);
                game.Drag(first[1], second[0].transform.position);
                Assert.Equal(Pile(1), first[1].currentPill);
                Assert.True(first[0].isOpen);
                game.Drag(first[0], Pile(4).transform.position);
                Assert.Equal(Pile(0), first[0].currentPill);
            }
        }

        [Fact]
        public void EmptyColumnTakesOnlyAFourNoteChord()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] cards = null;
                NewLayout(() =>
                {
                    cards = Lay(Pile(0), "FourNoteChord HalfNote+", "ThreeNoteChord WholeNote+");
                    Lay(Pile(6), "B EighthNote");
                });
                // ThreeNoteChord alone is refused by the empty column 3. Dragging the
                // FourNoteChord under it moves both cards, leaving column 3 with 2 and column 0
                // with 0.
                game.Drag(cards[1], Pile(3).transform.position);
                Assert.Equal(Pile(0), cards[1].currentPill);
                game.Drag(cards[0], Pile(3).transform.position);
                Assert.Equal(2, Pile(3).CardsCount);
                Assert.Equal(0, Pile(0).CardsCount);
            }
        }

        [Fact]
        public void TapSendsACardToAFoundationElseToAFittingColumn()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] cards = null, half = null;
                NewLayout(() =>
                {
                    cards = Lay(Pile(0), "C QuarterNote+", "Rest QuarterNote+");
                    Lay(Pile(1), "D WholeNote+");
                    half = Lay(Pile(2), "C HalfNote+");
                    Lay(Pile(6), "B EighthNote");
                });
                // The Rest QuarterNote goes to the first foundation, and C QuarterNote then
                // follows onto it. C HalfNote finds no foundation and goes to column 1 onto D
                // WholeNote.
                game.Tap(cards[1]);
                Assert.Equal(Foundation(0), cards[1].currentPill);
                game.Tap(cards[0]);
                Assert.Equal(Foundation(0), cards[0].currentPill);
                game.Tap(half[0]);
                Assert.Equal(Pile(1), half[0].currentPill);
            }
        }

        [Fact]
        public void PickedCardsPlayTheirNotesInTurnTintedCyanAndRestIsSilent()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] cards = null, rest = null;
                NewLayout(() =>
                {
                    cards = Lay(Pile(0), "E WholeNote+", "D HalfNote+");
                    rest = Lay(Pile(1), "Rest QuarterNote+");
                });
                // The tap runs with no wait, so only the picked card's own note has sounded so
                // far. The card beneath it, D HalfNote, must not have played yet.
                string printed = game.Run("tap " + Point(cards[0]));
                Assert.Contains("[sound] CardAudio plays Piano E WholeNote", printed);
                Assert.DoesNotContain("D HalfNote", printed);
                Assert.Equal(Color.cyan, cards[0].cardFaceSprite.color);
                // After 2 seconds D HalfNote plays, and the cyan tint has passed from the first
                // card to the second. The wait 1 lets that sequence end before the Rest is tapped,
                // so any later "plays" line could only come from the Rest.
                Assert.Contains("[sound] CardAudio plays Piano D HalfNote", game.Run("wait 2"));
                Assert.Equal(Color.white, cards[0].cardFaceSprite.color);
                Assert.Equal(Color.cyan, cards[1].cardFaceSprite.color);
                Assert.DoesNotContain("plays", game.Run("wait 1", "tap " + Point(rest[0]), "wait 1"));
            }
        }

        [Fact]
        public void UndoReversesAMoveAndAPassAndIsEnabledOnlyWithHistory()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] first = null, second = null;
                NewLayout(() =>
                {
                    first = Lay(Pile(0), "G WholeNote", "D HalfNote+");
                    second = Lay(Pile(1), "E WholeNote+");
                    Lay(Find<DeckController>().deckPill, "A HalfNote", "B HalfNote");
                    Lay(Pile(6), "B EighthNote");
                });
                // NewLayout resets the action history, so Undo starts off even though the deal
                // happened. The drag and the deck press then each add one entry.
                Assert.Contains("Undo button off", game.Screen());
                game.Drag(first[1], second[0].transform.position);
                game.Run("press Deck", "wait 0.5");
                Assert.Contains("Undo button on", game.Screen());
                // Undo works from the latest action back. The first Undo returns the deck card
                // (deck back to 2). The second returns D HalfNote to column 0 and closes the G
                // under it again, which empties the history.
                game.Run("press Undo", "wait 0.5");
                Assert.Equal(2, Find<DeckController>().deckPill.CardsCount);
                game.Run("press Undo", "wait 0.5");
                Assert.Equal(Pile(0), first[1].currentPill);
                Assert.False(first[0].isOpen);
                Assert.Contains("Undo button off", game.Screen());
            }
        }

        [Fact]
        public void ShuffleSwapsTheFacesOfClosedTableCardsWithDeckCards()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // After a deal 0 + 1 + ... + 6 = 21 table cards are closed, out of 24 in the deck.
                // Shuffle must give those 21 cards the first 21 deck faces in column order, and
                // the deck's first 21 cards their old faces.
                List<Card> closed = Enumerable.Range(0, 7).SelectMany(Column).Where(card => !card.isOpen).ToList();
                List<string> closedBefore = closed.Select(Note).ToList();
                List<string> deckBefore = Find<DeckController>().deckPill.GetCards.Select(Note).ToList();
                game.Run("press Shuffle", "wait 4");
                Assert.Equal(deckBefore.Take(closed.Count), closed.Select(Note));
                Assert.Equal(closedBefore, Find<DeckController>().deckPill.GetCards.Take(closed.Count).Select(Note));
            }
        }

        [Fact]
        public void IdleHintGlowsAndATapMovesTheGlowToItsTarget()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] cards = null, target = null;
                NewLayout(() =>
                {
                    cards = Lay(Pile(0), "D HalfNote+");
                    target = Lay(Pile(1), "E WholeNote+");
                    Lay(Pile(6), "B EighthNote");
                });
                // The hint glow is still off after 4.5 idle seconds and on by 5.1.
                game.Run("wait 4.5");
                Assert.False(cards[0].cardGlowSprite.enabled);
                game.Run("wait 0.6");
                Assert.True(cards[0].cardGlowSprite.enabled);
                // SendMessage calls the card's mouse handlers directly, without a pointer
                // position. Mouse down moves the glow from the card to its target E WholeNote.
                // Mouse up without any drag then moves the card onto column 1.
                cards[0].gameObject.SendMessage("OnMouseDown");
                Assert.False(cards[0].cardGlowSprite.enabled);
                Assert.True(target[0].cardGlowSprite.enabled);
                cards[0].gameObject.SendMessage("OnMouseUp");
                Assert.Equal(Pile(1), cards[0].currentPill);
            }
        }

        [Fact]
        public void OnlyAPassLeftMakesTheDeckGlowAndNoPassPausesWithTheNoMovesPanel()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                NewLayout(() =>
                {
                    Lay(Pile(0), "C WholeNote+");
                    Lay(Find<DeckController>().deckPill, "G HalfNote");
                });
                // With C WholeNote the only table card and one closed deck card, only a deck pass
                // is left, and the deck glows after 5.1 seconds. Pausing hides that glow.
                Assert.Contains("DeckGlow", game.Run("wait 5.1", "show"));
                Assert.DoesNotContain("DeckGlow", game.Run("press Pause", "show"));
                game.Run("press Resume");
                NewLayout(() => Lay(Pile(0), "C WholeNote+"));
                // With the deck empty and nothing to move, the no-moves panel appears by 3.1
                // seconds and pauses the field. Its new-game button deals again, refilling the
                // deck to 24.
                Assert.Contains("NoMovesText", game.Run("wait 3.1", "show"));
                Assert.True(Find<GameFieldController>().IsPaused);
                game.Run("press NoMovesNewGame", "wait 2");
                Assert.Equal(24, Find<DeckController>().deckPill.CardsCount);
                Assert.DoesNotContain("NoMovesText", game.Screen());
            }
        }

        [Fact]
        public void AllOpenTableOffersAutoFillWhichFillsTheFoundationsSkippablyToAWin()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card[] last = null;
                NewLayout(() =>
                {
                    // Two lengths start on the foundations, the other two, Rests included, in the deck.
                    string[] lengths = { "WholeNote", "HalfNote", "QuarterNote", "EighthNote" };
                    for (int i = 0; i < 4; i++)
                    {
                        // Ranks 1 to 11 are laid for each length. WholeNote and HalfNote go open
                        // onto foundations 0 and 1, which leaves the deck with 22 closed cards.
                        Lay(i < 2 ? Foundation(i) : Find<DeckController>().deckPill, Enumerable.Range(1, 11).Select(rank => (NoteEnum)rank + " " + lengths[i] + (i < 2 ? "+" : "")).ToArray());
                    }
                    Lay(Pile(0), "FourNoteChord WholeNote+", "ThreeNoteChord HalfNote+");
                    Lay(Pile(1), "FourNoteChord HalfNote+", "ThreeNoteChord WholeNote+");
                    Lay(Pile(2), "FourNoteChord QuarterNote+", "ThreeNoteChord EighthNote+");
                    Lay(Pile(3), "FourNoteChord EighthNote+");
                    last = Lay(Pile(4), "ThreeNoteChord QuarterNote+");
                });
                Assert.DoesNotContain("AutoFillText", game.Screen());
                // Putting ThreeNoteChord QuarterNote on column 3 opens no card, yet the AutoFill
                // panel appears only after this move. Eight open chord cards are left on columns 0
                // to 3. With the deck's 22, that makes 30 cards still to reach the foundations.
                game.Drag(last[0], Pile(3).GetLastCard.transform.position);
                Assert.Contains("AutoFillText", game.Screen());
                Assert.True(Find<GameFieldController>().IsPaused);
                string printed = game.Run("press StartAutoFill", "wait 1");
                for (int i = 0; i < 38; i++)
                {
                    printed += game.Run("press SkipCard", "wait 0.05");
                }
                // The skip presses still print each card's note. The fill is complete when all
                // four foundations report IsFilled and the win text has replaced the AutoFill
                // panel. No hint glow follows a win, even after 6 seconds.
                Assert.Contains("[sound] CardAudio plays Piano ThreeNoteChord HalfNote", printed);
                Assert.All(Find<FoundationController>().foundations, foundation => Assert.True(foundation.IsFilled));
                string screen = game.Screen();
                Assert.Contains("WinText", screen);
                Assert.DoesNotContain("AutoFillText", screen);
                Assert.DoesNotContain("image Glow", game.Run("wait 6", "show"));
            }
        }

        [Fact]
        public void PauseAndResume()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Card card = null;
                NewLayout(() =>
                {
                    card = Lay(Pile(0), "D HalfNote+")[0];
                    Lay(Pile(1), "E WholeNote+");
                    Lay(Pile(6), "B EighthNote");
                });
                // The glow is on before pausing, so the pause's effect on it shows. While paused a
                // tap plays nothing, and after Resume the same tap plays.
                game.Run("wait 5.1");
                Assert.True(card.cardGlowSprite.enabled);
                game.Run("press Pause");
                Assert.Contains("PauseTitle", game.Screen());
                Assert.False(card.cardGlowSprite.enabled);
                Assert.True(Find<GameFieldController>().IsPaused);
                Assert.DoesNotContain("plays", game.Run("tap " + Point(card)));
                game.Run("press Resume");
                Assert.DoesNotContain("PauseTitle", game.Screen());
                Assert.Contains("plays", game.Run("tap " + Point(card)));
            }
        }

        [Fact]
        public void MusicSwitchPausesAndResumesTheBackdrop()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // Music is switched from the pause menu. The first press pauses the backdrop and
                // sets the button's label to "Music off", and a second press resumes the backdrop.
                Assert.Contains("[sound] Backdrop pauses", game.Run("press Pause", "press Music"));
                Assert.Contains("Music at (-2, 4) image Music off", game.Screen());
                Assert.Contains("[sound] Backdrop resumes", game.Run("press Music"));
            }
        }

        [Fact]
        public void NewGamesAndExitShowAnInterstitialEveryThirdTime()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // The first two new games show no interstitial but still deal a full 24-card deck.
                // The third shows one. Exit right after it shows none and loads MenuScene.
                Assert.DoesNotContain("interstitial", game.Run("press Pause", "press NewGame", "wait 2", "press Pause", "press NewGame", "wait 2"));
                Assert.Equal(24, Find<DeckController>().deckPill.CardsCount);
                Assert.Contains("[ad] show interstitial", game.Run("press Pause", "press NewGame", "wait 2"));
                string printed = game.Run("press Pause", "press Exit", "wait 1");
                Assert.DoesNotContain("interstitial", printed);
                Assert.Contains("[scene] MenuScene", printed);
            }
        }

        [Fact]
        public void CardDesignSwitchGivesTheNextDealTheOtherSprites()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                Assert.DoesNotContain("(modern)", game.Screen());
                // The design switch is pressed while paused and takes effect only with the next
                // deal; its new backs show the "(modern)" sprite.
                game.Run("press Pause", "press CardDesign", "press NewGame", "wait 2");
                Assert.Contains("image Back (modern)", game.Screen());
            }
        }
    }
}
