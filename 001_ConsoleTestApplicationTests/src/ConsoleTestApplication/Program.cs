/*
 * Runs the console test sequence: the user tests and then the customer tests, each a fixed series
 * of static calls against the database repositories. It ends by printing a closing message and
 * waiting for Enter, so the window stays open.
 */
using ConsoleTestApplication.Tests;

namespace ConsoleTestApplication
{
    public class Program
    {
        public static void Main(string[] args)
        {
            UserTests();
            CustomerTests();
            System.Console.WriteLine("Fim.");
            System.Console.ReadLine();
        }

        public static void UserTests()
        {
            // CreateUsers goes first because Authenticate and UpdateUser look up the users it
            // stores and would throw without them.
            UsersTests.CreateUsers();
            UsersTests.ListAllUsers();
            UsersTests.Authenticate();
            UsersTests.UpdateUser();
            UsersTests.TryGetInexistentUserByID();
            UsersTests.TryGetInexistentUserByCriteria();
        }

        /// <summary>
        /// The customers must exist before they are listed or searched for.
        /// </summary>
        public static void CustomerTests()
        {
            Tests.CustomerTests.CreateCustomers();
            Tests.CustomerTests.ListCustomers();
            Tests.CustomerTests.FindCustomerInterface();
        }
    }
}
