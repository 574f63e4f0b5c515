using System;
using System.Collections.Generic;
using ValneRel.Domain.Entities;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface de serviço para gerenciamento de materiais (supply).
    /// </summary>
    public interface ISupplyManagementService
    {
        /// <summary>
        /// Cria um novo material.
        /// </summary>
        /// <param name="name">Nome do material</param>
        /// <param name="description">Descrição sobre este material</param>
        /// <param name="acquisition">Data de aquisição</param>
        /// <param name="expiration">Data de expiração do material</param>
        /// <param name="amount">Quantidade de unidades que serão compradas do material</param>
        /// <param name="contentAmount">Quantidade no pack</param>
        /// <param name="supplyType">Tipo do material</param>
        /// <param name="measureType">Tipo de medida do material</param>
        Supply CreateSupply(string name, string description, DateTime acquisition,
                            DateTime? expiration, int amount, int contentAmount,
                            int supplyType, int measureType);

        /// <summary>
        /// Edita um material.
        /// </summary>
        /// <param name="supplyID">Identificador único do material</param>
        /// <param name="name">Nome do material</param>
        /// <param name="description">Descrição sobre este material</param>
        /// <param name="acquisition">Data de aquisição</param>
        /// <param name="expiration">Data de expiração do material</param>
        /// <param name="amount">Quantidade de unidades que serão compradas do material</param>
        /// <param name="contentAmount">Quantidade no pack</param>
        /// <param name="supplyType">Tipo do material</param>
        /// <param name="measureType">Tipo de medida do material</param>
        Supply UpdateSupply(int supplyID, string name, string description, DateTime acquisition,
                            DateTime? expiration, int amount, int contentAmount,
                            int supplyType, int measureType);

        /// <summary>
        /// Recupera uma instância de um material a partir do seu id único no banco
        /// </summary>
        /// <param name="supplyID">Identificador único de um material</param>
        Supply GetSupply(int supplyID);

        /// <summary>
        /// Recupera todos os materiais disponíveis.
        /// </summary>
        List<Supply> GetAllSupplies();
    }
}
