namespace BRIVIRIO.IO;

public static class FileHelper
{
    /// <summary>
    /// True when the file name part of the path is not empty and holds no character a file name
    /// cannot have.
    /// </summary>
    public static bool IsValidFileName(string path)
    {
        var name = Path.GetFileName(path);
        return !string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(name)) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }
}
