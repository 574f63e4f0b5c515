using System;
using System.Collections.Generic;
using System.Linq;

using ValneRel.Domain.Entities;
using ValneRel.Common.Repositories;
using ValneRel.Common.Contexts;
using ValneRel.Common.Validation;
using ValneRel.ServiceFacade.Contracts;


using System.Diagnostics.Contracts;

namespace ValneRel.ServiceFacade.Implementation
{
    /// <summary>
    /// Serviço para gerenciamento de ferramentas.
    /// </summary>
    public class ToolManagementService : IToolManagementService
    {
        /****************************************************************/
        #region Métodos públicos
        /// <summary>
        /// Criação de uma nova ferramenta.
        /// </summary>
        /// <param name="name">Nome da nova ferramenta.</param>
        /// <param name="description">Descrição da ferramenta.</param>
        /// <param name="lastSterilization">Data da última esterilização da nova ferramenta.</param>
        public Tool CreateTool(string name, string description, DateTime? lastSterilization)
        {
            // A tool needs a name. Description and sterilization date may be null, and a new tool
            // may have no sterilization record yet.
            ValidState.Requires<ArgumentNullException>(!string.IsNullOrWhiteSpace(name));
            Tool tool = new Tool();

            tool.Name = name;
            tool.Description = description;
            tool.LastSterilization = lastSterilization;

            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                repository.Add(tool);
                repository.Save();
            }
            return tool;
        }

        /// <summary>
        /// Atualiza uma nova ferramenta.
        /// NÂO EXECUTA ESTERILIZAÇÃO
        /// </summary>
        /// <param name="toolID">Identificador da ferramenta que será editada.</param>
        /// <param name="name">Nome da ferramenta a ser atualizada.</param>
        /// <param name="description">Nova descrição da ferramenta.</param>
        /// <param name="lastSterilization">Data da última esterilização.</param>
        public Tool UpdateTool(int toolID, string name, string description, DateTime? lastSterilization)
        {
            // This overwrites the sterilization date directly, including setting it to null. The
            // future-date check applies only to SterilizeTool.
            ValidState.Requires<ArgumentNullException>(toolID > 0);
            ValidState.Requires<ArgumentNullException>(!string.IsNullOrWhiteSpace(name));

            Tool tool = null;

            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                // GetTool loads the tool through its own repository and throws if it is missing.
                // This repository then edits and saves it.
                tool = GetTool(toolID);
                tool.Name = name;
                tool.Description = description;
                tool.LastSterilization = lastSterilization;

                repository.Edit(tool);
                repository.Save();
            }
            return tool;
        }

        /// <summary>
        /// Esteriliza a ferramenta a partir do identificador único da ferramenta.
        /// A DATA DA ESTERILIZAÇÃO SEMPRE SERÁ DATA ATUAL
        /// </summary>
        /// <param name="toolID">Identificador de uma ferramenta.</param>
        public Tool SterilizeTool(int toolID)
        {
            // The date includes the current time of day, which satisfies the not-in-future rule of
            // the overload.
            return SterilizeTool(toolID, DateTime.Now);
        }

        /// <summary>
        /// Esteriliza a ferramenta a partir do identificador único da ferramenta e
        /// da última data de esterilização.
        /// </summary>
        /// <param name="toolID">Identificador de uma ferramenta.</param>
        /// <param name="sterilizationDate">Data da última esterilização do material.</param>
        public Tool SterilizeTool(int toolID, DateTime sterilizationDate)
        {
            ValidState.Requires<ArgumentNullException>(toolID > 0);
            // Only the date parts are compared, so any time later today is accepted. Any date
            // after today is rejected.
            ValidState.Requires<ArgumentException>(sterilizationDate.Date <= DateTime.Today,
                                                   "A data da última esterilização não pode ser uma data futura.");
            Tool tool = null;

            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                tool = GetTool(toolID);
                tool.LastSterilization = sterilizationDate;

                repository.Edit(tool);
                repository.Save();
            }
            return tool;
        }

        /// <summary>
        /// Recupera uma instância de uma ferramenta a partir do seu id no banco
        /// </summary>
        /// <param name="toolID">Identificador único de uma ferramenta.</param>
        public Tool GetTool(int toolID)
        {
            ValidState.Requires<ArgumentNullException>(toolID > 0);
            Tool tool = null;

            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                tool = repository.GetById(toolID);
                ValidState.Requires<InvalidOperationException>
                    (tool != null, string.Format("Não foi possível encontrar a ferramenta de id {0}.", toolID));
            }
            return tool;
        }

        /// <summary>
        /// Recupera todas as ferramentas do sistema.
        /// </summary>
        public List<Tool> GetAllTools()
        {
            List<Tool> tools = null;

            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                // The list is materialized before disposal. If there are no tools, the result is
                // an empty list.
                tools = repository.GetAll().ToList();
            }
            return tools;
        }
        #endregion
    }
}
