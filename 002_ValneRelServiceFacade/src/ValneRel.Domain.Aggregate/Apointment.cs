/*
 * A visit of a customer to an artist, holding its own fields and virtual references to the
 * customer, the artist and its pictures, which the context's lazy-loading proxies fill on first
 * use; tattoo appointments derive from it.
 */
using System;
using System.Collections.Generic;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;

namespace ValneRel.Domain.Aggregate
{
    /// <summary>
    /// A visit of a customer to an artist, with its pictures.
    /// </summary>
    public class Apointment
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual TattooArtist Artist { get; set; }
        public DateTime Date { get; set; }
        public DateTime? ReturnDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so AddPicture works on a new appointment before it is stored.
        /// </summary>
        public virtual List<Picture> Pictures { get; set; } = new List<Picture>();

        public void AddPicture(Picture picture)
        {
            Pictures.Add(picture);
        }
    }
}
