using System;
using System.Runtime.CompilerServices;
using MySqlConnector;
using ValneRel.Common.Contexts;

namespace ValneRel.Tests
{
    /// <summary>
    /// Points the program at a database of the tests' own on the same server, emptied before
    /// the first test.
    /// </summary>
    internal static class TestDatabase
    {
        [ModuleInitializer]
        internal static void UseTestDatabase()
        {
            MySqlConnectionStringBuilder connection = new MySqlConnectionStringBuilder(
                Environment.GetEnvironmentVariable(ApplicationContext.ConnectionVariable) ?? ApplicationContext.DefaultConnection);
            connection.Database = "valnerel_tests";
            Environment.SetEnvironmentVariable(ApplicationContext.ConnectionVariable, connection.ConnectionString);

            using (ApplicationContext context = new ApplicationContext())
            {
                context.Database.EnsureDeleted();
                context.Database.EnsureCreated();
            }
        }
    }
}
