/*
 * Colour depths whose values equal their bit counts, for example Depth24Bit is 24. Depth8 is
 * another name for 8.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoColorDepth : int
    {
       Depth16Bit = 16
       ,Depth24Bit  = 24
       ,Depth32Bit  = 32
       ,Depth4Bit   = 4
       ,Depth8Bit   = 8
       ,Depth8      = Depth8Bit

    }
}
