/*
 * Flags marking the points in an element's painting where custom drawing can step in. Each member
 * is a single bit, doubling from 1 to 65536 in declaration order, so several phases combine with |
 * into one mask.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoDrawPhase : int
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for any value; test for no phases with == None
        /// instead.
        /// </summary>
        None      = 0
       ,BeforeDrawElement              = 1
       ,BeforeDrawTheme                = 2
       ,AfterDrawTheme                 = 4
       ,BeforeDrawBackColor            = 8
       ,AfterDrawBackColor             = 16
       ,BeforeDrawImageBackground      = 32
       ,AfterDrawImageBackground       = 64
       ,BeforeDrawBorders              = 128
       ,AfterDrawBorders               = 256
       ,BeforeDrawImage                = 512
       ,AfterDrawImage                 = 1024
       ,BeforeDrawForeground           = 2048
       ,AfterDrawForeground            = 4096
       ,BeforeDrawChildElements        = 8192
       ,AfterDrawChildElements         = 16384
       ,BeforeDrawFocus                = 32768
       ,AfterDrawElement               = 65536
    }
}
