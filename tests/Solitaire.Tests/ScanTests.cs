/*
 * Checks the camera scan scene reached from the menu. It covers the tracking targets and their
 * handlers, the sounds played as cards are found and lost, and the scan tutorial that shows only
 * once. Scan returns a run that is already in the scan scene, and each test disposes it through
 * using.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Services;
using Vuforia;
using Xunit;

namespace Assets.Scripts.Tests
{
    public class ScanTests
    {
        private static GameRun Scan()
        {
            // The run starts past the solitaire tutorial, and the wait after Scan lets the scan
            // scene load.
            var game = new GameRun(true);
            game.Run("wait 1", "press Scan", "wait 1");
            return game;
        }

        [Fact]
        public void WhenTheCameraStartsEveryCardGetsAHandler()
        {
            using (Scan())
            {
                TrackableBehaviour[] trackables = UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>();
                // Expects 52 targets, each named after its target, all placed under one
                // "Trackables" parent and each carrying both handlers.
                Assert.Equal(52, trackables.Length);
                Assert.All(trackables, trackable =>
                {
                    Assert.Equal(trackable.TrackableName, trackable.name);
                    Assert.Equal("Trackables", trackable.transform.parent.name);
                    Assert.NotNull(trackable.GetComponent<DefaultTrackableEventHandler>());
                    Assert.NotNull(trackable.GetComponent<TurnOffBehaviour>());
                });
            }
        }

        [Fact]
        public void ASeenCardPlaysItsClipAndCutsTheLastOneOff()
        {
            using (GameRun game = Scan())
            {
                Assert.Contains("[sound] StringInstrument plays C_HalfNote", game.Run("send C_HalfNote CardFound"));
                // A newly found card must stop the current clip before its own clip plays, in that
                // order. Losing a card prints nothing from the instrument.
                string printed = game.Run("send Rest_EighthNote CardFound");
                Assert.Contains("[sound] StringInstrument stops\n[sound] StringInstrument plays Rest_EighthNote", printed);
                Assert.DoesNotContain("StringInstrument", game.Run("send Rest_EighthNote CardLost"));
            }
        }

        [Fact]
        public void TheScanTutorialShowsUntilCompletedAndBackGoesToTheMenu()
        {
            using (GameRun game = Scan())
            {
                // The tutorial shows on the first visit. Completing it saves the flag, so coming
                // back from the menu does not show it again.
                Assert.Contains("ScanTutorialText", game.Screen());
                game.Run("press ScanTutorialDone");
                Assert.DoesNotContain("ScanTutorialText", game.Screen());
                Assert.True(BinaryOperations.DeserializedData<PlayerData>(Path.Combine(game.Folder, "PlayerData")).isScannerTutorialComplete);
                Assert.Contains("[scene] MenuScene", game.Run("press Back", "wait 1"));
                game.Run("press Scan", "wait 1");
                Assert.DoesNotContain("ScanTutorialText", game.Screen());
            }
        }
    }
}
