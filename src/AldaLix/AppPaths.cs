namespace AldaLix
{
    /// <summary>
    /// Indexes Helper.FilesPaths.
    /// </summary>
    public enum AppPaths
    {
        FILES_FOLDER = 0
    }
}
