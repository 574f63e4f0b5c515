using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using ValneRel.Domain.Aggregate;
using ValneRel.Domain.Entities;
using ValneRel.Domain.Entities.People;
using ValneRel.Domain.ValueObjects;

namespace ValneRel.Common.Contexts
{
    /// <summary>
    /// The studio's database. The connection string comes from the VALNEREL_CONNECTION environment
    /// variable, with a local MariaDB as default; the schema is created on first use when it is
    /// missing.
    /// </summary>
    public class ApplicationContext : DbContext
    {
        public const string ConnectionVariable = "VALNEREL_CONNECTION";
        public const string DefaultConnection = "Server=localhost;Port=3306;Database=valnerel;User=valnerel;Password=valnerel";

        private static readonly ServerVersion serverVersion = new MariaDbServerVersion(new Version(10, 11));
        private static readonly object schemaLock = new object();
        private static bool schemaChecked;

        public ApplicationContext()
        {
            // The schema is checked once a process, by the first context, not by every repository.
            lock (schemaLock)
            {
                if (!schemaChecked)
                {
                    Database.EnsureCreated();
                    schemaChecked = true;
                }
            }
        }

        public DbSet<Customer> Customers { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Apointment> Apointments { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string connection = Environment.GetEnvironmentVariable(ConnectionVariable) ?? DefaultConnection;
            optionsBuilder.UseLazyLoadingProxies()
                          .UseMySql(connection, serverVersion, mySql => mySql.EnableStringComparisonTranslations());
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Text comparisons ignore case, as the queries of the services expect.
            modelBuilder.HasCharSet("utf8mb4").UseCollation("utf8mb4_general_ci");

            modelBuilder.Entity<User>().Property(u => u.Password)
                        .HasConversion(password => password.Value, value => new Password { Value = value });
            modelBuilder.Entity<TattooArtist>();
            modelBuilder.Entity<Customer>().Property(c => c.Facebook)
                        .HasConversion(page => page.Value, value => new FacebookPage { Value = value });
            modelBuilder.Entity<Supplier>();
            modelBuilder.Entity<Supply>();
            modelBuilder.Entity<Tool>();
            modelBuilder.Entity<Picture>();
            modelBuilder.Entity<TattooApointment>().OwnsMany(t => t.Sessions, session => session.HasKey(s => s.Id));

            // Keys are the database's identity: a key that the code set is not inserted. The value
            // objects, still listed here without a key, are columns once the model is built.
            foreach (IMutableKey key in modelBuilder.Model.GetEntityTypes().Select(e => e.FindPrimaryKey()).Where(k => k != null))
            {
                foreach (IMutableProperty property in key.Properties)
                    property.SetBeforeSaveBehavior(PropertySaveBehavior.Ignore);
            }
        }
    }
}
