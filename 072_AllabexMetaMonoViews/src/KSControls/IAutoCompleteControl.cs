/*
 * Declares what an auto-complete control provides: filtered data as a DataView, adding and
 * deleting records, and enablement.
 */
using Allabex.Meta.Views.Objects;
using System.Data;

namespace Allabex.Meta.MonoViews.KSControls
{
    public interface IAutoCompleteControl
    {
        DataView GetFilterData();

        void AddRecord();

        void DeleteRecord(string record);

        string GetCloseCode();

        bool IsAutoCompleteEnabled();
    }
}
