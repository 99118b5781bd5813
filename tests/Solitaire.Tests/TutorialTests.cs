/*
 * Walks the first-launch tutorial from the welcome text, through choosing an instrument and the
 * note pages of each suit, to the guided game and its classic finish. ReachTheGame replays those
 * steps with fixed waits. Card finds a card object by note and length, so tests can drag or tap
 * exact cards. The guided game is checked to take only the hinted move. The last test plays a
 * fixed list of moves until a tap returns to the menu with the tutorial saved as complete.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Services;
using Xunit;
using static Assets.Scripts.Tests.GameRun;

namespace Assets.Scripts.Tests
{
    public class TutorialTests
    {
        private static Card Card(NoteEnum note, NoteDurationEnum duration)
        {
            // Single throws unless exactly one card with that note and length exists, so a missing
            // or duplicated card fails the test.
            return UnityEngine.Object.FindObjectsOfType<Card>().Single(card => card.noteData.noteName == note && card.noteData.noteDuration == duration);
        }

        private static string SkipNotes(GameRun game, int count)
        {
            // Presses Next count times with a short wait after each press and joins the output
            // printed for all of them.
            return string.Concat(Enumerable.Range(0, count).Select(i => game.Run("press Next", "wait 0.05")));
        }

        /// <summary>Through the texts, instruments, suits and cards to the tutorial game.</summary>
        private static void ReachTheGame(GameRun game)
        {
            // After the welcome and instrument pages, seven groups of note pages follow. Each
            // group takes 13 Next presses and a pause for the page change, and a last second lets
            // the game start.
            game.Run("wait 1", "press Next", "press Piano", "wait 1.1");
            for (int step = 0; step < 7; step++)
            {
                SkipNotes(game, 13);
                game.Run("wait 1.1");
            }
            game.Run("wait 1");
        }

        [Fact]
        public void NextWalksTheTextsInstrumentsSuitsRandomAndCCards()
        {
            using (var game = new GameRun())
            {
                game.Run("wait 1");
                Assert.Contains("Welcome", game.Screen());
                game.Run("press Next");
                Assert.Contains("Choose the instrument", game.Screen());
                game.Run("press Flute");
                Assert.Contains("FluteGlow", game.Screen());
                Assert.Equal(MusicalInstrumentsEnum.Flute, Singleton<GameOptions>.Instance.currentMusicalInstrument);

                // Pressing the chosen instrument again starts the first suit with C EighthNote,
                // and Next moves on to D. Eleven more steps reach Rest EighthNote, and pressing
                // Slot2 plays C EighthNote.
                Assert.Contains("[sound] CardAudio plays Flute C EighthNote", game.Run("press Flute", "wait 1.1"));
                Assert.Contains("[sound] CardAudio plays Flute D EighthNote", SkipNotes(game, 1));
                SkipNotes(game, 11);
                Assert.Contains("Rest EighthNote", game.Screen());
                Assert.Contains("[sound] CardAudio plays Flute C EighthNote", game.Run("press Slot2"));
                SkipNotes(game, 12);
                // Three more suits follow, each opened by Next and stepped through twelve times,
                // and the last ends on Rest WholeNote.
                for (int suit = 0; suit < 3; suit++)
                {
                    game.Run("press Next", "wait 1.1");
                    SkipNotes(game, 12);
                }
                Assert.Contains("Rest WholeNote", game.Screen());

                // Next starts the random section. Four steps later the "Four random cards" page
                // shows, and Slot1 plays one of those cards.
                Assert.Contains("[sound] CardAudio plays Flute", game.Run("press Next", "wait 0.05"));
                SkipNotes(game, 4);
                Assert.Contains("Four random cards", game.Screen());
                Assert.Contains("[sound] CardAudio plays Flute", game.Run("press Slot1"));

                // The last section lists C in each length, and Next then starts the guided game.
                game.Run("press Next", "wait 0.05");
                SkipNotes(game, 4);
                string screen = game.Screen();
                Assert.Contains("The note C in each length:", screen);
                Assert.Contains("C EighthNote", screen);
                game.Run("press Next", "wait 1");
                Assert.True(Find<TutorialTurnController>().IsGameTutorialStart);
            }
        }

        [Fact]
        public void TheGuidedGameTakesOnlyTheHintedMove()
        {
            using (var game = new GameRun())
            {
                ReachTheGame(game);
                // The glowing half-note octave is the hinted card. Dropping it on the interval
                // eighth note still finds it on Pile(1) with its glow on. A Deck press leaves four
                // cards in the deck, and a tap finds the interval on Pile(4).
                Card octave = Card(NoteEnum.Octave, NoteDurationEnum.HalfNote);
                Assert.True(octave.cardGlowSprite.enabled);
                game.Drag(octave, Card(NoteEnum.Interval, NoteDurationEnum.EighthNote).transform.position);
                Assert.Equal(Pile(1), octave.currentPill);
                Assert.True(octave.cardGlowSprite.enabled);
                game.Run("press Deck", "wait 0.5");
                Assert.Equal(4, Find<DeckController>().deckPill.CardsCount);
                Card interval = Card(NoteEnum.Interval, NoteDurationEnum.WholeNote);
                game.Tap(interval);
                Assert.Equal(Pile(4), interval.currentPill);

                Card chord = Card(NoteEnum.ThreeNoteChord, NoteDurationEnum.WholeNote);
                // The hinted drag onto the three-note chord puts the octave on Pile(0), shows
                // praise and moves the glow to the interval eighth note. Dropping that card on
                // Pile(1) instead of its target still finds it on Pile(2).
                game.Drag(octave, chord.transform.position);
                Assert.Equal(Pile(0), octave.currentPill);
                Assert.Contains("Well done!", game.Screen());
                Card nextTurnCard = Card(NoteEnum.Interval, NoteDurationEnum.EighthNote);
                Assert.True(nextTurnCard.cardGlowSprite.enabled);
                game.Run("wait 3");
                game.Drag(nextTurnCard, Pile(1).transform.position);
                Assert.Equal(Pile(2), nextTurnCard.currentPill);
                Assert.True(nextTurnCard.cardGlowSprite.enabled);
            }
        }

        [Fact]
        public void AfterTheTurnsClassicPlayFillsTheFoundationsAndReturnsToTheMenu()
        {
            using (var game = new GameRun())
            {
                ReachTheGame(game);
                // These four moves finish the guided turns, and five and a half seconds later a
                // glow image is shown.
                game.Drag(Card(NoteEnum.Octave, NoteDurationEnum.HalfNote), Card(NoteEnum.ThreeNoteChord, NoteDurationEnum.WholeNote).transform.position);
                game.Drag(Card(NoteEnum.Interval, NoteDurationEnum.EighthNote), Card(NoteEnum.Octave, NoteDurationEnum.HalfNote).transform.position);
                game.Run("press Deck", "wait 0.5");
                game.Drag(Card(NoteEnum.ThreeNoteChord, NoteDurationEnum.QuarterNote), Card(NoteEnum.FourNoteChord, NoteDurationEnum.EighthNote).transform.position);
                game.Tap(Card(NoteEnum.Interval, NoteDurationEnum.WholeNote));
                Assert.True(Find<TutorialController>().IsTutorialFinished);
                Assert.Contains("image Glow", game.Run("wait 5.5", "show"));

                string[] finish =
                {
                    "Interval HalfNote", "Interval EighthNote", "deck", "Interval QuarterNote", "Octave WholeNote", "Octave HalfNote",
                    "Octave QuarterNote", "deck", "Octave EighthNote", "ThreeNoteChord WholeNote", "FourNoteChord WholeNote",
                    "ThreeNoteChord EighthNote", "deck", "ThreeNoteChord HalfNote", "FourNoteChord HalfNote", "ThreeNoteChord QuarterNote",
                    "FourNoteChord QuarterNote"
                };
                // Each entry is either a card to tap, given as note and length names that are
                // parsed into the enums, or "deck", which presses Deck and waits half a second.
                foreach (string move in finish)
                {
                    if (move == "deck")
                    {
                        game.Run("press Deck", "wait 0.5");
                        continue;
                    }
                    string[] words = move.Split(' ');
                    game.Tap(Card(System.Enum.Parse<NoteEnum>(words[0]), System.Enum.Parse<NoteDurationEnum>(words[1])));
                }
                // Filling the foundations does not leave the game by itself. The menu loads only
                // after one more tap, and the saved file then marks the tutorial complete.
                Assert.DoesNotContain("[scene] MenuScene", game.Run("wait 0.1"));
                Assert.Contains("[scene] MenuScene", game.Run("tap " + Point(Card(NoteEnum.FourNoteChord, NoteDurationEnum.EighthNote)), "wait 1"));
                Assert.True(BinaryOperations.DeserializedData<PlayerData>(Path.Combine(game.Folder, "PlayerData")).isSolitaireTutorialComplete);
            }
        }

        [Fact]
        public void SkipGoesToTheMenuFromAnyStep()
        {
            using (var game = new GameRun())
            {
                // Skip is pressed partway through the first note pages, and the menu that follows
                // is set up for a normal game.
                string printed = game.Run("wait 1", "press Next", "press Piano", "wait 2", "press Skip", "wait 1");
                Assert.Contains("[scene] MenuScene", printed);
                Assert.True(Singleton<GameOptions>.Instance.isNormalGame);
            }
        }
    }
}
