namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// How a tattoo is coloured.
    /// </summary>
    public enum TattooColors
    {
        Black,
        BlackShading,
        ColorWashing,
        Colored
    }
}
