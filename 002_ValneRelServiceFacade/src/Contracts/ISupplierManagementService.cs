using System;
using System.Collections.Generic;
using ValneRel.Domain.Entities.People;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface de serviço que gerencia os distribuidores da tattoo shop.
    /// </summary>
    public interface ISupplierManagementService
    {
        /// <summary>
        /// Cria um novo distribuidor.
        /// </summary>
        /// <param name="name">Nome do distribuidor</param>
        /// <param name="phone">Número de contato do distribuidor</param>
        /// <param name="email">Eamil do distribuidor</param>
        /// <param name="serviceDescription">Descrição sobre a atividae prestada pelo distribuidor</param>
        /// <param name="webSite">WebSite do distribuidor</param>
        /// <param name="latestPurchase">Data da úlima compra do distribuidor</param>
        Supplier CreateSupplier(string name, string phone, string email, string serviceDescription,
                                string webSite, DateTime latestPurchase);

        /// <summary>
        /// Edita um distribuidor.
        /// </summary>
        /// <param name="supplierID">Identificador único do distribuidor.</param>
        /// <param name="name">Nome do distribuidor</param>
        /// <param name="phone">Número de contato do distribuidor</param>
        /// <param name="email">Eamil do distribuidor</param>
        /// <param name="serviceDescription">Descrição sobre a atividae prestada pelo distribuidor</param>
        /// <param name="webSite">WebSite do distribuidor</param>
        /// <param name="latestPurchase">Data da úlima compra do distribuidor</param>
        Supplier UpdateSupplier(int supplierID, string name, string phone, string email, string serviceDescription,
                                string webSite, DateTime latestPurchase);

        /// <summary>
        /// Recupera uma instância de um distribuidor a partir do seu id único no banco.
        /// </summary>
        /// <param name="supplierID">Identificador único de um distribuidor.</param>
        Supplier GetSupplier(int supplierID);

        /// <summary>
        /// Recupera todos os distribuidores.
        /// </summary>
        List<Supplier> GetAllSuppliers();
    }
}
