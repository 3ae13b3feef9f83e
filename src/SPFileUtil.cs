/*
 * Wraps System.IO for saving, reading, copying and moving files and folders, creating missing
 * parent folders first.
 */
using System.IO;
using UnityEngine;

public static class SPFileUtil
{
    /// <summary>
    /// Creates the parent folder of path: for "a/b/c.txt" that is "a/b". A folder path must end in
    /// a separator, because "a/b/" gives "a/b" but "a/b" gives "a".
    /// </summary>
    public static void createDirectoryByPath(string path)
    {
        string strPath = System.IO.Path.GetDirectoryName(path);
        if (!System.IO.Directory.Exists(strPath))
        {
            System.IO.Directory.CreateDirectory(strPath);
        }
    }

    public static void saveFile(byte[] byteData, string savePath)
    {
        createDirectoryByPath(savePath);

        // FileMode.Create replaces any existing file, so old content is not left behind.
        using (System.IO.FileStream stream = new System.IO.FileStream(savePath, System.IO.FileMode.Create))
        {
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.Write(byteData, 0, byteData.Length);
        }
    }

    public static byte[] readFile(string path)
    {
        byte[] byteData = null;
        // OpenOrCreate makes an empty file when none exists, so a missing path returns an empty
        // array.
        using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate))
        {
            byteData = new byte[stream.Length];
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.Read(byteData, 0, (int)stream.Length);
            stream.Close();
        }
        return byteData;
    }

    public static void copyFile(string srcPath, string savePath)
    {
        createDirectoryByPath(savePath);
        System.IO.File.Copy(srcPath, savePath, true);
    }

    public static void moveFile(string srcPath, string savePath)
    {
        createDirectoryByPath(savePath);
        // File.Move does not overwrite, so an existing target is deleted first.
        if (System.IO.File.Exists(savePath)) System.IO.File.Delete(savePath);
        System.IO.File.Move(srcPath, savePath);
    }

    public static void copyFolder(string srcPath, string savePath)
    {
        createDirectoryByPath(savePath);
        string[] files = System.IO.Directory.GetFiles(srcPath);
        string[] directories = System.IO.Directory.GetDirectories(srcPath);
        foreach (string file in files)
        {
            string name = Path.GetFileName(file);
            string dest = Path.Combine(savePath, name);
            System.IO.File.Copy(file, dest, true);
        }
        foreach (string directory in directories)
        {
            string name = Path.GetFileName(directory);
            string dest = Path.Combine(savePath, name);
            // The trailing slash makes createDirectoryByPath create the subfolder itself.
            copyFolder(directory, dest + "/");
        }
    }

    public static void moveFolder(string srcPath, string savePath)
    {
        copyFolder(srcPath, savePath);
        // The source is removed only after the whole copy has finished.
        System.IO.Directory.Delete(srcPath, true);
    }
}
