namespace ValneRel.Domain.ValueObjects
{
    /// <summary>
    /// The address of a customer's Facebook page.
    /// </summary>
    public class FacebookPage
    {
        public string Value { get; set; }

        public static implicit operator FacebookPage(string value)
        {
            return new FacebookPage { Value = value };
        }
    }
}
