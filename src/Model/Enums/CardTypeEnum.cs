/*
 * Card variants: an ordinary card and two tutorial card kinds.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum CardTypeEnum { card, tutorialCard, tutorialUICard }
}
