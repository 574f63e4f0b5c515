/*
 * Creates, updates and reads Supply records. Each record holds a name, an acquisition date, an
 * optional expiration date, two counts, and two enum-typed categories that callers pass in as
 * ints. Create and update validate their arguments with ValidState.Requires, then build or modify
 * the entity. They write it through a Repository<Supply, ApplicationContext> whose disposal is
 * handled in an explicit try/finally instead of a using block. The read methods open a repository
 * in a using block. UpdateSupply fetches the current record through GetSupply, which uses its own
 * repository, and saves the changes through the outer one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValneRel.Domain.Entities;
using ValneRel.ServiceFacade.Contracts;
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Common.Validation;

namespace ValneRel.ServiceFacade.Implementation
{
    public class SupplyManagementService : ISupplyManagementService
    {
        public Supply CreateSupply(string name, string description, DateTime acquisition, DateTime? expiration, int amount, int contentAmount, int supplyType, int measureType)
        {
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
            // default(DateTime) means the caller supplied no value; the date must also be today or
            // earlier, compared by date only.
            ValidState.Requires<ArgumentException>(acquisition != default(DateTime) && acquisition.Date <= DateTime.Today);
            // Creation needs at least one unit and a positive content amount; a zero fails either
            // check.
            ValidState.Requires<ArgumentNullException>(amount > 0);
            ValidState.Requires<ArgumentNullException>(contentAmount > 0);
            ValidState.Requires<ArgumentException>(Enum.ToObject(typeof(SupplyType), supplyType) != null);
            ValidState.Requires<ArgumentException>(Enum.ToObject(typeof(MeasureType), measureType) != null);


            Supply supply = new Supply();
            supply.Name = name;
            supply.Description = description;
            supply.Acquisition = acquisition;
            // Expiration is nullable and stored as given, so a supply can have no expiry date at
            // all.
            supply.Expiration = expiration;
            supply.Amount = amount;
            supply.ContentAmount = contentAmount;
            // The int arguments are cast directly to the enum types.
            supply.Type = (SupplyType)supplyType;
            supply.MeasureType = (MeasureType)measureType;

            // The repository is not wrapped in a using block; the finally block below disposes it
            // whether Add or Save succeeds or throws.
            Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>();

            try
            {
                repository.Add(supply);
                repository.Save();
            }
            finally
            {
                if (repository != null)
                    repository.Dispose();
            }
            
            return supply;
        }

        public Supply UpdateSupply(int supplyID, string name, string description, DateTime acquisition, DateTime? expiration, int amount, int contentAmount, int supplyType, int measureType)
        {
            ValidState.Requires<ArgumentNullException>(supplyID >= 0);
            ValidState.Requires<ArgumentNullException>(!String.IsNullOrWhiteSpace(name));
            ValidState.Requires<ArgumentException>(acquisition != default(DateTime) && acquisition.Date <= DateTime.Today);
            // Unlike creation, update accepts zero for both amount and content amount, so stock
            // can be recorded as used up; a supply at zero, being below 5, is then listed by the
            // low-stock reminder.
            ValidState.Requires<ArgumentNullException>(amount >= 0);
            ValidState.Requires<ArgumentNullException>(contentAmount >= 0);
            ValidState.Requires<ArgumentException>(Enum.ToObject(typeof(SupplyType), supplyType) != null);
            ValidState.Requires<ArgumentException>(Enum.ToObject(typeof(MeasureType), measureType) != null);

            Supply supply;
            Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>();

            try
            {
                // The record is loaded through GetSupply, which has its own not-found check and
                // its own repository.
                supply = GetSupply(supplyID);

                supply.Name = name;
                supply.Description = description;
                supply.Acquisition = acquisition;
                supply.Expiration = expiration;
                supply.Amount = amount;
                supply.ContentAmount = contentAmount;
                supply.Type = (SupplyType) supplyType;
                supply.MeasureType = (MeasureType) measureType;

                repository.Edit(supply);
                repository.Save();
            }
            finally
            {
                // Disposal mirrors CreateSupply, and it also runs if GetSupply throws for an
                // unknown ID, because the repository is created before the try block.
                if (repository != null)
                    repository.Dispose();
            }

            return supply;
        }

        public Supply GetSupply(int supplyID)
        {
            ValidState.Requires<ArgumentNullException>(supplyID > 0);

            Supply supply = null;

            using (Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>())
            {
                supply = repository.GetById(supplyID);
                // The check runs before the using block ends, and its message includes the
                // requested ID.
                ValidState.Requires<InvalidOperationException>(supply != null, string.Format("Não foi possível encontrar o material de id {0}.", supplyID));
            }
            return supply;
        }

        public List<Supply> GetAllSupplies()
        {
            // The list starts as null rather than empty; the ToList below assigns the result
            // before the repository is disposed.
            List<Supply> result = null;

            using (Repository<Supply, ApplicationContext> repository = new Repository<Supply, ApplicationContext>())
            {
                result = repository.GetAll().ToList();
            }
            return result;
        }        
    }
}
