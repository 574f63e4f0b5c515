using ValneRel.Common.Attributes;
using ValneRel.Common.Extensions;

namespace ConsoleTestApplication.Tests
{
    /// <summary>
    /// Holds no tests yet.
    /// </summary>
    class SuppliesTests
    {
    }

}
