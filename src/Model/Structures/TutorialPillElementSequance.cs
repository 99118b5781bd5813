/*
 * Serializable tutorial card entry: suit, NoteEnum rank and whether the card is open.
 */
using Assets.Scripts.Model.Enums;

namespace Assets.Scripts.Model.Structures
{
    [System.Serializable]
    public struct TutorialPillElementSequance 
    {
        public SuitsEnum		cardsSuits;
        public NoteEnum			cardsRanks;
        public bool				isCardOpen;
    }
}
