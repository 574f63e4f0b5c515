namespace ValneRel.Domain.Entities.People
{
    /// <summary>
    /// A user who tattoos; appointments are made with an artist.
    /// </summary>
    public class TattooArtist : User
    {
    }
}
