/*
 * Names four card suits, numbered 0 to 3 in the order listed.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum SuitsEnum { Clubs, Diamonds, Hearts, Spades }
}
