/*
 * Writes text files under Application.dataPath: AppendFile first creates an empty file if none
 * exists, then appends the text plus a line break, while OverwriteFile replaces the file's whole
 * content.
 */
using UnityEngine;
using System.IO;

public class HandleTextFile
{
    public static void AppendFile(string path, string text)
    {
        string fullPath = $"{Application.dataPath}/{path}";

        if(!File.Exists(fullPath))
        {
            Debug.Log($"Creating file at: {fullPath}");
            File.WriteAllText(fullPath, "");
        }

        StreamWriter sw = new StreamWriter(fullPath, true);
        sw.WriteLine(text);

        sw.Close();
    }

    public static void OverwriteFile(string path, string text)
    {
        File.WriteAllText($"{Application.dataPath}/{path}", text);
    }

}
