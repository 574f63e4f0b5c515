namespace ValneRel.Domain.Entities
{
    /// <summary>
    /// A picture of an appointment.
    /// </summary>
    public class Picture
    {
        public int Id { get; set; }
        public byte[] Content { get; set; }
    }
}
