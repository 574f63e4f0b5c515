using System.Collections.Generic;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;

namespace ValneRel.ServiceFacade.Contracts
{
    /// <summary>
    /// Interface que contém todas as notificações do sistema.
    /// </summary>
    public interface IReminderService
    {
        /// <summary>
        /// Recupera todos os materiais que estão com o estque baixo.
        /// </summary>
        IEnumerable<Supply> LowStockSupplies();

        /// <summary>
        /// Recupera todos os materiais que estão próximos de expirar.
        /// </summary>
        IEnumerable<Supply> ExpiringSupplies();

        /// <summary>
        /// Recupera as ferramentas cuja esterilização está próxima de expirar.
        /// </summary>
        IEnumerable<Tool> ExpiringSterilizationTools();

        /// <summary>
        /// Recupera todos os apontamentos da semana.
        /// </summary>
        IEnumerable<Apointment> WeekAppointments();
    }
}
