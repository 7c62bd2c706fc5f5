/*
 * Plain data record holding a field's type name, definition dictionary and value.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.Utils.Utils
{
    public class FieldValue
    {
        public string Type;
        public Dictionary<string, object> Definition;
        public object Value;
    }
}
