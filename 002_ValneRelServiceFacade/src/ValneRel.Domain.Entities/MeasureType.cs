namespace ValneRel.Domain.Entities
{
    /// <summary>
    /// The unit of a supply's content amount; callers pass it as a number.
    /// </summary>
    public enum MeasureType
    {
    }
}
