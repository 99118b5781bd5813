/*
 * Scene names whose ordinals serve as build indices, as ScanMenuUI loads (int)MenuScene, so their
 * order must match the build settings.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum ScenesEnum { LoadingScene, MenuScene, CoreScene, ScanScene, TutorialScene }
}
