/*
 * Instrument identifiers, with default ordinals from zero in declaration order.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum MusicalInstrumentsEnum
    {
        Flute,
        Piano,
        Trumpet,
        Violin
    }

}
