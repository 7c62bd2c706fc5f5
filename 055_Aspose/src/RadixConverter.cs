/// <summary>
/// Splits an int into base-10^groupSize chunks via method_0, least significant first. For example,
/// 123456 with groupSize 3 gives 456 then 123.
/// </summary>
internal static class RadixConverter
{
    public static DigitList ToDigits(int value, int groupSize)
    {
        DigitList digits = new DigitList(10);
        // A groupSize outside 1–4 gives divisor 0, and the first modulo throws
        // DivideByZeroException.
        int divisor = GetBase(groupSize);
        // The do-while emits one chunk even for 0.
        do
        {
            digits.method_0(value % divisor);
            value /= divisor;
        }
        while (value > 0);
        return digits;
    }

    private static int GetBase(int groupSize)
    {
        switch (groupSize)
        {
            case 1:
                return 10;

            case 2:
                return 100;

            case 3:
                return 1000;

            case 4:
                return 10000;

            default:
                return 0;
        }
    }
}
