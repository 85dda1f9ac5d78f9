/// <summary>
/// Three browse targets: a folder, a single file, or a file list.
/// </summary>
public enum BrowserType
{
    Folder,
    File,
    FileList,
}
