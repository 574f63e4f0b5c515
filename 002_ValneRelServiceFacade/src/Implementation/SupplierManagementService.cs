/*
 * Creates, updates and reads Supplier records. Each call validates its arguments with
 * ValidState.Requires and opens a Repository<Supplier, ApplicationContext> inside a using block,
 * then calls Add or Edit followed by Save. UpdateSupplier looks up the existing record through
 * GetSupplier, which uses its own short-lived repository, and saves the changed object through the
 * outer repository. Besides the name and contact checks, both write paths reject a latest purchase
 * dated after today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Contracts;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Common.Validation;

namespace ValneRel.ServiceFacade.Implementation
{
    public class SupplierManagementService : ISupplierManagementService
    {
        public Supplier CreateSupplier(string name, string phone, string email, string serviceDescription, string webSite, DateTime latestPurchase)
        {
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
            // Only dates are compared, so any time today passes while any time tomorrow fails.
            ValidState.Requires<ArgumentException>(latestPurchase.Date <= DateTime.Today);

            Supplier supplier = new Supplier { Name = name, Phone = phone, Email = email, ServiceDescription = serviceDescription, WebSite = webSite, LatestPurchase = latestPurchase };
            
            using (Repository<Supplier, ApplicationContext> repository = new Repository<Supplier, ApplicationContext>())
            {
                repository.Add(supplier);
                repository.Save();                
            }

            return supplier;
        }

        public Supplier UpdateSupplier(int supplierID, string name, string phone, string email, string serviceDescription, string webSite, DateTime latestPurchase)
        {
            ValidState.Requires<ArgumentNullException>(supplierID > 0);
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
            // Update requires at least one contact channel, phone or email, which creation does
            // not demand.
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(phone) || !String.IsNullOrWhiteSpace(email));
            ValidState.Requires<ArgumentException>(latestPurchase.Date <= DateTime.Today);

            Supplier supplier;

            using (Repository<Supplier, ApplicationContext> repository = new Repository<Supplier, ApplicationContext>())
            {
                // An unknown ID stops here at GetSupplier's not-found check, before any field
                // changes.
                supplier = GetSupplier(supplierID);

                supplier.Name = name;
                supplier.Phone = phone;
                supplier.Email = email;
                supplier.ServiceDescription = serviceDescription;
                supplier.WebSite = webSite;
                // LatestPurchase keeps the full value passed in, including its time of day, even
                // though the check above looked only at the date.
                supplier.LatestPurchase = latestPurchase;

                repository.Edit(supplier);
                repository.Save();
            }

            return supplier;
        }

        public Supplier GetSupplier(int supplierID)
        {
            ValidState.Requires<ArgumentNullException>(supplierID > 0);

            Supplier supplier = null;

            using (Repository<Supplier, ApplicationContext> repository = new Repository<Supplier, ApplicationContext>())
            {
                supplier = repository.GetById(supplierID);
                // The check runs inside the using block after GetById, and its message includes
                // the requested ID.
                ValidState.Requires<InvalidOperationException>(supplier != null, string.Format("Não foi possível encontrar o fornecedor de id {0}.", supplierID));
            }
            return supplier;
        }

        public List<Supplier> GetAllSuppliers()
        {
            List<Supplier> result = new List<Supplier>();

            using (Repository<Supplier, ApplicationContext> repository = new Repository<Supplier, ApplicationContext>())
            {
                // The list is materialized before the repository is disposed; the empty list
                // assigned above is replaced.
                result = repository.GetAll().ToList();
            }
            return result;
     }
 }
}
