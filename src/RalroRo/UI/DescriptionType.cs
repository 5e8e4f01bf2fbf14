namespace RalroRo.UI
{
    /// <summary>
    /// Where a description bubble stands beside its point.
    /// </summary>
    public enum DescriptionType
    {
        Center
    }
}
