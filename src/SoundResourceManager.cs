/*
 * Loads audio clips on demand and keeps them in a name-keyed table for lookup and removal. Clips
 * come from the packed archives sound.bin and voice.bin in streamingAssetsPath, located through
 * entries read from sound.idx and voice.idx; when an archive is absent, they come from loose .ogg
 * files found under a streamingAssetsPath folder. A packed clip is decrypted to a temporary .ogg
 * under temporaryCachePath and loaded from there; BGM temp files are kept and listed in
 * bgmDataInfoList, and others are deleted after loading. Until SetupPackInfoData fills the entry
 * lists, AddAudioClip finds no pack entry and returns false whenever an archive exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using CaltaDex.System;
using CaltaDex.UI;

/// <summary>
/// サウンドリソースマネージャ
/// </summary>
public class SoundResourceManager : MonoBehaviour
{
    /// <summary>
    /// The getter creates the dictionary on first use, so after DestroyAllAudioClip sets it to
    /// null, the next access starts with an empty table.
    /// </summary>
    private Dictionary<string, AudioClip> audioClipTable
    {
        get { return (clipTable == null) ? clipTable = new Dictionary<string, AudioClip>() : clipTable; }
        set { this.clipTable = value; }
    }

    /// <summary>オーディオファイルリスト </summary>
    private Dictionary<string, AudioClip> clipTable;

    /// <summary>サウンドアーカイブ情報リスト</summary>
    public List<PackInfo> soundPackInfoList = new List<PackInfo>();
    /// <summary>ボイスアーカイブ情報リスト</summary>
    public List<PackInfo> voicePackInfoList = new List<PackInfo>();
    /// <summary>BGMデータパス情報リスト</summary>
    public List<string> bgmDataInfoList = new List<string>();

    #region パックデータ情報設定
    /// <summary>
    /// パックデータ情報設定
    /// </summary>
    public void SetupPackInfoData()
    {
        string fileName1 = Application.streamingAssetsPath + "/sound.idx";
        string fileName2 = Application.streamingAssetsPath + "/voice.idx";
        DataEncrypt encrypt = new DataEncrypt();
        if (File.Exists(fileName1))
        {
            // The out parameter replaces the whole list with what DecryptPackInfo returns; a
            // missing index file leaves the list as it was.
            encrypt.DecryptPackInfo(fileName1, out soundPackInfoList);
        }
        if (File.Exists(fileName2))
        {
            encrypt.DecryptPackInfo(fileName2, out voicePackInfoList);
        }
        AllDeleteOggFile();
    }
    #endregion

    #region オーディオ取得・読み込み・削除

    #region オーディオデータ読み込み

    /// <summary>
    /// オーディオファイル読み込み
    /// </summary>
    public void Load(string[] oggFiles)
    {
        foreach (var item in oggFiles)
        {
            var fileName = Path.GetFileNameWithoutExtension(item);
            LoadAudioClip(item);
        }
    }

    public string GetSoundFullPath(string soundName, string[] oggFiles)
    {
        // Returns the first path whose file name without extension equals soundName exactly, using
        // ordinal, case-sensitive comparison. For example, "title" matches ".../bgm/title.ogg" but
        // not ".../Title.ogg" or "title2.ogg". Returns null when nothing matches.
        for (int i = 0; i < oggFiles.Length; i++)
        {
            var fileName = Path.GetFileNameWithoutExtension(oggFiles[i]);
            if (soundName != fileName)
            {
                continue;
            }
            return oggFiles[i];
        }
        return null;
    }

    /// <summary>
    /// オーディオクリップ作成
    /// </summary>
    public void LoadAudioClip(string oggFile)
    {
        var content = string.Empty;
        var inputFile = new FileInfo(oggFile);

        try
        {
            using (var sr = new StreamReader(inputFile.OpenRead(), Encoding.UTF8))
            {
                while (sr.Peek() > -1)
                {
                    // ReadToEnd consumes the whole stream, so this loop body runs at most once.
                    content = sr.ReadToEnd();
                    // 文字を返す(拡張子なし)
                    string s1 = Path.GetFileNameWithoutExtension(oggFile);
                    // 文字を返す(ディレクトリパスなし)
                    string s2 = Path.GetFileName(Path.GetDirectoryName(oggFile));
                    // 登録用パス名
                    string finalPath = s2 + "/" + s1;
                    // The key joins the parent folder name and the bare file name; for example,
                    // ".../sound/bgm/title.ogg" gives "bgm/title".
                    if (!audioClipTable.ContainsKey(finalPath))
                    {
                    }
                }
            }
        }
        catch (Exception)
        {
            content = "Error";
        }
    }
    
    private bool CheckSoundBinFile(string binFileName)
    {
        // binFileName is appended without a separator, so callers pass names such as "/sound.bin".
        var path = Application.streamingAssetsPath + binFileName;
        return File.Exists(path);
    }

    #endregion オーディオデータ読み込み

    #region データ削除

    /// <summary>
    /// ogg全削除
    /// </summary>
    public void AllDeleteOggFile()
    {
        // When BGM files have been recorded, only those listed paths are deleted; with an empty
        // list, every .ogg under temporaryCachePath, subfolders included, is deleted instead.
        if (bgmDataInfoList.Count != 0)
        {
            foreach (var item in bgmDataInfoList)
            {
                if (File.Exists(item))
                {
                    File.Delete(item);
                }         
            }
        }
        else
        {
            // 登録済みフォルダパスからファイルパスを取得
            string[] paths = Directory.GetFiles(Application.temporaryCachePath, "*.ogg", System.IO.SearchOption.AllDirectories);
            // ファイルを取得
            foreach (var item in paths)
            {
                if (File.Exists(item))
                {
                    File.Delete(item);
                }
            }
        }
    }

    #endregion データ削除

    #endregion オーディオ取得・読み込み・削除

    #region コルーチン

    #region オーディオデータ読み込み

    /// <summary>
    /// オーディオクリップを読み込む
    /// </summary>
    public void LoadAudioClipCorutine(string fileName, string rootPath, string filePath, string keyName = "")
    {
        // Falls through to the loose-file path when the archive is missing; with the archive
        // present, packInfo must be non-null, and AddAudioClip ensures this by returning false
        // first.
        PackInfo packInfo = null;
        string filePackPath = "/sound.bin";
        string fileTextFileName = Application.streamingAssetsPath + "/sound.bin";

        // Any rootPath containing "voice" selects voice.bin and the voice entry list. The first
        // entry whose fileName contains fileName is used, so "se1" can match "se10" if that entry
        // comes first.
        if (rootPath.Contains("voice"))
        {
            filePackPath = "/voice.bin";
            fileTextFileName = Application.streamingAssetsPath + "/voice.bin";
            packInfo = voicePackInfoList.Find(delegate (PackInfo x) 
            { 
                return x.fileName.Contains(fileName); 
            });
        } 
        else
        {
            packInfo = soundPackInfoList.Find(delegate (PackInfo x)
            {
                return x.fileName.Contains(fileName);
            });
        }

        string writeFileName = string.Empty;
        bool flag = true;
        if (CheckSoundBinFile (filePackPath))
        {
            var searchTarget = "/";
            var data = packInfo.fileName.Split(searchTarget[0]);

            // The temp file takes the last segment of the pack entry's name; for example,
            // "bgm/title.ogg" is written to temporaryCachePath + "/title.ogg".
            writeFileName = data[data.Length - 1];
            writeFileName = Application.temporaryCachePath + "/" + writeFileName;

            var checkBGMFile = bgmDataInfoList.Find(delegate (string x)
             {
                 return x == writeFileName;
             });
            // A path already in bgmDataInfoList was extracted earlier, so decryption is skipped;
            // for a BGM rootPath, flag is cleared so the file is not deleted at the end.
            if (checkBGMFile != null)
            {
                if (rootPath.Contains("bgm"))
                {
                    flag = false;
                }
            }
            else
            {
                // The first load of a BGM clip records the temp path and clears flag, which keeps
                // the file on disk for later reuse and for AllDeleteOggFile.
                if (rootPath.Contains("bgm"))
                {
                    bgmDataInfoList.Add(writeFileName);
                    flag = false;
                }

                byte[] oggdata = null;
                var oggFileName = fileName + ".ogg";
                // 暗号解析処理
                DataEncrypt encrypt = new DataEncrypt();
                // DecryptBinFile is given the archive path together with the entry's index and
                // size, and it returns the clip bytes in oggdata.
                encrypt.DecryptBinFile(fileTextFileName, packInfo.index, packInfo.size, out oggdata);
                // ファイルを生成する
                var fs = new FileStream(writeFileName, FileMode.Create, FileAccess.Write);
                // The stream above is opened with FileMode.Create, so an older temp file with the
                // same name is overwritten.
                var bw = new BinaryWriter(fs);
                bw.Write(oggdata);
                bw.Close();
                fs.Close();
                fs.Dispose();

                oggdata = null;
                data = null;
                fs = null;
                bw = null;
            }
        }

        WWW audioLoader = null;
        if (CheckSoundBinFile(filePackPath))
        {
            audioLoader = new WWW("file://" + writeFileName);
        }
        else
        {
            audioLoader = new WWW("file://" + filePath);
        }
        
        // Polls isDone until the read completes, so the method returns only after loading and runs
        // synchronously rather than as a coroutine.
        while (!audioLoader.isDone)
        {
        }

        // With threeD false and stream true, the clip is requested as a 2D clip in streaming mode.
        var audioClip = audioLoader.GetAudioClip(false, true);
        audioClip.name = writeFileName;
        while (audioClip.loadState == AudioDataLoadState.Loading)
        {
            // ロード中は何もしない
        }

        if (audioClip.loadState != AudioDataLoadState.Loaded)
        {
        }

        // A non-empty keyName becomes the table key, and otherwise fileName is used; an existing
        // key is never overwritten, so a second clip loaded under that key is not stored.
        if (keyName != string.Empty)
        {
            if (!audioClipTable.ContainsKey(keyName))
            {
                audioClipTable.Add(keyName, audioClip);
            }
        }
        else if (!audioClipTable.ContainsKey(fileName))
        {
            audioClipTable.Add(fileName, audioClip);
        }

        audioLoader.Dispose();
        audioLoader = null;
        audioClip = null;

        // Non-BGM temp files are deleted once the clip is registered; BGM files stay because flag
        // was cleared.
        if (CheckSoundBinFile(filePackPath) && flag)
        {
            File.Delete(writeFileName);
        }
    }

    #endregion オーディオデータ読み込み
    #endregion コルーチン

    #region サウンドデータ取得
    /// <summary>
    /// サウンドデータを返す
    /// </summary>
    /// <param name="soundName">オーディオクリップの名前</param>
    /// <returns>指定されたオーディオクリップ</returns>
    public AudioClip GetAudioClip(string soundName)
    {
        // Returns null for an unknown name rather than throwing.
        if (!audioClipTable.ContainsKey(soundName))
        {
            return null;
        }
        return audioClipTable[soundName];
    }

    #endregion サウンドデータ取得

    #region 削除
    /// <summary>
    /// オーディオクリップを削除する
    /// </summary>
    /// <param name="soundName">オーディオクリップの名前</param>
    public void DestroyAudioClip(string soundName)
    {
        // Null or empty names do nothing; otherwise the clip object is destroyed through Unity's
        // Destroy and its key removed, so a later AddAudioClip with that name loads it again.
        if (soundName == null || soundName == string.Empty)
        {
            return;
        }
        if (audioClipTable.ContainsKey(soundName))
        {
            Destroy(audioClipTable[soundName]);
            audioClipTable.Remove(soundName);
        }
    }

    /// <summary>
    /// 全オーディオクリップを削除する
    /// </summary>
    public void DestroyAllAudioClip()
    {
        // AudioManager's RefleshSE and RefleshSysSe run before the table is emptied. Entries are
        // removed without a Destroy call for each clip, and the lazy getter undoes the null
        // assignment on the next access.
        AudioManager.Instance.RefleshSE();
        AudioManager.Instance.RefleshSysSe();
        audioClipTable.Clear();
        audioClipTable = null;
    }

    #endregion 削除

    #region AudioClip追加

    /// <summary>
    /// 新たにオーディオクリップを追加しAudioClipTableに登録する
    /// </summary>
    /// <param name="soundName">オーディオクリップのファイル名</param>
    /// <param name="keyName">オーディオクリップの登録名</param>
    public bool AddAudioClip(string soudFilePath, string soundName, string keyName = "")
    {
        string filePackPath = "/sound.bin";

        // Any path containing "voice" picks voice.bin; all others use sound.bin.
        if (soudFilePath.Contains("voice"))
        {
            filePackPath = "/voice.bin";
        }

        // With the archive present, the clip needs a pack entry whose fileName contains soundName;
        // without one, the method returns false before loading anything.
        if (CheckSoundBinFile(filePackPath))
        {
            PackInfo packInfo = null;
            string fileTextPackPath = "/sound.bin";
            string fileTextFileName = Application.streamingAssetsPath + fileTextPackPath;
            if (soudFilePath.Contains("voice"))
            {
                fileTextPackPath = "/voice.bin";
                fileTextFileName = Application.streamingAssetsPath + fileTextPackPath;
                packInfo = voicePackInfoList.Find(delegate (PackInfo x)
                {
                    return x.fileName.Contains(soundName);
                });
            }
            else
            {
                packInfo = soundPackInfoList.Find(delegate (PackInfo x)
                {
                    return x.fileName.Contains(soundName);
                });
            }

            if (packInfo == null)
            {
                return false;
            }

            // Key precedence matches LoadAudioClipCorutine: keyName when given, and soundName
            // otherwise; an already-registered key skips loading and still returns true.
            if (keyName != string.Empty)
            {
                if (!audioClipTable.ContainsKey(keyName))
                {
                    // The loader reads this streamingAssets path only when the archive is missing,
                    // so in this branch the extracted temp file is what actually loads.
                    string filePath = Application.streamingAssetsPath + soudFilePath + soundName + ".ogg";
                    LoadAudioClipCorutine(soundName, soudFilePath, filePath, keyName);
                }
            }
            else if (!audioClipTable.ContainsKey(soundName))
            {
                string filePath = Application.streamingAssetsPath + soudFilePath + soundName + ".ogg";
                LoadAudioClipCorutine(soundName, soudFilePath, filePath, string.Empty);
            }
        }
        else
        {
            if (keyName != string.Empty)
            {
                if (!audioClipTable.ContainsKey(keyName))
                {
                    // Searches the folder and its subfolders; Directory.GetFiles throws
                    // DirectoryNotFoundException if the folder does not exist.
                    string[] oggFiles = Directory.GetFiles(Application.streamingAssetsPath + soudFilePath, "*.ogg", System.IO.SearchOption.AllDirectories);
                    string fullPath = GetSoundFullPath(soundName, oggFiles);
                    // If no .ogg has that exact name, the method returns false and nothing is
                    // loaded.
                    if (fullPath == null)
                    {
                        return false;
                    }

                    LoadAudioClipCorutine(soundName, soudFilePath, fullPath, keyName);
                }
            }
            else if (!audioClipTable.ContainsKey(soundName))
            {
                string[] oggFiles = Directory.GetFiles(Application.streamingAssetsPath + soudFilePath, "*.ogg", System.IO.SearchOption.AllDirectories);
                string fullPath = GetSoundFullPath(soundName, oggFiles);
                if (fullPath == null)
                {
                    return false;
                }
                LoadAudioClipCorutine(soundName, soudFilePath, fullPath, string.Empty);
            }
        }
        // True also covers the case where the key was already registered and nothing was loaded.
        return true;
    }

    #endregion AudioClip追加
}
