namespace MultiplicationTables
{
    /// <summary>
    /// Kinds of trial restriction; none of these values is read in this code.
    /// </summary>
    public enum TrialMode
    {
        Use,
        Level,
        Time,
        Feature
    };
}
