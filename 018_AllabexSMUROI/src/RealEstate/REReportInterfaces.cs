
/*
 * Names the stages of a real-estate data load and the kinds of criteria a search can use.
 */
namespace Allabex.SMU.ROI.RealEstate {
    public enum RELoadState {
        Start,
        Search,
        SearchResultLoading,
        DataLoading,
        DataProcessing,
        Completed
    }

    public enum RESearchType {
        CadastrNum,
        ObjNum,
        OldNum,
        Address,
        Rights
    }
}
