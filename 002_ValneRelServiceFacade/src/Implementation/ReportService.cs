using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.ServiceFacade.Contracts;
using System.Diagnostics.Contracts;

namespace ValneRel.ServiceFacade.Implementation
{
    /// <summary>
    /// Serviço para geração de relatórios.
    /// </summary>
    public partial class ReportService : IReportService
    {
        /****************************************************************/
        #region Métodos públicos

        /// <summary>
        /// Método que recupera os clientes que já fizeram tatuagens no estúdio,
        /// em ordem crescente de quantidade de tatuagens.
        /// </summary>
        /// <returns>Um dicionário contendo os Clientes e seus respectivos números de tatuagens.</returns>
         public Dictionary<ValneRel.Domain.Entities.People.Customer, int> GetLoyalCustomers() 
         {
             Dictionary<ValneRel.Domain.Entities.People.Customer, int> loyalCustomers 
                 = new Dictionary<ValneRel.Domain.Entities.People.Customer, int>();
             using (ApplicationContext context = new ApplicationContext()) 
             {
                 // Only TattooApointment rows are counted. Customers with no tattoo appointment
                 // are left out of the report.
                 var tattooCount = from tattoo in context.Apointments
                                   where tattoo is TattooApointment
                                   group tattoo by tattoo.Customer into customers
                                   select new
                                          {
                                              Customer = customers.Key,
                                              TattooCount = customers.Count()
                                          };

                 // ToList runs the grouping query on the database first. The sort by ascending
                 // count is then done in memory.
                 var loyalCustomersList = from a in tattooCount.ToList()
                                          orderby a.TattooCount
                                          select a;

                 foreach (var loyalCustomer in loyalCustomersList)
                 {
                     // Add cannot hit a duplicate key here, because grouping yields each customer
                     // only once.
                     loyalCustomers.Add(loyalCustomer.Customer, loyalCustomer.TattooCount);
                 }
             }
             return loyalCustomers;
         }

        /// <summary>
        /// Método que retorna uma lista de materiais (supply) que são mais utilizados.
        /// </summary>
        /// <returns>Uma lista com os materiais mais utilizados.</returns>
         public List<Supply> GetMostUsedSupplies()
         {
             List<Supply> mostUsedSupplies = new List<Supply>();
             using (ApplicationContext context = new ApplicationContext())
             {
                 // Each stored supply is one purchase of a material, so the materials bought most
                 // often come first, each given by its latest purchase.
                 var purchases = from supply in context.Set<Supply>().ToList()
                                 group supply by supply.Name into materials
                                 orderby materials.Count() descending
                                 select materials.OrderByDescending(s => s.Acquisition).First();

                 mostUsedSupplies.AddRange(purchases);
             }
             return mostUsedSupplies;
         }
        #endregion
    }
}
