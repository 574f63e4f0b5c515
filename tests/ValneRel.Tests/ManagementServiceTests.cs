/*
 * Exercises the customer, supplier, supply and tool services: each test creates a row, reads it
 * back by id and through the full listing, updates it and checks the rules that refuse bad input.
 * Rows are found by the id they were created with, because other tests store rows in the same
 * tables. Nullable arguments passed as null on update are expected to clear the stored value.
 */
using System;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Implementation;
using Xunit;

namespace ValneRel.Tests
{
    public class ManagementServiceTests
    {
        /// <summary>
        /// A date one month back is always in the past, so it passes the checks that refuse future
        /// purchase, acquisition and sterilization dates.
        /// </summary>
        private static readonly DateTime LastMonth = DateTime.Today.AddMonths(-1);

        [Fact]
        public void CustomersAreCreatedUpdatedAndRead()
        {
            CustomerManagementService service = new CustomerManagementService();
            Customer created = service.CreateCustomer("Clara", "8001", null, "fb/clara");

            Customer stored = service.GetCustomer(created.Id);
            Assert.Equal("Clara", stored.Name);
            // The page is read through Value because the context stores it as text and rebuilds
            // the value object.
            Assert.Equal("fb/clara", stored.Facebook.Value);

            service.UpdateCustomer(created.Id, "Clara Lima", null, "clara@mail.example", "fb/claralima");
            Customer updated = service.GetAllCustomers().Find(c => c.Id == created.Id);
            Assert.Equal("Clara Lima", updated.Name);
            // A null phone on update is expected to clear the stored one, not keep it.
            Assert.Null(updated.Phone);
            Assert.Equal("clara@mail.example", updated.Email);
            Assert.Equal("fb/claralima", updated.Facebook.Value);

            // A phone of only spaces, with no e-mail and no page, is refused with
            // ArgumentNullException, so blank text counts as missing.
            Assert.Throws<ArgumentNullException>(() => service.UpdateCustomer(created.Id, "Clara", " ", null, null));
            // An unknown id is expected to throw rather than return null.
            Assert.Throws<InvalidOperationException>(() => service.GetCustomer(int.MaxValue));
        }

        [Fact]
        public void SuppliersAreCreatedUpdatedAndRead()
        {
            SupplierManagementService service = new SupplierManagementService();
            Supplier created = service.CreateSupplier("Tintas SA", "7001", null, "Tintas", "tintas.example", LastMonth);

            Supplier stored = service.GetSupplier(created.Id);
            Assert.Equal("Tintas", stored.ServiceDescription);
            Assert.Equal(LastMonth, stored.LatestPurchase);

            service.UpdateSupplier(created.Id, "Tintas Ltda", null, "vendas@tintas.example", "Agulhas", null, DateTime.Today);
            Supplier updated = service.GetAllSuppliers().Find(s => s.Id == created.Id);
            Assert.Equal("Tintas Ltda", updated.Name);
            Assert.Equal("vendas@tintas.example", updated.Email);
            // A website passed as null on update is stored as null.
            Assert.Null(updated.WebSite);
            Assert.Equal(DateTime.Today, updated.LatestPurchase);
        }

        [Fact]
        public void SupplierRulesOnContactAndPurchaseDate()
        {
            SupplierManagementService service = new SupplierManagementService();
            DateTime tomorrow = DateTime.Today.AddDays(1);

            // A purchase dated tomorrow is refused, while the current moment on the next line is
            // accepted.
            Assert.Throws<ArgumentException>(() => service.CreateSupplier("Futuro", null, null, null, null, tomorrow));
            Supplier created = service.CreateSupplier("Hoje", null, null, null, null, DateTime.Now);
            // On update, a null phone, an empty e-mail and a null website together are refused
            // with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => service.UpdateSupplier(created.Id, "Hoje", null, "", null, null, DateTime.Today));
        }

        [Fact]
        public void SuppliesAreCreatedUpdatedAndRead()
        {
            SupplyManagementService service = new SupplyManagementService();
            // The type and the measure are given as the numbers 1 and 2 and read back as those
            // values cast to the enums.
            Supply created = service.CreateSupply("Luvas", "Caixa", LastMonth, LastMonth.AddYears(1), 10, 100, 1, 2);

            Supply stored = service.GetSupply(created.Id);
            Assert.Equal("Caixa", stored.Description);
            Assert.Equal(LastMonth.AddYears(1), stored.Expiration);
            Assert.Equal(100, stored.ContentAmount);
            Assert.Equal((SupplyType)1, stored.Type);
            Assert.Equal((MeasureType)2, stored.MeasureType);

            // An amount of 0 is accepted on update.
            service.UpdateSupply(created.Id, "Luvas P", null, DateTime.Today, null, 0, 50, 3, 0);
            Supply updated = service.GetAllSupplies().Find(s => s.Id == created.Id);
            Assert.Equal("Luvas P", updated.Name);
            Assert.Null(updated.Expiration);
            Assert.Equal(0, updated.Amount);
            Assert.Equal((SupplyType)3, updated.Type);
        }

        [Fact]
        public void CreateSupplyRefusesNoAmountAndAFutureAcquisition()
        {
            SupplyManagementService service = new SupplyManagementService();

            // An amount of 0 on creation is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => service.CreateSupply("Tinta", null, LastMonth, null, 0, 1, 0, 0));
            Assert.Throws<ArgumentException>(() => service.CreateSupply("Tinta", null, DateTime.Today.AddDays(1), null, 1, 1, 0, 0));
            // An acquisition of default(DateTime) is refused with ArgumentException, as a future
            // one is.
            Assert.Throws<ArgumentException>(() => service.CreateSupply("Tinta", null, default(DateTime), null, 1, 1, 0, 0));
        }

        [Fact]
        public void ToolsAreCreatedSterilizedUpdatedAndRead()
        {
            ToolManagementService service = new ToolManagementService();
            Tool created = service.CreateTool("Pinça", "Inox", null);
            // A tool created with no sterilization date reads back with none.
            Assert.Null(service.GetTool(created.Id).LastSterilization);

            // Sterilizing without a date uses the current time, so the stored value is checked
            // within one second on either side.
            DateTime before = DateTime.Now.AddSeconds(-1);
            service.SterilizeTool(created.Id);
            Assert.InRange(service.GetTool(created.Id).LastSterilization.Value, before, DateTime.Now.AddSeconds(1));

            service.SterilizeTool(created.Id, LastMonth);
            Assert.Equal(LastMonth, service.GetTool(created.Id).LastSterilization);
            // A future date is refused and leaves the previous sterilization date stored.
            Assert.Throws<ArgumentException>(() => service.SterilizeTool(created.Id, DateTime.Today.AddDays(1)));
            Assert.Equal(LastMonth, service.GetTool(created.Id).LastSterilization);

            service.UpdateTool(created.Id, "Pinça curva", null, null);
            Tool updated = service.GetAllTools().Find(t => t.Id == created.Id);
            Assert.Equal("Pinça curva", updated.Name);
            Assert.Null(updated.Description);
            // Updating with null for the sterilization date clears the date set earlier.
            Assert.Null(updated.LastSterilization);
        }
    }
}
