namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// The style of a tattoo.
    /// </summary>
    public enum TattooStyle
    {
    }
}
