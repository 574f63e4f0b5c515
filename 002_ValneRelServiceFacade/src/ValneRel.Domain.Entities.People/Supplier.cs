/*
 * A supplier with contact fields, a service description and the date of its latest purchase, each
 * kept as a plain column of one row.
 */
using System;

namespace ValneRel.Domain.Entities.People
{
    /// <summary>
    /// A supplier of the studio.
    /// </summary>
    public class Supplier
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string ServiceDescription { get; set; }
        public string WebSite { get; set; }
        public DateTime LatestPurchase { get; set; }
    }
}
