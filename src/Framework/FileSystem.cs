namespace Framework.FileSystem
{
    /// <summary>
    /// The framework's file system helpers; nothing in the project calls any yet.
    /// </summary>
    public static class Files
    {
    }
}
