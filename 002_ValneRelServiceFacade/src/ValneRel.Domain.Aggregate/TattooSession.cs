using System;

namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// One session of a tattoo appointment.
    /// </summary>
    public class TattooSession
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
    }
}
