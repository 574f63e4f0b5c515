/*
 * Produces reminder lists: supplies that are low in stock or near expiry, tools due for
 * sterilization, and appointments in the coming week. Each method opens its own repository and
 * filters by a fixed threshold, with the date thresholds taken relative to DateTime.Today. Each
 * result is materialized with ToList before the repository is disposed at the end of the using
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Aggregate;
using ValneRel.ServiceFacade.Contracts;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;

namespace ValneRel.ServiceFacade.Implementation
{
    public class ReminderService : IReminderService
    {
        public IEnumerable<Supply> LowStockSupplies()
        {
            using (Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>())
            {
                // The threshold is strictly below 5, so an Amount of 4 is listed and an Amount of
                // 5 is not.
                IEnumerable<Supply> supplies = repository.GetByCriteria(supply => supply.Amount < 5).ToList();

                return supplies;
            }
        }

        public IEnumerable<Supply> ExpiringSupplies()
        {
            using (Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>())
            {
                // This is today at midnight plus 10 days; anything already expired also matches,
                // because there is no lower bound.
                DateTime topDate = DateTime.Today.AddDays(10);

                var supplies = repository.GetByCriteria(supply => supply.Expiration <= topDate).ToList();
                return supplies;
            }            
        }

        public IEnumerable<Tool> ExpiringSterilizationTools()
        {
            using (Repository<Tool, ApplicationContext> repository = new Repository<Tool, ApplicationContext>())
            {
                // All tools are loaded and then filtered in memory rather than by a repository
                // criterion.
                List<Tool> tools = repository.GetAll().ToList();
                List<Tool> criticalTools = new List<Tool>();

                foreach (Tool tool in tools)
                {
                    // Tools that have never been sterilized are skipped rather than flagged.
                    if (tool.LastSterilization != null)
                    {
                        // The time of day is dropped, so a tool sterilized on day 1 is flagged
                        // from day 26 onward.
                        if (DateTime.Today >= tool.LastSterilization.Value.Date.AddDays(25))
                            criticalTools.Add(tool);
                    }
                }

                return criticalTools;
            }
        }

        public IEnumerable<Apointment> WeekAppointments()
        {
            using (Repository<Apointment, ApplicationContext> repository = new Repository<Apointment, ApplicationContext>())
            {

                // Both bounds are midnight values, so the window runs from the start of today to
                // the first instant of the seventh day after; a later time on that seventh day
                // falls outside.
                DateTime startDate = DateTime.Today;
                DateTime endDate = DateTime.Today.AddDays(7);

                IEnumerable<Apointment> apointments = repository.GetByCriteria(appointment => appointment.Date >= startDate && appointment.Date <= endDate).ToList();

                return apointments;
            }
        }
    }
}
