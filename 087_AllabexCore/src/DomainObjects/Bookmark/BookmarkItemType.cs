namespace Allabex.Core.DomainObjects.Bookmark
{
    /// <summary>
    /// Kind of an item of the user's bookmarks and desktops: what the item opens or shows.
    /// </summary>
    public enum BookmarkItemType
    {
        Bookmark,
        Folder,
        Separator,
        Item,
        Link,
        Node,
        Document,
        NewDocument,
        List,
        SearchForm,
        SearchQueryList,
        DesktopItem,
        WidgetHtml,
        Diagram,
        DATASOURCE,
        SELECTION
    }
}
