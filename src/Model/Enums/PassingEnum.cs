/*
 * Direction of a pass: next or previous.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum PassingEnum { Next, Previouse }
}
