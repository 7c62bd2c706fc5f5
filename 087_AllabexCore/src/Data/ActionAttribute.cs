using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// The action an outcome code is bound to (e.g. "Smeta.Document.CachedEdit"), with its caption.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string caption, string actionId)
        {
            Caption = caption;
            ActionId = actionId;
        }

        public string Caption { get; }

        public string ActionId { get; }
    }
}
