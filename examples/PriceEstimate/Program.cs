using System;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;

namespace PriceEstimate
{
    /// <summary>
    /// Uses the library as a caller would: an artist and a customer, a tattoo with a second session,
    /// and its price estimate.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            UserService users = new UserService();
            CustomerManagementService customers = new CustomerManagementService();
            ApointmentService apointments = new ApointmentService();

            // E-mails are unique, so each run registers a new artist.
            User artist = users.CreateUser("Marina Costa", "90000010", string.Format("marina.{0:N}@mail.example", Guid.NewGuid()),
                                           "marina", null, false, true);
            Customer customer = customers.CreateCustomer("Paulo Reis", "90000020", "paulo@mail.example", "http://facebook.com/paulo");

            DateTime firstSession = DateTime.Today.AddDays(3).AddHours(14);
            TattooApointment tattoo = apointments.ScheduleTattoo("Rosa dos ventos", "Antebraço", customer.Id, artist.Id,
                                                                 firstSession, TattooSize.PM, default(TattooStyle), TattooColors.BlackShading);
            apointments.ScheduleTattooSession(tattoo.Id, firstSession.AddDays(14));

            Console.WriteLine("Tatuagem {0} de {1} com {2}: {3} sessões.", tattoo.Title, customer.Name, artist.Name,
                              apointments.GetTattooApointment(tattoo.Id).Sessions.Count);
            Console.WriteLine("Orçamento médio: {0:0.00}", apointments.CalculateAverageTattooPrice(tattoo.Id));
        }
    }
}
