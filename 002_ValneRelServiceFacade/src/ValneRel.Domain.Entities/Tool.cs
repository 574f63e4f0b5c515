using System;

namespace ValneRel.Domain.Entities
{
    /// <summary>
    /// A tool of the studio, sterilized from time to time.
    /// </summary>
    public class Tool
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? LastSterilization { get; set; }
    }
}
