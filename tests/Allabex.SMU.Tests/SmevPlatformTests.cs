/*
 * Round-trips RequestStatus through GetXml and the constructor that takes XML and a version. The
 * tests check that the code, parameters and description come back, and that a status without
 * parameters or description reads them back as null.
 */
using System.Collections.Specialized;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3;
using Xunit;

namespace Allabex.SMU.Tests
{
    public class SmevPlatformTests
    {
        [Fact]
        public void RequestStatus_XmlRoundTripKeepsCodeParametersAndDescription()
        {
            var status = new RequestStatus
            {
                Version = "1.1",
                StatusCode = 3,
                StatusParameter = new NameValueCollection { { "k", "v" }, { "k", "w" } },
                StatusDescription = "Доставлено"
            };

            var read = new RequestStatus(status.GetXml(), "1.1");

            Assert.Equal(3, read.StatusCode);
            // The two values under one key come back as "v,w", because NameValueCollection's
            // indexer joins repeated values with commas.
            Assert.Equal("v,w", read.StatusParameter["k"]);
            Assert.Equal("Доставлено", read.StatusDescription);
        }

        [Fact]
        public void RequestStatus_WithoutParametersLeavesThemNull()
        {
            var read = new RequestStatus(new RequestStatus { Version = "1.2", StatusCode = 1 }.GetXml(), "1.2");

            Assert.Equal(1, read.StatusCode);
            Assert.Null(read.StatusParameter);
            Assert.Null(read.StatusDescription);
        }
    }
}
