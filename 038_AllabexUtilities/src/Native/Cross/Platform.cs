/*
 * Collects the machine's IPv4 addresses with their subnet masks by walking the network interfaces.
 * It skips interfaces that are down, loopback, unknown or described as virtual adapters. It then
 * keeps only addresses that pass mask, address-state, lifetime and family checks.
 * GetLocalAddressInformations rescans on every call, while LocalAddressInformations runs it once
 * and keeps the result in a static field for the rest of the process.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Allabex.Utilities.Native.Cross;

public static class Platform
{
    /// <summary>
    /// Filled on the first read of LocalAddressInformations and never refreshed afterwards.
    /// </summary>
    private static List<IPAddressInformation>? s_localAddressInformations;


    [SuppressMessage("Style", "IDE1006:Naming Styles")]
    public static IPAddress[] GetHostAddresses()

        => Dns.GetHostAddresses(string.Empty);

    public static List<IPAddressInformation> GetLocalAddressInformations()
    {
        var list = new List<IPAddressInformation>();

        // With no network available the result is an empty list, not null.
        if (!NetworkInterface.GetIsNetworkAvailable())
            return list;

        var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

        foreach (var networkInterface in networkInterfaces)
        {
            if (networkInterface.OperationalStatus != OperationalStatus.Up)
                continue;

            if (
                !networkInterface.Supports(NetworkInterfaceComponent.IPv4))
                continue;

            if (
                networkInterface.NetworkInterfaceType is NetworkInterfaceType.Loopback or
                NetworkInterfaceType.Unknown)
                continue;

            // Matching uses the lowercased description, so a description containing "VMware"
            // becomes "vmware" and is skipped.
            var name = networkInterface.Description.ToLower(CultureInfo.CurrentCulture);

            if (name.Contains("virtualbox") || name.Contains("vmware") || name.Contains("pseudo"))
                continue;

            var iPInterfaceProperties = networkInterface.GetIPProperties();

            if (iPInterfaceProperties == null)
                continue;

            IPv4InterfaceProperties? ipv4InterfaceProperties = null;

            try
            {
                ipv4InterfaceProperties = iPInterfaceProperties.GetIPv4Properties();
            }
            catch (NetworkInformationException)
            {
            }

            var unicastAddresses = iPInterfaceProperties.UnicastAddresses;

            if (unicastAddresses == null)
                continue;

            foreach (var unicastAddress in iPInterfaceProperties.UnicastAddresses)
            {
                // Addresses without an IPv4 mask are dropped, because each result stores the mask
                // next to the address.
                if (unicastAddress.IPv4Mask == null)
                    continue;

                DuplicateAddressDetectionState? addressState = null;

                // On platforms where these properties throw PlatformNotSupportedException the
                // value stays null, and a null passes both checks below.
                try
                {
                    addressState = unicastAddress.DuplicateAddressDetectionState;
                }
                catch (PlatformNotSupportedException) { }

                long? preferredLifetime = null;

                try
                {
                    preferredLifetime = unicastAddress.AddressPreferredLifetime;
                }
                catch (PlatformNotSupportedException) { }

                if (addressState != null && addressState != DuplicateAddressDetectionState.Preferred)
                    continue;

                // A null lifetime never equals uint.MaxValue, so addresses whose lifetime could
                // not be read are kept.
                if (preferredLifetime == uint.MaxValue)
                    continue;

                if (unicastAddress.Address.AddressFamily != AddressFamily.InterNetwork)
                    continue;

                list.Add(new IPAddressInformation(unicastAddress.Address, unicastAddress.IPv4Mask));
            }
        }

        return list;
    }


    /// <summary>
    /// If several threads read this first at once, the scan may run more than once, but only one
    /// list is stored and returned to all of them.
    /// </summary>
    public static IEnumerable<IPAddressInformation> LocalAddressInformations

        => LazyInitializer.EnsureInitialized(

            ref s_localAddressInformations,
            GetLocalAddressInformations);
}
