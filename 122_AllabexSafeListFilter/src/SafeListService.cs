/*
 * Parses the configured safe-list entries once into address ranges, then uses them to pick the
 * client address of each request. With no X-Forwarded-For entries the connection's own address is
 * returned. When the connection comes from outside the ranges, the header is ignored and the
 * result is flagged. Otherwise the forwarded chain is walked from its end, skipping trusted hops.
 */
using System.Net;
using Allabex.SafeListFilter.Configuration;
using Allabex.SafeListFilter.Interfaces;
using Allabex.Utilities.Native.Cross;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;

namespace Allabex.SafeListFilter;

/// <summary>
/// The safe list of the settings: the address ranges of the trusted proxies.
/// </summary>
public class SafeListService : ISafeListService
{
    private readonly List<IPAddressRange> m_ranges;

    public SafeListService(IOptions<SafeListSettings> options)
    {
        // Blank entries are dropped, but any other entry that fails to parse throws here, so one
        // bad entry stops the service from being built.
        m_ranges = (options.Value?.SafeList ?? new List<string>())
            .Where(line => !string.IsNullOrWhiteSpace(line))
            .Select(line => ParseRange(line.Trim()))
            .ToList();
    }

    public string GetRemoteIpAddress(string remoteAddress, StringValues forwardedFor, out bool isFake)
    {
        isFake = false;
        var forwarded = forwardedFor.SelectMany(value => (value ?? string.Empty).Split(','))
            .Select(address => address.Trim())
            .Where(address => address.Length > 0)
            .ToList();
        if (forwarded.Count == 0)
            return remoteAddress;

        if (!IsSafe(remoteAddress))
        {
            isFake = true;
            return remoteAddress;
        }

        // Each proxy appends the address it got the request from, so the client is the last
        // address that is not a trusted proxy.
        for (var i = forwarded.Count - 1; i >= 0; i--)
        {
            if (!IsSafe(forwarded[i]))
                return forwarded[i];
        }

        // Every forwarded address is trusted, so the earliest hop is taken.
        return forwarded[0];
    }

    private bool IsSafe(string address)
    {
        if (!IPAddress.TryParse(address, out var ip))
            return false;
        if (ip.IsIPv4MappedToIPv6)
            ip = ip.MapToIPv4();
        return m_ranges.Any(range => range.IsInRange(ip));
    }

    private static IPAddressRange ParseRange(string line)
    {
        var slash = line.IndexOf('/');
        if (slash > 0)
            return IPAddressRange.FromCIDR(IPAddress.Parse(line.Substring(0, slash)), int.Parse(line.Substring(slash + 1)));

        var dash = line.IndexOf('-');
        if (dash > 0)
            return new IPAddressRange(IPAddress.Parse(line.Substring(0, dash).Trim()), IPAddress.Parse(line.Substring(dash + 1).Trim()));

        var address = IPAddress.Parse(line);
        return new IPAddressRange(address, address);
    }
}
