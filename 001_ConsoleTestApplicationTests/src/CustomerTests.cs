/*
 * Seeds three customers, lists every stored customer, then asks the console user for a name and
 * prints the first customer whose name contains it. Each operation opens its own repository in a
 * using block, so nothing is shared between calls. FindCustomerInterface relies on FindCustomer
 * returning null for blank or null text, so input that has ended falls through without a search
 * and prints nothing.
 */
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Domain.Entities.People;
using ValneRel.Domain.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConsoleTestApplication.Tests
{
    public static class CustomerTests
    {
        public static void FindCustomerInterface()
        {
            string nome = string.Empty;
            // Repeats while the answer is blank, but a null from ReadLine (end of input) stops the
            // loop instead of asking forever.
            do
            {
                Console.WriteLine("Digite o nome do cliente que procuras: ");
                nome = Console.ReadLine();
            } while (nome != null && string.IsNullOrWhiteSpace(nome));

            // FindCustomer returns null when no name contains the text, or when the input ended,
            // and then nothing is printed.
            Customer customerFinded = FindCustomer(nome);
            if (customerFinded != null)
            {
                Console.WriteLine("{0}{0}Cliente encontrado: ", Environment.NewLine);
                WriteCustomerInfo(customerFinded);
            }
        }

        public static void ListCustomers()
        {
            List<Customer> customers;
            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                // ToList enumerates the results inside the using block, so printing happens after
                // the repository is disposed.
                customers = repository.GetAll().ToList();
            }

            foreach (Customer customer in customers)
            {
                WriteCustomerInfo(customer);
            }
        }

        /// <summary>
        /// A customer stored without a Facebook page prints an empty one.
        /// </summary>
        public static void WriteCustomerInfo(Customer customer)
        {
            // Argument {3} is the newline, used after each field and twice at the end, which
            // leaves a blank line between customers.
            Console.WriteLine("Nome: {0}{3}Email: {1}{3}Facebook: {2}{3}{3}",
                                            customer.Name,
                                            customer.Email,
                                            customer.Facebook?.Value,
                                            Environment.NewLine);
        }

        public static Customer FindCustomer(string nome)
        {
            if (String.IsNullOrWhiteSpace(nome))
            {
                return null;
            }

            using (Repository<Customer, ApplicationContext> repository = new Repository<Customer, ApplicationContext>())
            {
                // Only the first match is returned: with the seeded names, the text "e" matches
                // both "Leão" and "Rafael", and whichever the query yields first wins.
                Customer customer = repository.GetByCriteria(c => c.Name.Contains(nome)).FirstOrDefault();
                return customer;
            }
        }

        public static void CreateCustomers()
        {
            Customer customerCaverna = new Customer
            {
                Name = "Leão",
                Facebook = new FacebookPage { Value = "http://facebook.com/cliente.um" },
                Email = "cliente1@mail.example",
            };

            Customer customerMartin = new Customer
            {
                Name = "Rafael",
                Facebook = new FacebookPage { Value = "http://facebook.com/cliente.dois" },
                Email = "rafael.moura@mail.example",
            };

            Customer customerSano = new Customer
            {
                Name = "Bruno",
                Facebook = new FacebookPage { Value = "http://facebook.com/cliente.tres" },
                Email = "cliente3@mail.example",
            };

            // The three customers are added and then committed together by a single Save before
            // the repository is disposed.
            using (Repository<Customer, ApplicationContext> customerRepository = new Repository<Customer, ApplicationContext>())
            {
                customerRepository.Add(customerCaverna);
                customerRepository.Add(customerMartin);
                customerRepository.Add(customerSano);
                customerRepository.Save();
            }
        }
    }
}
