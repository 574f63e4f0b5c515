
/*
 * Declares an empty internal class for supplier tests.
 */
namespace ConsoleTestApplication.Tests
{
    class SuppliersTests
    {
    }

}
