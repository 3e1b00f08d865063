namespace Common.Utility
{
    /// <summary>
    ///     Result of the comparison of a DMS version with the minimal version
    /// </summary>
    public enum VersionComparator
    {
        GgVersionIsInferior,
        GgVersionIsEqual,
        GgVersionIsSuperior
    }
}
