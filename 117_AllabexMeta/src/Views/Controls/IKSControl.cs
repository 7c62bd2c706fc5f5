using System;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A control of a document form built from its schema: bound to the document's data, with a label,
    /// child controls (containers) and a profile.
    /// </summary>
    public interface IKSControl : IProfileControl, IDisposable
    {
        string Name { get; set; }

        ControlSchema2 Schema { get; set; }

        DocumentEditOutcomeInfo OutcomeInfo { get; set; }

        KSControlsCollection KSControls { get; set; }

        IKSControl LabelControl { get; set; }

        bool ProfileEnabled { get; set; }

        string ProfileKey { get; set; }

        bool IsBindable { get; set; }

        string BindingPropertyName { get; set; }

        bool AllowEmpty { get; set; }

        bool IsEmpty { get; }

        bool ReadOnly { get; set; }

        string ObjectCode { get; }

        bool IsClassicStyle { get; set; }

        bool AltVisible { get; set; }

        bool DictionaryEnabled { get; set; }

        void Initialize();

        void AdditionalTune();

        void BindData();
    }
}
