using UnityEngine;


/// <summary>
/// batch化したやつをファイルごとに切る処理。
/// </summary>
public class SpriteData
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_fileName"></param>
    /// <param name="_fileData"></param>
    public SpriteData(string _fileName, byte[] _fileData)
    {
        // Holds one file cut out of a packed archive. The name is the lookup key and the bytes are
        // the image or XML data; the setters are private.
        this.fileName = _fileName;
        this.fileData = _fileData;
    }

    /// <summary>
    /// ファイル名
    /// </summary>
    public string fileName { get; private set; }

    /// <summary>
    /// イメージデータ
    /// </summary>
    public byte[] fileData { get; private set; }
}
