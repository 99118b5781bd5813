/*
 * Pile kinds; TableElement always reports Table.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum PileTypeEnum { Deck, OpenedDeck, Foundation, Table }
}
