/*
 * Command identifiers; GameControllerUI passes their ordinal values as ints.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum ComandEnum { PassComand, ShuffleComand, AutoFillComand, PromptComand, StartGameComand, UndoComand }
}
