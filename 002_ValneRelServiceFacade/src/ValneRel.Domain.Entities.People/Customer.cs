/*
 * A customer with contact fields; the context stores its Facebook page value object as a single
 * text column.
 */
using ValneRel.Domain.ValueObjects;

namespace ValneRel.Domain.Entities.People
{
    /// <summary>
    /// A customer of the studio.
    /// </summary>
    public class Customer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public FacebookPage Facebook { get; set; }
    }
}
