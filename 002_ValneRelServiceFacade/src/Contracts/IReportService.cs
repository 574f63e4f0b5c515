using System.Collections.Generic;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Serviço para geração de relatórios.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// Método que recupera os clientes que já fizeram tatuagens no estúdio,
        /// em ordem crescente de quantidade de tatuagens.
        /// </summary>
        /// <returns>Um dicionário contendo os Clientes e seus respectivos números de tatuagens.</returns>
        Dictionary<Customer, int> GetLoyalCustomers();

        /// <summary>
        /// Método que retorna uma lista de materiais (supply) que são mais utilizados.
        /// </summary>
        /// <returns>Uma lista com os materiais mais utilizados.</returns>
        List<Supply> GetMostUsedSupplies();
    }
}
