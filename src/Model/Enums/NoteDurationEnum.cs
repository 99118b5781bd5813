namespace Assets.Scripts.Model.Enums
{
    /// <summary>
    /// Values 0 to 3; each step halves the note length.
    /// </summary>
    public enum NoteDurationEnum
    {
        // целая, половинная, четверть, восьмая
        WholeNote,
        HalfNote,
        QuarterNote,
        EighthNote
    }
}
