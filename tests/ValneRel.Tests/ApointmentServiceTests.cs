/*
 * Exercises the appointment service against the database the context connects to: each test
 * creates its own customers and artists, schedules visits or tattoos, and reads them back through
 * later service calls to check what was stored. Other test classes store rows in the same tables,
 * so these tests find their own rows by id or by a unique name or e-mail rather than by counting
 * all rows. Each artist gets a unique e-mail, so appointments of different tests at the same hour
 * do not share an artist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;
using Xunit;

namespace ValneRel.Tests
{
    public class ApointmentServiceTests
    {
        /// <summary>
        /// Thirty days ahead keeps each scheduled time in the future; because it is static, all
        /// tests in the class use the same day and tell their appointments apart by hour and by
        /// artist.
        /// </summary>
        private static readonly DateTime Day = DateTime.Today.AddDays(30);
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// service objects.
        /// </summary>
        private readonly ApointmentService service = new ApointmentService();
        private readonly CustomerManagementService customers = new CustomerManagementService();

        /// <summary>
        /// Creates a user through the user service and reads it back as an artist, so the returned
        /// object is one that GetTattooArtist finds; a new Guid in the e-mail keeps each artist
        /// distinct.
        /// </summary>
        internal static TattooArtist NewArtist()
        {
            User user = new UserService().CreateUser("Artista", null, Guid.NewGuid().ToString("N") + "@mail.example", "x", null, false, true);
            return new UserService().GetTattooArtist(user.Id);
        }

        /// <summary>
        /// Phone and e-mail are left null and the Facebook page is derived from the name, e.g.
        /// "Outro" gives "fb/Outro".
        /// </summary>
        internal static Customer NewCustomer(string name = "Cliente")
        {
            return new CustomerManagementService().CreateCustomer(name, null, null, "fb/" + name);
        }

        [Fact]
        public void VisitsAreScheduledUpdatedAndRead()
        {
            Customer customer = NewCustomer("Cliente " + Guid.NewGuid().ToString("N"));
            TattooArtist artist = NewArtist();

            // Other tests store customers and users at the same time, so each is counted by its own name.
            Apointment visit = service.ScheduleVisit("Orçamento", "Braço", customer.Id, artist.Id, Day.AddHours(10), Day.AddDays(7));
            Assert.Single(customers.GetAllCustomers(), c => c.Name == customer.Name);
            Assert.Single(new UserService().GetUsers(), u => u.Email == artist.Email);
            Apointment stored = service.GetApointment(visit.Id);
            Assert.Equal("Orçamento", stored.Title);
            Assert.Equal(customer.Id, stored.Customer.Id);
            Assert.Equal(artist.Id, stored.Artist.Id);
            Assert.Equal(Day.AddDays(7), stored.ReturnDate);

            Customer other = NewCustomer("Outro");
            TattooArtist otherArtist = NewArtist();
            // Null for the description and the return date is expected to clear them: the return
            // date reads back as null below, while the customer, the artist and the hour switch to
            // the new ones.
            service.UpdateApointment(visit.Id, "Retorno", null, other.Id, otherArtist.Id, Day.AddHours(11), null);
            Apointment updated = service.GetApointment(visit.Id);
            Assert.Equal("Retorno", updated.Title);
            Assert.Equal("Outro", updated.Customer.Name);
            Assert.Equal(otherArtist.Id, updated.Artist.Id);
            Assert.Null(updated.ReturnDate);

            // The style is a cast number because the style enum has no named members.
            TattooApointment tattoo = service.ScheduleTattoo("Rosa", null, other.Id, otherArtist.Id, Day.AddHours(15), TattooSize.P, (TattooStyle)1, TattooColors.Black);
            List<Apointment> visits = service.GetAllApointments();
            Assert.Contains(visits, a => a.Id == visit.Id);
            // A tattoo is itself an Apointment, yet the listing of appointments is expected to
            // leave it out.
            Assert.DoesNotContain(visits, a => a.Id == tattoo.Id);
            // A missing id is expected to throw InvalidOperationException rather than return null.
            Assert.Throws<InvalidOperationException>(() => service.GetApointment(int.MaxValue));
        }

        [Fact]
        public void TattoosAreScheduledWithSessionsUpdatedAndRead()
        {
            Customer customer = NewCustomer();
            TattooArtist artist = NewArtist();
            // The assertions below expect the scheduled hour to be the first session, so one added
            // session makes two.
            TattooApointment tattoo = service.ScheduleTattoo("Dragão", "Costas", customer.Id, artist.Id, Day.AddHours(14), TattooSize.G, (TattooStyle)2, TattooColors.Colored);

            service.ScheduleTattooSession(tattoo.Id, Day.AddDays(7).AddHours(14));
            TattooApointment stored = service.GetAllTattooApointments().Single(t => t.Id == tattoo.Id);
            // Sessions are sorted before the comparison because the stored order is not relied on.
            Assert.Equal(new[] { Day.AddHours(14), Day.AddDays(7).AddHours(14) }, stored.Sessions.Select(s => s.Date).OrderBy(d => d));
            Assert.Equal(TattooSize.G, stored.Size);
            Assert.Equal(customer.Id, service.GetTattooApointment(tattoo.Id).Customer.Id);

            service.UpdateTattooApointment(tattoo.Id, "Dragão azul", null, customer.Id, artist.Id, Day.AddHours(9), TattooSize.M, (TattooStyle)3, TattooColors.ColorWashing);
            TattooApointment updated = service.GetTattooApointment(tattoo.Id);
            Assert.Equal("Dragão azul", updated.Title);
            Assert.Equal(Day.AddHours(9), updated.Date);
            Assert.Equal(TattooSize.M, updated.Size);
            Assert.Equal(TattooColors.ColorWashing, updated.Colors);
            // Moving the appointment to 9h changes its Date but is expected to leave the count of
            // sessions at 2.
            Assert.Equal(2, updated.Sessions.Count);
            Assert.Equal(artist.Id, updated.Artist.Id);

            Assert.Throws<InvalidOperationException>(() => service.GetTattooApointment(int.MaxValue));
        }

        [Fact]
        public void AClashWithASessionOfTheSameArtistAtTheSameHourIsRefused()
        {
            Customer customer = NewCustomer();
            TattooArtist artist = NewArtist();
            // This artist is busy from 14h; the attempts below check which other times and artists
            // are accepted.
            TattooApointment first = service.ScheduleTattoo("Primeira", null, customer.Id, artist.Id, Day.AddHours(14), TattooSize.P, (TattooStyle)0, TattooColors.Black);

            // Half an hour after that start, with the same artist, is expected to be refused with
            // this exact message, and the refused tattoo is not stored.
            InvalidOperationException clash = Assert.Throws<InvalidOperationException>(() =>
                service.ScheduleTattoo("Choque", null, customer.Id, artist.Id, Day.AddHours(14).AddMinutes(30), TattooSize.P, (TattooStyle)0, TattooColors.Black));
            Assert.Equal("Já existe um atendimento marcado neste horário com o profissional selecionado.", clash.Message);
            Assert.DoesNotContain(service.GetAllTattooApointments(), t => t.Title == "Choque" && t.Artist.Id == artist.Id);

            // An hour after the first start is accepted for the same artist, and 14h is accepted
            // for another artist, so the refusal depends on both the time and the artist.
            TattooApointment later = service.ScheduleTattoo("Depois", null, customer.Id, artist.Id, Day.AddHours(15), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            service.ScheduleTattoo("Outro artista", null, customer.Id, NewArtist().Id, Day.AddHours(14), TattooSize.P, (TattooStyle)0, TattooColors.Black);

            // Moving the later tattoo onto the first one's hour is refused, and the title read
            // back afterwards shows that the refused update stored none of its fields.
            Assert.Throws<InvalidOperationException>(() =>
                service.UpdateTattooApointment(later.Id, "Mudou", null, customer.Id, artist.Id, Day.AddHours(14), TattooSize.P, (TattooStyle)0, TattooColors.Black));
            Assert.Equal("Depois", service.GetTattooApointment(later.Id).Title);
            // Its own session at that hour is no clash.
            service.UpdateTattooApointment(later.Id, "Mudou", null, customer.Id, artist.Id, Day.AddHours(15), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            Assert.Equal("Mudou", service.GetTattooApointment(later.Id).Title);
        }

        [Fact]
        public void VisitsAreConvertedIntoTattoosWithTheirPictures()
        {
            Customer customer = NewCustomer();
            TattooArtist artist = NewArtist();
            // Two identical visits let both overloads of ConvertVisitToTattoo be checked on equal
            // input; only the first one gets a picture.
            Apointment visit = service.ScheduleVisit("Conversa", "Tigre", customer.Id, artist.Id, Day.AddHours(16), null);
            Apointment other = service.ScheduleVisit("Conversa", "Tigre", customer.Id, artist.Id, Day.AddHours(16), null);
            service.UploadPicture(service.GetApointment(visit.Id), new byte[] { 9 });

            TattooApointment byId = service.ConvertVisitToTattoo(visit.Id);
            TattooApointment byObject = service.ConvertVisitToTattoo(service.GetApointment(other.Id), TattooColors.BlackShading, TattooSize.PG, (TattooStyle)4);

            // After conversion, neither visit id is among the plain appointments.
            Assert.DoesNotContain(service.GetAllApointments(), a => a.Id == visit.Id || a.Id == other.Id);
            // Byte 9 shows that the visit's picture moved to the tattoo built from it.
            Assert.Equal(9, service.GetTattooApointment(byId.Id).Pictures.Single().Content[0]);
            foreach (TattooApointment tattoo in new[] { byId, byObject })
            {
                TattooApointment stored = service.GetTattooApointment(tattoo.Id);
                Assert.Equal("Tigre", stored.Description);
                Assert.Equal(customer.Id, stored.Customer.Id);
                Assert.Equal(artist.Id, stored.Artist.Id);
                // Each converted tattoo is expected to keep the description, customer and artist,
                // and to get a single session at the visit's date.
                Assert.Equal(Day.AddHours(16), stored.Sessions.Single().Date);
            }
            TattooApointment styled = service.GetTattooApointment(byObject.Id);
            Assert.Equal(TattooColors.BlackShading, styled.Colors);
            Assert.Equal(TattooSize.PG, styled.Size);
            Assert.Equal((TattooStyle)4, styled.Style);
        }

        [Fact]
        public void PriceEstimatesFollowColoursSizesAndSessions()
        {
            // Each case pins one estimate for a colour, a size and a count of sessions; several
            // expected values are written as products, so the factor that changes from case to
            // case is visible.
            Assert.Equal(900m, service.CalculateAverageTattooPrice(TattooColors.Colored, TattooSize.P, 1));
            Assert.Equal(77m, service.CalculateAverageTattooPrice(TattooColors.Black, TattooSize.ACM, 1));
            Assert.Equal(230m * 2.4m, service.CalculateAverageTattooPrice(TattooColors.BlackShading, TattooSize.PP, 3));
            Assert.Equal(180m * 2.8m, service.CalculateAverageTattooPrice(TattooColors.ColorWashing, TattooSize.PP, 1));
            // For G, 2 sessions give a leading factor of 8 and 9 sessions give 9.
            Assert.Equal(8 * 145m * 3m, service.CalculateAverageTattooPrice(TattooColors.Colored, TattooSize.G, 2));
            Assert.Equal(9 * 145m * 3m, service.CalculateAverageTattooPrice(TattooColors.Colored, TattooSize.G, 9));
            // Zero sessions still give an estimate, here with a leading factor of 25 for FullBack.
            Assert.Equal(25 * 210m * 2.2m, service.CalculateAverageTattooPrice(TattooColors.Black, TattooSize.FullBack, 0));
            // A colour or a size outside the enums is expected to give 50, whatever the session
            // count.
            Assert.Equal(50m, service.CalculateAverageTattooPrice((TattooColors)99, TattooSize.FullBack, 30));
            Assert.Equal(50m, service.CalculateAverageTattooPrice(TattooColors.Colored, (TattooSize)99, 1));

            TattooApointment tattoo = service.ScheduleTattoo("Preço", null, NewCustomer().Id, NewArtist().Id, Day.AddHours(10), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            // Estimating by id uses the stored tattoo: with its single session the leading factor
            // is 2, and after two more sessions it is 3.
            Assert.Equal(2 * 150m * 2.2m, service.CalculateAverageTattooPrice(tattoo.Id));
            service.ScheduleTattooSession(tattoo.Id, Day.AddDays(1).AddHours(10));
            service.ScheduleTattooSession(tattoo.Id, Day.AddDays(2).AddHours(10));
            Assert.Equal(3 * 150m * 2.2m, service.CalculateAverageTattooPrice(tattoo.Id));
        }

        [Fact]
        public void PicturesAreUploadedAndDeleted()
        {
            Apointment visit = service.ScheduleVisit("Fotos", null, NewCustomer().Id, NewArtist().Id, Day.AddHours(12), null);

            // Four pictures in all: one single upload and a batch of three.
            service.UploadPicture(service.GetApointment(visit.Id), new byte[] { 1, 2, 3 });
            service.UploadPictures(service.GetApointment(visit.Id), new List<byte[]> { new byte[] { 4 }, new byte[] { 5 }, new byte[] { 6 } });
            Apointment stored = service.GetApointment(visit.Id);
            // The stored order is not relied on, so pictures are compared by their first byte
            // after sorting; the next line checks that the three-byte picture kept all its bytes.
            Assert.Equal(new[] { 1, 4, 5, 6 }, stored.Pictures.Select(p => (int)p.Content[0]).OrderBy(b => b));
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.Pictures.Single(p => p.Content.Length == 3).Content);
            Assert.Equal("Fotos", stored.Title);
            // Uploading pictures is expected to leave the appointment's other fields and its
            // customer in place.
            Assert.NotNull(stored.Customer);

            // One overload deletes by the picture object and the other by its id; each is given an
            // appointment read just before the call.
            service.DeletePicture(stored, stored.Pictures.Single(p => p.Content[0] == 4));
            Apointment afterObject = service.GetApointment(visit.Id);
            service.DeletePicture(afterObject, afterObject.Pictures.Single(p => p.Content[0] == 5).Id);
            Assert.Equal(new[] { 1, 6 }, service.GetApointment(visit.Id).Pictures.Select(p => (int)p.Content[0]).OrderBy(b => b));

            service.DeleteAllPictures(service.GetApointment(visit.Id));
            Apointment emptied = service.GetApointment(visit.Id);
            Assert.Empty(emptied.Pictures);
            // Removing every picture is expected to keep the customer reference.
            Assert.NotNull(emptied.Customer);
        }
    }
}
