using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using System;
using Allabex.Core.Views.Controls;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Lookup field that raises DictionaryCallEvent to open a dictionary and reports its parameters
    /// through GetControlInfo.
    /// </summary>
    public interface IDictionaryControl : IKSControl, IProfileControl, IDisposable
    {

        event EventHandler<DictionaryArguments> DictionaryCallEvent;

        /// <summary>
        /// Информация о контроле формы. Используестя в процессе делегировании методов
        /// контроля ресурсам и контроля.
        /// </summary>
        /// <returns>Параметры контрола.</returns>
        DictionaryArguments GetControlInfo();

    }
}
