using System;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Extensions;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class CommandArgumentsExtensionTests
    {
        // Arguments are read by position and type; a wrong index or type is an ArgumentException.
        [Fact]
        public void ArgumentsByIndexAndType()
        {
            var arguments = new DataSource(new Allabex.DbClient.ConnectionSettings()).CreateCommandArguments(5, "x");

            Assert.Equal(Guid.Empty, arguments.CancelToken);
            Assert.Equal("x", arguments.GetArgument<string>(1));
            Assert.Throws<ArgumentException>(() => arguments.GetArgument(2));
            Assert.Throws<ArgumentException>(() => arguments.GetArgument<string>(0));
        }
    }
}
