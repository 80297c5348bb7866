/*
 * Reads and writes UTF-8 text files under Application.streamingAssetsPath, at a relative path
 * stored by SetAcssesPath or SetAcssesFilePath, which both set the same field. Each call builds
 * streamingAssetsPath + stored path + extension with no separator added, so the stored path needs
 * its own leading slash and no extension; for example, "/data/save" with ".csv" gives
 * ".../data/save.csv".
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Utility;

public class FileOperation
{
    private string sampleAcssesPath = string.Empty;

    public FileOperation() { }

    public void SetAcssesPath(string newAcssesPath)
    {
        sampleAcssesPath = newAcssesPath;
    }

    public void SetAcssesFilePath(string newAcssesPath)
    {
        sampleAcssesPath = newAcssesPath;
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public string FileRead(Extension extension = Extension.Text)
    {
        var readText = string.Empty;
        var inputFile = new FileInfo(Application.streamingAssetsPath + sampleAcssesPath + GetExtension(extension));
        // A missing file raises FileNotFoundException, which is an IOException, so the caller gets
        // an empty string and a logged error instead of an exception.
        try
        {
            using (var sr = new StreamReader(inputFile.OpenRead(), Encoding.UTF8))
            {
                readText = sr.ReadToEnd();
            }
            Debug.Log(readText);
        }
        catch (System.NullReferenceException)
        {
            Debug.LogError("ファイルの読み取りエラーが発生しました");
        }
        catch (IOException)
        {
            Debug.LogError("ファイルの読み取りエラーが発生しました");
        }

        return readText;
    }

    /// <summary>
    /// 1行ずつ配列にいれて返す
    /// </summary>
    public string[] FileReadLineArray(Extension extension = Extension.Text)
    {
        var readText = string.Empty;
        var readTextList = new List<string>();

        var inputFile = new FileInfo(Application.streamingAssetsPath + sampleAcssesPath + GetExtension(extension));
        try
        {
            using (var sr = new StreamReader(inputFile.OpenRead(), Encoding.UTF8))
            {
                // Peek returns -1 at end of stream, so the loop stops after the last line, and a
                // trailing newline adds no empty entry.
                while (sr.Peek() >= 0)
                {
                    readText = sr.ReadLine();
                    readTextList.Add(readText);
                }
            }
            // Only the last line read is logged.
            Debug.Log(readText);
        }
        catch (System.NullReferenceException)
        {
            Debug.LogError("ファイルの読み取りエラーが発生しました");
        }
        catch (IOException)
        {
            Debug.LogError("ファイルの読み取りエラーが発生しました");
        }
        // On a read error, the lines gathered before the failure are still returned.
        return readTextList.ToArray();
    }

    /// <summary>
    /// 書き込み
    /// </summary>
    public void FileWriteLine(string writeText, Extension extension = Extension.Text)
    {
        // 書き込み先は第二引数がfalseで上書き、trueで追記
        using (var sr = new StreamWriter(Application.streamingAssetsPath + sampleAcssesPath + GetExtension(extension), false, System.Text.Encoding.UTF8))
        {
            // This overwrites the file; unlike the readers, write errors are not caught and reach
            // the caller.
            sr.WriteLine(writeText);
        }
    }

    /// <summary>
    /// 行配列からファイル書き込み
    /// </summary>
    public void FileWriteLineArray(string[] writeTexts, Extension extension = Extension.Text)
    {
        // 書き込み先は第二引数がfalseで上書き、trueで追記
        using (var sr = new StreamWriter(Application.streamingAssetsPath + sampleAcssesPath + GetExtension(extension), false, System.Text.Encoding.UTF8))
        {
            for (int i = 0; i < writeTexts.Length; i++)
            {
                sr.WriteLine(writeTexts[i]);
            }
        }
    }

    public static string GetExtension(Extension value)
    {
        string[] exArray = new[] { ".txt", ".bin", ".dat", ".json", ".csv" };
        // The enum's integer value indexes this five-entry table; a value outside 0 to 4 throws
        // IndexOutOfRangeException.
        return exArray[(int)value];
    }
}
