/*
 * Checks the reminder lists and reports against rows created through the real services in the
 * shared test database. Each test creates its own supplies, tools, customers, artists or
 * appointments. It then asks ReminderService or ReportService for a list and checks which of its
 * own Ids appear. Rows from other tests stay in the same database, so the assertions look only for
 * these Ids, or filter the supply report by a per-test name suffix, and never count a whole
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;
using Xunit;

namespace ValneRel.Tests
{
    public class ReminderAndReportTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so these services are fresh per
        /// test while the database under them is shared.
        /// </summary>
        private readonly ReminderService reminders = new ReminderService();
        private readonly SupplyManagementService supplies = new SupplyManagementService();
        private readonly ApointmentService apointments = new ApointmentService();

        private Supply NewSupply(string name, int amount, DateTime? expiration, DateTime acquisition = default(DateTime))
        {
            // An acquisition left at default(DateTime) becomes today, so callers pass a date only
            // when the order of acquisitions matters, as in the most-used report.
            return supplies.CreateSupply(name, null, acquisition == default(DateTime) ? DateTime.Today : acquisition, expiration, amount, 1, 0, 0);
        }

        [Fact]
        public void LowStockSuppliesHaveFewerThanFiveUnits()
        {
            Supply four = NewSupply("Agulha 3RL", 4, null);
            Supply five = NewSupply("Agulha 5RL", 5, null);

            // Four units are listed and five are not, so the low-stock cut-off is strictly below
            // five.
            List<int> listed = reminders.LowStockSupplies().Select(s => s.Id).ToList();
            Assert.Contains(four.Id, listed);
            Assert.DoesNotContain(five.Id, listed);
        }

        [Fact]
        public void ExpiringSuppliesReachTheTenthDayAndThePast()
        {
            Supply expired = NewSupply("Tinta preta", 10, DateTime.Today.AddDays(-3));
            Supply tenthDay = NewSupply("Tinta azul", 10, DateTime.Today.AddDays(10));
            Supply eleventhDay = NewSupply("Tinta verde", 10, DateTime.Today.AddDays(11));
            Supply noExpiration = NewSupply("Papel", 10, null);

            // Three days past and exactly ten days ahead are listed, while eleven days ahead and
            // no date are not, so the window takes every date up to today plus ten and has no
            // lower bound.
            List<int> listed = reminders.ExpiringSupplies().Select(s => s.Id).ToList();
            Assert.Contains(expired.Id, listed);
            Assert.Contains(tenthDay.Id, listed);
            Assert.DoesNotContain(eleventhDay.Id, listed);
            Assert.DoesNotContain(noExpiration.Id, listed);
        }

        [Fact]
        public void ToolsAreDueTwentyFiveDaysAfterSterilization()
        {
            ToolManagementService tools = new ToolManagementService();
            // The 18-hour offset puts the sterilization inside the 25th calendar day back, which
            // may be less than 25 full days ago. Expecting it listed shows the check counts days,
            // not hours, while 24 days back is not yet due and a tool with no sterilization date
            // is left out.
            Tool due = tools.CreateTool("Biqueira", null, DateTime.Today.AddDays(-25).AddHours(18));
            Tool notYet = tools.CreateTool("Grip", null, DateTime.Today.AddDays(-24));
            Tool never = tools.CreateTool("Tubo", null, null);

            List<int> listed = reminders.ExpiringSterilizationTools().Select(t => t.Id).ToList();
            Assert.Contains(due.Id, listed);
            Assert.DoesNotContain(notYet.Id, listed);
            Assert.DoesNotContain(never.Id, listed);
        }

        [Fact]
        public void WeekAppointmentsRunFromTodayToTheSeventhDay()
        {
            Customer customer = ApointmentServiceTests.NewCustomer();
            TattooArtist artist = ApointmentServiceTests.NewArtist();
            Apointment today = apointments.ScheduleVisit("Hoje", null, customer.Id, artist.Id, DateTime.Today, null);
            Apointment seventhDay = apointments.ScheduleVisit("Sétimo dia", null, customer.Id, artist.Id, DateTime.Today.AddDays(7), null);
            Apointment yesterday = apointments.ScheduleVisit("Ontem", null, customer.Id, artist.Id, DateTime.Today.AddDays(-1), null);
            // Midnight of the seventh day is listed but ten o'clock that day is not, so the window
            // ends exactly at today plus seven days. The tattoo on day three shows that tattoo
            // appointments are included as well.
            Apointment later = apointments.ScheduleVisit("Depois", null, customer.Id, artist.Id, DateTime.Today.AddDays(7).AddHours(10), null);
            TattooApointment tattoo = apointments.ScheduleTattoo("Tatuagem", null, customer.Id, artist.Id, DateTime.Today.AddDays(3).AddHours(15),
                                                                 TattooSize.P, (TattooStyle)0, TattooColors.Black);

            List<int> listed = reminders.WeekAppointments().Select(a => a.Id).ToList();
            Assert.Contains(today.Id, listed);
            Assert.Contains(seventhDay.Id, listed);
            Assert.Contains(tattoo.Id, listed);
            Assert.DoesNotContain(yesterday.Id, listed);
            Assert.DoesNotContain(later.Id, listed);
        }

        [Fact]
        public void LoyalCustomersCountTheirTattoosFewestFirst()
        {
            TattooArtist artist = ApointmentServiceTests.NewArtist();
            Customer two = ApointmentServiceTests.NewCustomer("Dois");
            Customer one = ApointmentServiceTests.NewCustomer("Um");
            Customer visitOnly = ApointmentServiceTests.NewCustomer("Visita");
            DateTime day = DateTime.Today.AddDays(60);
            apointments.ScheduleTattoo("A", null, two.Id, artist.Id, day.AddHours(9), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            apointments.ScheduleTattoo("B", null, two.Id, artist.Id, day.AddHours(10), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            apointments.ScheduleTattoo("C", null, one.Id, artist.Id, day.AddHours(11), TattooSize.P, (TattooStyle)0, TattooColors.Black);
            apointments.ScheduleVisit("D", null, one.Id, artist.Id, day.AddHours(12), null);
            apointments.ScheduleVisit("E", null, visitOnly.Id, artist.Id, day.AddHours(13), null);

            // Customer one has one tattoo and one visit and is counted as 1, so visits are not
            // counted. The visit-only customer has no tattoos and is left out, and 1 sorting
            // before 2 shows the ascending order.
            List<KeyValuePair<Customer, int>> report = new ReportService().GetLoyalCustomers().ToList();
            int twoAt = report.FindIndex(c => c.Key.Id == two.Id);
            int oneAt = report.FindIndex(c => c.Key.Id == one.Id);
            Assert.Equal(2, report[twoAt].Value);
            Assert.Equal(1, report[oneAt].Value);
            Assert.True(oneAt < twoAt);
            Assert.DoesNotContain(report, c => c.Key.Id == visitOnly.Id);
        }

        [Fact]
        public void MostUsedSuppliesAreTheMaterialsBoughtMostOften()
        {
            // A fresh suffix per run gives these names a group of their own, apart from supplies
            // with the same base names left by other tests.
            string suffix = Guid.NewGuid().ToString("N");
            NewSupply("Luva " + suffix, 10, null, DateTime.Today.AddDays(-20));
            Supply latestGlove = NewSupply("Luva " + suffix, 10, null, DateTime.Today.AddDays(-2));
            NewSupply("Luva " + suffix, 10, null, DateTime.Today.AddDays(-9));
            Supply film = NewSupply("Filme " + suffix, 10, null);
            NewSupply("Vaselina " + suffix, 10, null, DateTime.Today.AddDays(-4));
            NewSupply("Vaselina " + suffix, 10, null, DateTime.Today.AddDays(-8));

            List<Supply> report = new ReportService().GetMostUsedSupplies().Where(s => s.Name.EndsWith(suffix)).ToList();
            // Three gloves, two vaselines and one film: supplies are grouped by name and ordered
            // by how often each was acquired, most first.
            Assert.Equal(new[] { "Luva ", "Vaselina ", "Filme " }, report.Select(s => s.Name.Replace(suffix, "")));
            // The glove acquired two days ago, the newest of the three, is the row that stands for
            // its group.
            Assert.Equal(latestGlove.Id, report[0].Id);
            Assert.Equal(film.Id, report[2].Id);
        }
    }
}
