/*
 * Serializable container holding an array of doc entries and two flags; the array stays null until
 * assigned.
 */
using System;
using Aspose.Words;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext;
using System.Xml.Serialization;

namespace GalmeLin
{
    [Serializable()]
    public class sys_struct
    {
        public doc[] docs;

        public bool multiDocInOne;

        public bool stopWork;

    }
}
