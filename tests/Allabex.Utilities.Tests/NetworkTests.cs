/*
 * Checks IPv4 range membership built from CIDR prefixes and from the named standard ranges. It
 * also checks parsing of address/prefix strings and the same-subnet test.
 */
using System.Net;
using System.Net.Sockets;
using Allabex.Utilities.Native.Cross;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void IPAddressRange_from_cidr_and_standard_ranges()
    {
        var range = IPAddressRange.FromCIDR(IPAddress.Parse("10.1.2.3"), 8);
        Assert.True(range.IsInRange(IPAddress.Parse("10.255.0.1")));
        Assert.False(range.IsInRange(IPAddress.Parse("11.0.0.0")));
        Assert.False(range.IsInRange(IPAddress.IPv6Loopback));
        Assert.True(IPAddressRange.PrivateClassB.IsInRange(IPAddress.Parse("172.31.255.255")));
        Assert.False(IPAddressRange.PrivateClassB.IsInRange(IPAddress.Parse("172.32.0.0")));
        Assert.True(IPAddressRange.ClassE.IsInRange(IPAddress.Parse("255.255.255.254")));
    }

    [Fact]
    public void IPAddressInformation_parses_cidr_and_checks_subnet()
    {
        var own = IPAddressInformation.Parse("192.168.1.10/24");
        Assert.Equal("192.168.1.10/24", own.ToString());
        Assert.True(IPAddressInformation.Parse("192.168.1.20").Compatible(own));
        Assert.False(IPAddressInformation.Parse("192.168.2.1").Compatible(own));
        // Every local address the platform reports is IPv4.
        Assert.All(Platform.GetLocalAddressInformations(), a => Assert.Equal(AddressFamily.InterNetwork, a.Address.AddressFamily));
    }
}
