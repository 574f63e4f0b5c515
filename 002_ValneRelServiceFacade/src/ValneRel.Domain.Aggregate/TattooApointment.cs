using System;
using System.Collections.Generic;

namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// An appointment for a tattoo, done in one or more sessions.
    /// </summary>
    public class TattooApointment : Apointment
    {
        protected TattooApointment()
        {
        }

        /// <summary>
        /// The date of the appointment is also its first session.
        /// </summary>
        public TattooApointment(DateTime date)
        {
            Date = date;
            AddSession(date);
        }

        public TattooSize Size { get; set; }
        public TattooStyle Style { get; set; }
        public TattooColors Colors { get; set; }
        public virtual List<TattooSession> Sessions { get; set; } = new List<TattooSession>();

        public void AddSession(DateTime date)
        {
            Sessions.Add(new TattooSession { Date = date });
        }
    }
}
