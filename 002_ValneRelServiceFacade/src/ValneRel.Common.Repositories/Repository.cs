using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace ValneRel.Common.Repositories
{
    /// <summary>
    /// Reads and writes one entity type through its own context; changes are stored by Save.
    /// </summary>
    public class Repository<TEntity, TContext> : IDisposable
        where TEntity : class
        where TContext : DbContext, new()
    {
        private readonly TContext context = new TContext();

        /// <summary>
        /// Inserts the entity and its new children; related rows that already have a key, such as
        /// a customer loaded by another service, are only referenced.
        /// </summary>
        public void Add(TEntity entity)
        {
            context.ChangeTracker.TrackGraph(entity, node =>
                node.Entry.State = node.Entry.IsKeySet && node.Entry.Entity != entity ? EntityState.Unchanged : EntityState.Added);
        }

        /// <summary>
        /// Saves the entity's fields, a replaced reference and new children, also when the entity
        /// was loaded through another repository.
        /// </summary>
        public void Edit(TEntity entity)
        {
            // A reference that was never loaded keeps the key that is stored.
            context.Update(entity);
        }

        public void Delete(TEntity entity)
        {
            context.Set<TEntity>().Remove(entity);
        }

        public void Save()
        {
            context.SaveChanges();
        }

        /// <summary>
        /// The entity with this key, or null when there is none.
        /// </summary>
        public TEntity GetById(int id)
        {
            return context.Set<TEntity>().Find(id);
        }

        public IQueryable<TEntity> GetByCriteria(Expression<Func<TEntity, bool>> criteria)
        {
            return context.Set<TEntity>().Where(criteria);
        }

        public IQueryable<TEntity> GetAll()
        {
            return context.Set<TEntity>();
        }

        public void Dispose()
        {
            context.Dispose();
        }
    }
}
