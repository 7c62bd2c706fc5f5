using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Allabex.Utilities.Native.Cross;

/// <summary>
/// Диапазон IP адресов
/// </summary>
public class IPAddressRange
{
    private readonly AddressFamily m_addressFamily;
    private readonly byte[] m_lowerBytes;
    private readonly byte[] m_upperBytes;

	/// <summary>
	/// Конструктор
	/// </summary>
	/// <param name="lowerInclusive">Начальный IP адрес диапазона</param>
	/// <param name="upperInclusive">Конечный IP адрес диапазона</param>
	public IPAddressRange(IPAddress lowerInclusive, IPAddress upperInclusive)
    {
        m_addressFamily = lowerInclusive.AddressFamily;
        m_lowerBytes = lowerInclusive.GetAddressBytes();
        m_upperBytes = upperInclusive.GetAddressBytes();
    }

	/// <summary>
	/// Проверяет попадание IP адреса в заданный диапазон
	/// </summary>
	/// <param name="address">IP адрес</param>
	/// <returns><see langword="true"/> при попадании</returns>
	public bool IsInRange(IPAddress address)
    {
        if (address.AddressFamily != m_addressFamily)
        {
            return false;
        }

        byte[] addressBytes = address.GetAddressBytes();

        bool lowerBoundary = true, upperBoundary = true;

        for (int i = 0; i < this.m_lowerBytes.Length &&
            (lowerBoundary || upperBoundary); i++)
        {
            if ((lowerBoundary && addressBytes[i] < m_lowerBytes[i]) ||
                (upperBoundary && addressBytes[i] > m_upperBytes[i]))
            {
                return false;
            }

            lowerBoundary &= (addressBytes[i] == m_lowerBytes[i]);
            upperBoundary &= (addressBytes[i] == m_upperBytes[i]);
        }

        return true;
    }

    private static IPAddressRange? s_classA;

	/// <summary>
	/// Класс A
	/// </summary>
	public static IPAddressRange ClassA
    {
        get
        {
            return s_classA ?? (s_classA = FromCIDR(IPAddress.Parse("1.0.0.0"), 1));
        }
    }


    private static IPAddressRange? s_classB;

	/// <summary>
	/// Класс B
	/// </summary>
	public static IPAddressRange ClassB
    {
        get
        {
            return s_classB ?? (s_classB = FromCIDR(IPAddress.Parse("128.0.0.0"), 2));
        }
    }


    private static IPAddressRange? s_classC;

	/// <summary>
	/// Класс C
	/// </summary>
	public static IPAddressRange ClassC
    {
        get
        {
            return s_classC ?? (s_classC = FromCIDR(IPAddress.Parse("192.0.0.0"), 3));
        }
    }


    private static IPAddressRange? s_classD;

	/// <summary>
	/// Класс D
	/// </summary>
	public static IPAddressRange ClassD
    {
        get
        {
            return s_classD ?? (s_classD = FromCIDR(IPAddress.Parse("224.0.0.0"), 4));
        }
    }


    private static IPAddressRange? s_classE;

	/// <summary>
	/// Класс E
	/// </summary>
	public static IPAddressRange ClassE
    {
        get
        {
            return s_classE ?? (s_classE = FromCIDR(IPAddress.Parse("240.0.0.0"), 4));
        }
    }


    private static IPAddressRange? s_privateClassA;

	/// <summary>
	/// Приватный класс A
	/// </summary>
	public static IPAddressRange PrivateClassA
    {
        get
        {
            return s_privateClassA ?? (s_privateClassA = FromCIDR(IPAddress.Parse("10.0.0.0"), 8));
        }
    }

    private static IPAddressRange? s_privateClassB;

	/// <summary>
	/// Приватный класс B
	/// </summary>
	public static IPAddressRange PrivateClassB
    {
        get
        {
            return s_privateClassB ?? (s_privateClassB = FromCIDR(IPAddress.Parse("172.16.0.0"), 12));
        }
    }

    private static IPAddressRange? s_privateClassC;

	/// <summary>
	/// Приватный класс C
	/// </summary>
	public static IPAddressRange PrivateClassC
    {
        get
        {
            return s_privateClassC ?? (s_privateClassC = FromCIDR(IPAddress.Parse("192.168.0.0"), 16));
        }
    }


    private static IPAddressRange? s_current;

	/// <summary>
	/// Сеть 0.*.*.*
	/// </summary>
	public static IPAddressRange Current
    {
        get
        {
            return s_current ?? (s_current = FromCIDR(IPAddress.Parse("0.0.0.0"), 8));
        }
    }


    private static IPAddressRange? s_loopback;

	/// <summary>
	/// Адреса загрузки
	/// </summary>
	public static IPAddressRange Loopback
    {
        get
        {
            return s_loopback ?? (s_loopback = FromCIDR(IPAddress.Parse("127.0.0.0"), 8));
        }
    }


    private static IPAddressRange? s_linkLocal;

	/// <summary>
	/// Локальные адреса
	/// </summary>
	public static IPAddressRange LinkLocal
    {
        get
        {
            return s_linkLocal ?? (s_linkLocal = FromCIDR(IPAddress.Parse("169.254.0.0"), 16));
        }
    
	}

	/// <summary>
	/// Конвертирует CIDR адреса в диапазоны
	/// </summary>
	/// <param name="address">CIDR адрес</param>
	/// <param name="bits">Количество битов</param>
	/// <returns>Диапазон</returns>
	public static IPAddressRange FromCIDR(IPAddress address, int bits)
    {
        uint ip = BitConverter.ToUInt32(address.GetAddressBytes().Reverse().ToArray(), 0);
        uint mask = bits <= 0 ? 0u : uint.MaxValue << (32 - bits);

        uint ipLower = ip & mask;
        uint ipUpper = ip | (mask ^ uint.MaxValue);

        return new IPAddressRange(UInt32ToIPAddress(ipLower), UInt32ToIPAddress(ipUpper));
    }

	/// <summary>
	/// Конвертирует из <see cref="uint"/> в <see cref="IPAddress"/>
	/// </summary>
	/// <param name="address">Адрес int</param>
	/// <returns>IP адрес</returns>
	public static IPAddress UInt32ToIPAddress(uint address)
    {
        return new IPAddress(new byte[]
        {
            (byte)((address >> 24) & 0xFF),
            (byte)((address >> 16) & 0xFF),
            (byte)((address >> 8) & 0xFF),
            (byte)(address & 0xFF)
        });
    }
}
