/*
 * One purchase of a material, with acquisition and optional expiration dates, two amounts, and two
 * enum kinds that have no named members, so their stored values are plain numbers.
 */
using System;

namespace ValneRel.Domain.Entities
{
    /// <summary>
    /// One purchase of a material kept in stock.
    /// </summary>
    public class Supply
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Acquisition { get; set; }
        public DateTime? Expiration { get; set; }
        public int Amount { get; set; }
        public int ContentAmount { get; set; }
        public SupplyType Type { get; set; }
        public MeasureType MeasureType { get; set; }
    }
}
