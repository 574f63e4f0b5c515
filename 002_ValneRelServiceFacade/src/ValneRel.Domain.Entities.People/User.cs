/*
 * A user whose password value object the context stores as its text; artists are users of the
 * derived type, kept in the same set.
 */
using ValneRel.Domain.ValueObjects;

namespace ValneRel.Domain.Entities.People
{
    /// <summary>
    /// A user of the system.
    /// </summary>
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public Password Password { get; set; }
        public string Facebook { get; set; }
        public bool IsAdmin { get; set; }
    }
}
