/*
 * Holds an IPv4 address with its subnet mask and converts between that pair and the
 * "address/prefix" text form. Parse turns a prefix length into a mask with cidrToMask, and
 * ToString turns the mask back into a prefix with maskToCIDR, so a parsed value prints in the same
 * form. Compatible uses maskToCIDR to build the other value's subnet as an IPAddressRange and
 * tests whether this address falls inside it.
 */
using System;
using System.Net;
using System.Globalization;

namespace Allabex.Utilities.Native.Cross;

/// <summary>
/// Информация о IP адресе
/// </summary>
public class IPAddressInformation
{
	/// <summary>
	/// IP адрес
	/// </summary>
    public IPAddress Address { get; private set; }
	/// <summary>
	/// Маска
	/// </summary>
    public IPAddress IPv4Mask { get; private set; }

	/// <summary>
	/// Конструктор
	/// </summary>
	/// <param name="address">IP адрес</param>
	/// <param name="ipv4Mask">Маска</param>
    public IPAddressInformation(IPAddress address, IPAddress ipv4Mask)
    {
        this.Address = address;
        this.IPv4Mask = ipv4Mask;
    }


    private static int maskToCIDR(IPAddress ipv4mask)
    {
        byte[] mask = ipv4mask.GetAddressBytes();
		byte part1 = mask[0];
		byte part2 = mask[1];
		byte part3 = mask[2];
		byte part4 = mask[3];
		
		if (part4 == 0x00)
		{
		    if (part3 == 0x00)
	        {
		        if (part2 == 0x00)
		        {
 		            if (part1 == 0x00)
					{
		                return 0;
					}
					else
					{
						if ((part1 & 0x01) != 0) return 8;
						if ((part1 & 0x02) != 0) return 7;
						if ((part1 & 0x04) != 0) return 6;
						if ((part1 & 0x08) != 0) return 5;
						if ((part1 & 0x10) != 0) return 4;
						if ((part1 & 0x20) != 0) return 3;
						if ((part1 & 0x40) != 0) return 2;
						return 1;
					}
		        }
		        else
		        {
		            if ((part2 & 0x01) != 0) return 16;
					if ((part2 & 0x02) != 0) return 15;
					if ((part2 & 0x04) != 0) return 14;
					if ((part2 & 0x08) != 0) return 13;
					if ((part2 & 0x10) != 0) return 12;
					if ((part2 & 0x20) != 0) return 11;
					if ((part2 & 0x40) != 0) return 10;
					return 9;
		        }
		    }
		    else
		    {
				if ((part3 & 0x01) != 0) return 24;
				if ((part3 & 0x02) != 0) return 23;
				if ((part3 & 0x04) != 0) return 22;
				if ((part3 & 0x08) != 0) return 21;
				if ((part3 & 0x10) != 0) return 20;
				if ((part3 & 0x20) != 0) return 19;
				if ((part3 & 0x40) != 0) return 18;
				return 17;
		    }
		}
		else
		{
			if ((part4 & 0x01) != 0) return 32;
			if ((part4 & 0x02) != 0) return 31;
			if ((part4 & 0x04) != 0) return 30;
			if ((part4 & 0x08) != 0) return 29;
			if ((part4 & 0x10) != 0) return 28;
			if ((part4 & 0x20) != 0) return 27;
			if ((part4 & 0x40) != 0) return 26;
			return 25;
		}
    }

    private static IPAddress cidrToMask(int cidr)
    {
        // In C#, shifting a uint by 32 shifts by 0, so 32 and above take the all-ones branch.
        // Example: cidr 20 gives 0xffffffff >> 20 = 0x00000FFF, which inverts to 0xFFFFF000, i.e.
        // 255.255.240.0. Cidr 0 gives 0.0.0.0.
        uint intMask = cidr >= 32 ? 0xffffffff : ~(0xffffffff >> cidr);
        return new IPAddress(new byte[] { (byte)((intMask >> 24) & 0xFF), (byte)((intMask >> 16)&0xFF), (byte)((intMask >> 8)&0xFF), (byte)(intMask&0xFF) });
    }

	/// <summary>
	/// Обыный вывод строки
	/// </summary>
	/// <returns>Строка</returns>
    public override string ToString()
    {
        return string.Format("{0}/{1}", this.Address, maskToCIDR(this.IPv4Mask));
    }

	/// <summary>
	/// Парсит информацию из строки
	/// </summary>
	/// <param name="raw">Строка</param>
	/// <returns>Информация</returns>
    public static IPAddressInformation Parse(string raw)
    {
        var parts = raw.Split('/');
        IPAddress theAddress = System.Net.IPAddress.Parse(parts[0]);
        IPAddress theMask = parts.Length == 2 ? cidrToMask(int.Parse(parts[1], NumberStyles.Integer, NumberFormatInfo.CurrentInfo)) : System.Net.IPAddress.None;

        return new IPAddressInformation(theAddress, theMask);
    }

	/// <summary>
	/// Проверяет текущий IP адрес на совместимость с указанным
	/// </summary>
	/// <param name="addressInformation">Информация о другом</param>
	/// <returns><see langword="true"/> если совместим</returns>
    public bool Compatible(IPAddressInformation addressInformation)
    {
		// An address equal to the other one is reported as not compatible before any range test is
		// made.
		if (Address.Equals(addressInformation.Address)) return false;
        var range = IPAddressRange.FromCIDR(addressInformation.Address, maskToCIDR(addressInformation.IPv4Mask));
        return range.IsInRange(this.Address);
    }
}
