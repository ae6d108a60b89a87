/*
 * Checks that releasing a null connection through the shared ConnectionManager instance throws an
 * Exception with this exact message.
 */
using System;
using Xunit;

namespace SOLLANOR.Tests
{
    public class ConnectionManagerTests
    {
        [Fact]
        public void ReleasingNoConnectionThrows()
        {
            var ex = Assert.Throws<Exception>(() => ConnectionManager.Instance.ReleaseSQLConnection(null));
            Assert.Equal("Invalid Sql connection.", ex.Message);
        }
    }
}
