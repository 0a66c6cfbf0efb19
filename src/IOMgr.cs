using System;
using System.IO;

/// <summary>
/// File helpers for the unpacked data folder.
/// </summary>
public class IOMgr
{
    /// <summary>
    /// Deletes every file and folder inside path; the folder itself stays.
    /// </summary>
    public static void ClearDirectory(string path)
    {
        DirectoryInfo dir = new DirectoryInfo(path);
        if (!dir.Exists)
            return;
        foreach (FileInfo file in dir.GetFiles())
            file.Delete();
        foreach (DirectoryInfo sub in dir.GetDirectories())
            sub.Delete(true);
    }

    public static void CreateFile(string path, byte[] data, FileMode mode)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        using (FileStream fs = new FileStream(path, mode, FileAccess.Write))
        {
            fs.Write(data, 0, data.Length);
        }
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
            File.Delete(path);
    }

    /// <summary>
    /// The XOR for encrypted bundles (used only when Cons.isENC) hides the game's own resources,
    /// so it is not part of this build; the package ships plain bundles.
    /// </summary>
    public static byte[] EncDec_XOR(byte[] data)
    {
        throw new NotSupportedException("IOMgr.EncDec_XOR: encrypted bundles are not part of this build");
    }
}
