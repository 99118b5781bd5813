/*
 * Two kinds of four-card value: Random and C.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum FourCardType { Random, C }
}
