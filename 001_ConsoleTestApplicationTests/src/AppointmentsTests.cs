/*
 * Declares a static test class whose one appointment method has an empty body, so calling it does
 * nothing.
 */
using ValneRel.Common.Contexts;
using ValneRel.Common.Repositories;
using ValneRel.Domain.Entities.People;

namespace ConsoleTestApplication.Tests
{
    public static class AppointmentsTests
    {
        public static void CreateNewApointment()
        {

        }
    }
}
