/// <summary>
/// パックファイルの情報: one entry of a packed archive's index, the packed file's name and where
/// its bytes lie in the .bin.
/// </summary>
public class PackInfo
{
    /// <summary>パックされたファイル名 (フォルダ付き, e.g. "system/system.ini")</summary>
    public string fileName;

    /// <summary>.bin 内の開始位置</summary>
    public int index;

    /// <summary>サイズ</summary>
    public int size;

    public PackInfo(string fileName, int index, int size)
    {
        this.fileName = fileName;
        this.index = index;
        this.size = size;
    }
}
