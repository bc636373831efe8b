namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// The values index the type names of the search index, so their order must stay.
    /// </summary>
    public enum BookmarkType
    {
        Unspecified = 0,
        Website = 1,
        Folder = 2,
        File = 3
    }
}
