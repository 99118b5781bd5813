/*
 * Shake variants: a single card, the deck, or a move-to shake.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum ShakeTypeEnum { CardShake, DeckShake, MoveToShake }
}
