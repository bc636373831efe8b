namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// What the main window is doing, for MainUI.SetMenuState.
    /// </summary>
    public enum ApplicationState
    {
        NormalState,
        SearchState,
        ProcessingState
    }
}
