using System;

internal struct WideInteger
{
    private long high;
    private long low;
    /// <summary>
    /// Sign-extends into high: -5 becomes high -1 with low -5, while 5 gets high 0.
    /// </summary>
    public WideInteger(long value)
    {
        this.low = value;
        if (value < 0L)
        {
            this.high = -1L;
        }
        else
        {
            this.high = 0L;
        }
    }

    public WideInteger(long low, long high)
    {
        this.low = low;
        this.high = high;
    }

    public WideInteger(WideInteger other)
    {
        this.high = other.high;
        this.low = other.low;
    }

    public bool IsNegative()
    {
        return (this.high < 0L);
    }

    public static bool Equal(WideInteger left, WideInteger right)
    {
        return ((left.high == right.high) && (left.low == right.low));
    }

    public override bool Equals(object obj)
    {
        if ((obj != null) && (obj is WideInteger))
        {
            WideInteger other = (WideInteger) obj;
            return ((other.high == this.high) && (other.low == this.low));
        }
        return false;
    }

    public override int GetHashCode()
    {
        return (this.high.GetHashCode() ^ this.low.GetHashCode());
    }

    public static bool operator >(WideInteger left, WideInteger right)
    {
        if (left.high != right.high)
        {
            return (left.high > right.high);
        }
        return (left.low > right.low);
    }

    public static bool operator <(WideInteger left, WideInteger right)
    {
        if (left.high != right.high)
        {
            return (left.high < right.high);
        }
        return (left.low < right.low);
    }

    /// <summary>
    /// Works on a copy, since the struct arrives by value. The low sum has wrapped exactly when it
    /// is unsigned-smaller than an addend, and that adds a carry to high. For example, a low of all
    /// ones plus 1 gives low 0 and high plus 1.
    /// </summary>
    public static WideInteger operator +(WideInteger left, WideInteger right)
    {
        left.high += right.high;
        left.low += right.low;
        if (LessUnsigned(left.low, right.low))
        {
            left.high += 1L;
        }
        return left;
    }

    private static bool LessUnsigned(long left, long right)
    {
        return (((ulong) left) < ((ulong) right));
    }

    public static WideInteger operator -(WideInteger left, WideInteger right)
    {
        return (left + Negate(right));
    }

    /// <summary>
    /// Negates each half in two's complement: a non-zero low becomes -low and high is bit-inverted,
    /// so 1 (high 0, low 1) becomes high -1, low -1. A zero low negates high alone, and zero stays
    /// zero.
    /// </summary>
    public static WideInteger Negate(WideInteger value)
    {
        if (value.low == 0L)
        {
            if (value.high == 0L)
            {
                return value;
            }
            return new WideInteger(0L, -(value.high));
        }
        return new WideInteger(-(value.low), ~(value.high));
    }

    /// <summary>
    /// Records whether exactly one factor is negative, multiplies the magnitudes from four 32-bit
    /// partial products, and negates at the end. The cross terms enter high shifted down 32 bits
    /// and low shifted up 32 bits. A low word that wraps below the low partial product adds one to
    /// high. Example: -3 times 4 gives 12, whose negation is high -1, low -12.
    /// </summary>
    public static WideInteger Multiply(long left, long right)
    {
        bool negate = !((left < 0L) == (right < 0L));
        if (left < 0L)
        {
            left = -left;
        }
        if (right < 0L)
        {
            right = -right;
        }
        ulong leftHigh = ((ulong) left) >> 0x20;
        ulong leftLow = ((ulong) left) & 0xffffffffUL;
        ulong rightHigh = ((ulong) right) >> 0x20;
        ulong rightLow = ((ulong) right) & 0xffffffffUL;
        ulong highProduct = leftHigh * rightHigh;
        long resultHigh = ((long) highProduct) + ((long) (((leftHigh * rightLow) + (leftLow * rightHigh)) >> 0x20));
        long resultLow = (long) ((leftHigh * rightLow) + (leftLow * rightHigh));
        resultLow <<= 0x20;
        resultLow += (long) (leftLow * rightLow);
        if (((ulong) resultLow) < (leftLow * rightLow))
        {
            resultHigh += 1L;
        }
        WideInteger result = new WideInteger(resultLow, resultHigh);
        if (negate)
        {
            return Negate(result);
        }
        return result;
    }

    public static WideInteger operator /(WideInteger left, WideInteger right)
    {
        if ((right.low == 0L) && (right.high == 0L))
        {
            throw new WideIntegerDivideException("Int128: divide by zero");
        }
        // The quotient is negative when the operand signs differ; the loop itself works only on
        // magnitudes.
        bool negate = !((right.high < 0L) == (left.high < 0L));
        WideInteger dividend = new WideInteger(left);
        WideInteger divisor = new WideInteger(right);
        if (dividend.high < 0L)
        {
            dividend = Negate(dividend);
        }
        if (divisor.high < 0L)
        {
            divisor = Negate(divisor);
        }
        if (divisor > dividend)
        {
            return new WideInteger(0L);
        }
        // The divisor is negated once so that subtracting becomes adding. Each of the 128 rounds
        // shifts remainder and dividend left by one bit as a joined pair. When remainder.high is
        // non-negative, it adds the negated divisor and sets dividend's vacated low bit, so the
        // quotient builds up in dividend.
        divisor = Negate(divisor);
        WideInteger remainder = new WideInteger(0L);
        for (int i = 0; i < 0x80; i++)
        {
            remainder.high = remainder.high << 1;
            if (remainder.low < 0L)
            {
                remainder.high += 1L;
            }
            remainder.low = remainder.low << 1;
            if (dividend.high < 0L)
            {
                remainder.low += 1L;
            }
            dividend.high = dividend.high << 1;
            if (dividend.low < 0L)
            {
                dividend.high += 1L;
            }
            dividend.low = dividend.low << 1;
            if (remainder.high >= 0L)
            {
                remainder += divisor;
                dividend.low += 1L;
            }
        }
        if (!negate)
        {
            return dividend;
        }
        return Negate(dividend);
    }

    /// <summary>
    /// A low half that reads as negative gets 2^64 added so it counts as unsigned, and high is
    /// weighted by 2^64. A negative value is converted through its magnitude and then negated.
    /// Example: high 0 with low -1 gives about 1.8446744073709552E+19.
    /// </summary>
    public double ToDouble()
    {
        if (this.high < 0L)
        {
            WideInteger value = new WideInteger(this);
            value = Negate(value);
            if (value.low < 0L)
            {
                return (-(((double) value.low) + 1.8446744073709552E+19) - (((double) value.high) * 1.8446744073709552E+19));
            }
            return (-((double) value.low) - (((double) value.high) * 1.8446744073709552E+19));
        }
        if (this.low < 0L)
        {
            return ((((double) this.low) + 1.8446744073709552E+19) + (((double) this.high) * 1.8446744073709552E+19));
        }
        return (((double) this.low) + (((double) this.high) * 1.8446744073709552E+19));
    }
}
