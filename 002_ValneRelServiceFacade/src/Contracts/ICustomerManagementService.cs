using System.Collections.Generic;
using ValneRel.Domain.ValueObjects;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface de serviço responsável pela manipulação de clientes.
    /// </summary>
    public interface ICustomerManagementService
    {
        /// <summary>
        /// Cria um novo cliente.
        /// </summary>
        /// <param name="name">Nome do novo cliente.</param>
        /// <param name="phone">Telefone que será cadastrado.</param>
        /// <param name="email">Email do cliente em questão.</param>
        /// <param name="facebookPage">Página do cliente no facebook.</param>
        Customer CreateCustomer(string name, string phone, string email, string facebookPage);

        /// <summary>
        /// Atualiza um cliente existente.
        /// </summary>
        /// <param name="customerID">Identificador único do cliente.</param>
        /// <param name="name">Nome do cliente que será editado.</param>
        /// <param name="phone">Telefone do cliente que será editado.</param>
        /// <param name="email">Email do cliente que será editado.</param>
        /// <param name="facebookPage">Página do facebool do cliente que será editado.</param>
        Customer UpdateCustomer(int customerID, string name, string phone, 
                                string email, string facebookPage);
        
        /// <summary>
        /// Recupera o cliente a partir do seu identificador único.
        /// </summary>
        /// <param name="customerID">Identificador único do cliente.</param>
        Customer GetCustomer(int customerID);

        /// <summary>
        /// Recupera todos os clientes.
        /// </summary>
        List<Customer> GetAllCustomers();
    }
}
