using System;
using System.Collections.Generic;
using ValneRel.Domain.Entities;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface de serviço para gerenciamento de ferramentas.
    /// </summary>
    public interface IToolManagementService
    {
        /// <summary>
        /// Criação de uma nova ferramenta.
        /// </summary>
        /// <param name="name">Nome da nova ferramenta.</param>
        /// <param name="description">Descrição da ferramenta.</param>
        /// <param name="lastSterilization">Data da última esterilização da nova ferramenta.</param>
        Tool CreateTool(string name, string description, DateTime? lastSterilization);

        /// <summary>
        /// Atualiza uma nova ferramenta.
        /// </summary>
        /// <param name="toolID">Identificador da ferramenta que será editada.</param>
        /// <param name="name">Nome da ferramenta a ser atualizada.</param>
        /// <param name="description">Nova descrição da ferramenta.</param>
        /// <param name="lastSterilization">Data da última esterilização.</param>
        Tool UpdateTool(int toolID, string name, string description, DateTime? lastSterilization);

        /// <summary>
        /// Recupera a ferramenta a partir do seu identificador único.
        /// </summary>
        /// <param name="toolID">Identificador de uma ferramenta.</param>
        Tool GetTool(int toolID);

        /// <summary>
        /// Recupera todas as ferramentas do sistema.
        /// </summary>
        List<Tool> GetAllTools();

        /// <summary>
        /// Esteriliza a ferramenta a partir do identificador único da ferramenta.
        /// A DATA DA ESTERILIZAÇÃO SEMPRE SERÁ DATA ATUAL
        /// </summary>
        /// <param name="toolID">Identificador de uma ferramenta.</param>
        Tool SterilizeTool(int toolID);

        /// <summary>
        /// Esteriliza a ferramenta a partir do identificador único da ferramenta e
        /// da última data de esterilização.
        /// </summary>
        /// <param name="toolID">Identificador de uma ferramenta.</param>
        /// <param name="sterilizationDate">Data da última esterilização do material.</param>
        Tool SterilizeTool(int toolID, DateTime sterilizationDate);
    }
}
