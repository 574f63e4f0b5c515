/*
 * Creates, updates and reads Customer records. Each public method opens its own
 * Repository<Customer, ApplicationContext> in a using block, so the repository is disposed when
 * that call ends. Create and update check their arguments with ValidState.Requires before touching
 * storage, then write through Add or Edit followed by Save. UpdateCustomer loads the current
 * record through GetCustomer, which opens a second repository for the lookup, then copies the new
 * values onto that object and saves it through the outer repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Entities.People;
using ValneRel.ServiceFacade.Contracts;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Common.Validation;
using ValneRel.Domain.ValueObjects;

namespace ValneRel.ServiceFacade.Implementation
{
    public class CustomerManagementService : ICustomerManagementService
    {
        public Customer CreateCustomer(string name, string phone, string email, string facebookPage)
        {
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
           
            // The raw string becomes a FacebookPage through an implicit conversion defined on that
            // type.
            FacebookPage facebook = facebookPage;
            Customer customer = new Customer { Name = name, Phone = phone, Email = email, Facebook = facebook};

            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                repository.Add(customer);
                repository.Save();  
            }

            return customer;
        }

        public Customer UpdateCustomer(int customerID, string name, string phone, string email, string facebookPage)
        {
            // Updating demands more than creating: a positive ID, a non-blank name, and at least
            // one of phone or email non-blank, so a customer with only an email still passes.
            ValidState.Requires<ArgumentNullException>(customerID > 0);
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(phone) || !String.IsNullOrWhiteSpace(email));

            Customer customer;

            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                // The record is fetched through GetCustomer, so an unknown ID is caught by its
                // not-found check before any field is overwritten.
                customer = GetCustomer(customerID);
                FacebookPage facebook = facebookPage;
                customer.Name = name;
                customer.Phone = phone;
                customer.Email = email;
                customer.Facebook = facebook;

                repository.Edit(customer);
                repository.Save();
            }

            return customer;
        }

        public Customer GetCustomer(int customerID)
        {
            ValidState.Requires<ArgumentNullException>(customerID > 0);

            Customer customer = null;

            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                customer = repository.GetById(customerID);
                // The check runs inside the using block, right after the lookup, and its message
                // includes the requested ID.
                ValidState.Requires<InvalidOperationException>(customer != null, string.Format("Não foi possível encontrar o cliente de id {0}.", customerID));
            }
            return customer;
        }

        public List<Customer> GetAllCustomers()
        {
            List<Customer> result = new List<Customer>();

            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                // ToList enumerates the query inside the using block, before the repository is
                // disposed; the empty list assigned above is replaced by this result.
                result = repository.GetAll().ToList();
            }
            return result;
        }
    }
}
