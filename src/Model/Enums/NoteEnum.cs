/*
 * Note and chord identifiers numbered from 1; TableElement lets only FourNoteChord start an empty
 * table pile.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum NoteEnum
    {
        Rest = 1,
        C = 2,
        D = 3,
        E = 4,
        F = 5,
        G = 6,
        A = 7,
        B = 8,
        CC = 9,
        Interval = 10,
        Octave = 11,
        ThreeNoteChord = 12,
        FourNoteChord = 13
    }
}
