using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Controller;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Scenes;
using Assets.Scripts.Services;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Assets.Scripts.Tests
{
    /// <summary>
    /// One run of the game as the start command makes it, in its own persistent folder, typed
    /// commands in and the printed lines out.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private static readonly TextWriter _console = Console.Out;
        private readonly bool _isOwnFolder;
        private int _read;

        public string Folder { get; }

        public GameRun(bool isTutorialComplete = false, string folder = null)
        {
            _isOwnFolder = folder == null;
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "solitaire-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            if (isTutorialComplete)
            {
                BinaryOperations.SerializeData(new PlayerData { isSolitaireTutorialComplete = true }, Path.Combine(Folder, "PlayerData"));
            }
            Console.SetOut(_output);
            Player.Reset();
            Program.Boot(Folder);
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Player.Execute(command);
            }
            string all = _output.ToString();
            string printed = all.Substring(_read);
            _read = all.Length;
            Assert.DoesNotContain("[exception]", printed);
            return printed;
        }

        public string Screen() { return Run("show"); }

        public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>From the menu into a dealt game.</summary>
        public void PlayGame() { Run("wait 1", "press Play", "wait 2"); }

        public static List<Card> Column(int index) { return Find<TableController>().pills[index].tablePill.GetCards; }

        /// <summary>An open table card that is not a Rest, so that picking it plays a note.</summary>
        public static Card SoundingCard()
        {
            return Enumerable.Range(0, 7).Select(i => Column(i).Last()).First(card => card.noteData.noteName != NoteEnum.Rest);
        }

        public static string Point(Card card)
        {
            Vector3 p = card.transform.position;
            return FormattableString.Invariant($"{p.x} {p.y}");
        }

        public void Tap(Card card) { Run("tap " + Point(card), "wait 0.5"); }

        public void Drag(Card card, Vector3 to) { Run("drag " + Point(card) + FormattableString.Invariant($" {to.x} {to.y}"), "wait 0.5"); }

        /// <summary>
        /// A layout of the test's own: the field is emptied and the history reset as a new game
        /// does, the cards are laid on the piles, then the hints start again as after a deal.
        /// </summary>
        public static void NewLayout(Action lay)
        {
            Find<GameFieldController>().ClearGameField();
            Find<ActionController>().ResetActionController();
            lay();
            Find<HintContonroller>().StartHint();
        }

        /// <summary>Cards made by the scene's card factory, as "Rank Length", ending in + when open.</summary>
        public static Card[] Lay(IPillElement pile, params string[] cards)
        {
            return cards.Select(text =>
            {
                string[] words = text.TrimEnd('+').Split(' ');
                Card card = Find<CardFactory>().GetCard((int)Enum.Parse<NoteDurationEnum>(words[1]), (int)Enum.Parse<NoteEnum>(words[0]), CardTypeEnum.card);
                if (text.EndsWith("+"))
                {
                    card.RotateCard(0);
                }
                pile.AddCard(card);
                return card;
            }).ToArray();
        }

        public static TableElement Pile(int column) { return Find<TableController>().pills[column].tablePill; }

        public static FoundationElement Foundation(int index) { return Find<FoundationController>().foundations[index]; }

        public void Dispose()
        {
            Console.SetOut(_console);
            Player.Reset();
            if (_isOwnFolder)
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
