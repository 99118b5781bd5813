/*
 * Names the two kinds of action: passing the deck and changing a pile.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum ActionTypeEnum { PassingDeck, ChangingPill }
}
