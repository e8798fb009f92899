using System.IO;

/// <summary>
/// Small file helpers for saves and update lists.
/// </summary>
public static class FileUtils
{
    /// <summary>
    /// Creates the folder that will hold filePath.
    /// </summary>
    public static void ensureFolder(string filePath)
    {
        string folder = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static string LoadStringFile(string path)
    {
        return File.ReadAllText(path);
    }

    public static void SaveStringFile(string path, string text)
    {
        ensureFolder(path);
        File.WriteAllText(path, text);
    }
}
