/*
 * Step states: being displayed or completed.
 */
namespace Assets.Scripts.Model.Enums
{
    public enum StepType { Displaying, Completed }
}
