/*
 * Checks the rules for placing cards on columns, foundations and the deck, and how commands are
 * queued, inside a game started with PlayGame. NewLayout and Lay, imported statically from
 * GameRun, build a new layout from named cards such as "E HalfNote+". Pile(n) and Foundation(n)
 * pick out a column or a foundation by index. Loose parks one card on the opened deck, so IsCanPut
 * can be asked about it while it sits in no column.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Cards;
using Xunit;
using static Assets.Scripts.Tests.GameRun;

namespace Assets.Scripts.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Each call lays one more card on the opened deck and returns that card.
        /// </summary>
        private static Card Loose(string card)
        {
            return Lay(Find<DeckController>().deckOpenedPill, card)[0];
        }

        [Fact]
        public void AColumnTakesOneRankLowerFromTheOtherLengthGroup()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // On an E HalfNote, D WholeNote and D EighthNote are accepted, but D QuarterNote,
                // C and F are refused. On an E QuarterNote, D HalfNote is refused. On an E
                // WholeNote, D QuarterNote is accepted and D EighthNote is refused.
                NewLayout(() => Lay(Pile(0), "E HalfNote+"));
                Assert.True(Pile(0).IsCanPut(Loose("D WholeNote+")));
                Assert.True(Pile(0).IsCanPut(Loose("D EighthNote+")));
                Assert.False(Pile(0).IsCanPut(Loose("D QuarterNote+")));
                Assert.False(Pile(0).IsCanPut(Loose("C WholeNote+")));
                Assert.False(Pile(0).IsCanPut(Loose("F WholeNote+")));
                NewLayout(() => Lay(Pile(0), "E QuarterNote+"));
                Assert.False(Pile(0).IsCanPut(Loose("D HalfNote+")));
                NewLayout(() => Lay(Pile(0), "E WholeNote+"));
                Assert.True(Pile(0).IsCanPut(Loose("D QuarterNote+")));
                Assert.False(Pile(0).IsCanPut(Loose("D EighthNote+")));
                // In this layout only Pile(0) was given a card, and Pile(1) must still refuse this
                // one.
                Assert.False(Pile(1).IsCanPut(Loose("ThreeNoteChord WholeNote+")));
            }
        }

        [Fact]
        public void AFoundationStartsWithARestAndTakesSingleCardsOfItsLengthUpward()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                NewLayout(() => { });
                FoundationController foundations = Find<FoundationController>();
                // With the foundations empty, a C gets no place, while a Rest gets the first
                // foundation. Once a Rest HalfNote is there, only C HalfNote fits on it. A
                // two-card group gets no foundation, and the deck never takes a card back.
                Assert.Null(foundations.GetAvailablePill(new[] { Loose("C HalfNote+") }));
                Card rest = Loose("Rest HalfNote+");
                Assert.Equal(Foundation(0), foundations.GetAvailablePill(new[] { rest }));
                Foundation(0).AddCard(rest);
                Assert.True(Foundation(0).IsCanPut(Loose("C HalfNote+")));
                Assert.False(Foundation(0).IsCanPut(Loose("C QuarterNote+")));
                Assert.False(Foundation(0).IsCanPut(Loose("D HalfNote+")));
                Assert.Null(foundations.GetAvailablePill(new[] { Loose("C HalfNote+"), Loose("Rest WholeNote+") }));
                Assert.False(Find<DeckController>().deckPill.IsCanPut(rest));
            }
        }

        [Fact]
        public void ACommandAskedForWhileAnotherRunsIsDropped()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // The second Deck press comes while the first is still running, so after the wait
                // only one card has been opened.
                game.Run("press Deck", "press Deck", "wait 0.5");
                Assert.Equal(1, Find<DeckController>().deckOpenedPill.CardsCount);
            }
        }

        [Fact]
        public void UndoingAMoveFromTheOpenedDeckAndATakeBackRestoresTheOpenedCards()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                DeckController deck = Find<DeckController>();
                Card[] opened = null;
                NewLayout(() =>
                {
                    Lay(Pile(0), "E WholeNote+");
                    opened = Lay(deck.deckPill, "D HalfNote");
                    Lay(Pile(6), "B EighthNote");
                });
                // The deck's only card is opened and dragged onto Pile(0). Undo must send it back
                // to the opened deck, not to the deck.
                game.Run("press Deck", "wait 0.5");
                game.Drag(opened[0], Pile(0).GetLastCard.transform.position);
                Assert.Equal(Pile(0), opened[0].currentPill);
                game.Run("press Undo", "wait 0.5");
                Assert.Equal(deck.deckOpenedPill, opened[0].currentPill);
                // With the deck empty, this press takes the opened card back into the deck.
                // Undoing that must put it on the opened deck again.
                game.Run("press Deck", "wait 0.5");
                Assert.Equal(1, deck.deckPill.CardsCount);
                game.Run("press Undo", "wait 0.5");
                Assert.Equal(1, deck.deckOpenedPill.CardsCount);
            }
        }
    }
}
