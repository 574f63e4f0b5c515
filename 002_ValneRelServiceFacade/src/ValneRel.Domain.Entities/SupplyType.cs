namespace ValneRel.Domain.Entities
{
    /// <summary>
    /// The kind of a supply; callers pass it as a number.
    /// </summary>
    public enum SupplyType
    {
    }
}
