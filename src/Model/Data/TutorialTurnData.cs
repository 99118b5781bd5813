/*
 * ScriptableObject types that describe scripted tutorial turns, created from the Tutorial asset
 * menu.
 */
using Assets.Scripts.Model.Enums;
using UnityEngine;

namespace Assets.Scripts.Model.Data
{
    public class TutorialBaseTurnData : ScriptableObject
    {
    }

    [CreateAssetMenu(fileName = "TableTurn", menuName = "Tutorial/Table Turn")]
    public class TutorialTableTurnData : TutorialBaseTurnData
    {
        public NoteEnum toNoteName;
        public NoteDurationEnum toNoteDuration;

        public NoteEnum fromNoteName;
        public NoteDurationEnum fromNoteDuration;
    }

    [CreateAssetMenu(fileName = "DeckTurn", menuName = "Tutorial/Deck Turn")]
    public class TutorialDeckTurnData : TutorialBaseTurnData
    {
    }
}
