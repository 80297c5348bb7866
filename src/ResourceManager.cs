/*
 * Loads PNG images into Unity sprites and keeps them in a keyed dictionary. The images come either
 * from loose files on disk or from byte arrays cut out of packed .bin files in StreamingAssets.
 * For the pack route, SetupPackInfoData runs first and fills the three index lists.
 * SetupSpriteData then filters those lists by path and reads the matching byte ranges into
 * spriteDataDic. Load, LoadAsync and BinLoad pair each PNG with an XML of the same base name: a
 * match is cut into atlas frames, and anything else becomes one whole-image sprite. Each sprite is
 * stored under a key built from its directory and name, with a priority that the removal methods
 * use to choose what to destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{

    /// <summary>
    /// Set to true only by AllSpriteRemove; nothing in this class sets it back to false.
    /// </summary>
    public bool isAllRemove
    {
        get;
        private set;
    }
    /// <summary>
    /// Set to true by LoadBinSprite after it registers a sprite; no other method here sets or
    /// clears it.
    /// </summary>
    public bool isDone
    {
        get;
        private set;
    }

    /// <summary>
    /// One atlas frame as read from a SubTexture element of the XML, in pixels, with y counted from
    /// the top of the image as the flip in the atlas loaders shows.
    /// </summary>
    public struct SpriteAtlas
    {
        public string name;
        public float x;
        public float y;
        public float width;
        public float height;
    }

    /// <summary>
    /// Value stored in spriteDic. Because it is a struct, the dictionary holds a copy, so clearing
    /// the local copy's sprite after Add leaves the stored entry intact.
    /// </summary>
    public struct SpriteParam
    {
        // 最終ディレクトリ
        public string lastDirectory;
        // 辞書のキー
        public string addKey;
        // 優先度
        public int priority;
        // スプライト
        public Sprite sprite;
    }

    /// <summary>
    /// Priority value that switches key building: a sprite loaded with priority 100 is keyed from
    /// its path instead of the lastDirectory/name form used for every other priority.
    /// </summary>
    private int AddkeyNoLastDirectoryIndex = 100;

    // どのディレクトリからでもキーで呼び出しが可能
    private Dictionary<string, SpriteParam> spriteDic = new Dictionary<string, SpriteParam>();
    /// <summary>
    /// Raw file bytes read from the pack files, grouped under the rootPath given to
    /// SetupSpriteData; this class fills and clears it but builds no sprites from it.
    /// </summary>
    public Dictionary<string, SpriteData[]> spriteDataDic = new Dictionary<string, SpriteData[]>();

    /// <summary>
    /// Index entries decrypted from uigis.idx, gis.idx and gameui.idx, matched by fileName
    /// substring. Each list stays empty until SetupPackInfoData runs.
    /// </summary>
    public List<PackInfo> uigisPackInfoList = new List<PackInfo>();
    public List<PackInfo> gisPackInfoList = new List<PackInfo>();
    public List<PackInfo> gameUiPackInfoList = new List<PackInfo>();

    public void Init()
    {
        // Keeps this object alive across scene loads, so loaded sprites persist until they are
        // removed explicitly.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Must run before SetupSpriteData, whose lookups search these lists. A missing .idx file
    /// leaves its list as it was.
    /// </summary>
    public void SetupPackInfoData()
    {
        //uigis.idxファイルが存在する場合、パックファイル情報のデータをセットする。
        string gisPackPath = Application.streamingAssetsPath + "/gis.idx";
        string uigisPackPath = Application.streamingAssetsPath + "/uigis.idx";
        string gameUiPackPath = Application.streamingAssetsPath + "/gameui.idx";

        DataEncrypt dataEncrypt = new DataEncrypt();

        if (File.Exists(gisPackPath))
        {
            dataEncrypt.DecryptPackInfo(gisPackPath, out gisPackInfoList);
        }

        if (File.Exists(uigisPackPath))
        {
            dataEncrypt.DecryptPackInfo(uigisPackPath, out uigisPackInfoList);
        }

        if (File.Exists(gameUiPackPath))
        {
            dataEncrypt.DecryptPackInfo(gameUiPackPath, out gameUiPackInfoList);
        }
    }

    /// <summary>
    /// These checks only report whether the pack data file exists; the matching .idx files are
    /// checked separately in SetupPackInfoData.
    /// </summary>
    public bool CheckUigisSpriteBinFile()
    {
        string path = Application.streamingAssetsPath + "/uigis.bin";
        return File.Exists(path);
    }

    public bool CheckGisSpriteBinFile()
    {
        string path = Application.streamingAssetsPath + "/gis.bin";
        return File.Exists(path);
    }

    public bool CheckGameUigisSpriteBinFile()
    {
        string path = Application.streamingAssetsPath + "/gameui.bin";
        return File.Exists(path);
    }

    /// <summary>
    /// Reads every pack entry whose fileName contains rootPath from the .bin named by binName and
    /// stores the results under rootPath in spriteDataDic. The list searched is chosen by a
    /// substring of binName: 'uigis', then 'gameui', otherwise the gis list. Nothing happens if the
    /// .bin file is missing.
    /// </summary>
    public void SetupSpriteData(string binName, string rootPath, string removeFileName = "", List<string> removeFileNameList = null)
    {
        string path = Application.streamingAssetsPath + "/" + binName;
        if (File.Exists(path))
        {
            List<PackInfo> packInfo = new List<PackInfo>();
            List<byte[]> fileDataList = new List<byte[]>();

            if (binName.Contains("uigis"))
            {
                packInfo = uigisPackInfoList.FindAll(x => x.fileName.Contains(rootPath));
            }
            else if (binName.Contains("gameui"))
            {
                packInfo = gameUiPackInfoList.FindAll(x => x.fileName.Contains(rootPath));
            }
            else
            {
                packInfo = gisPackInfoList.FindAll(x => x.fileName.Contains(rootPath));
            }

            // Drops entries whose fileName contains removeFileName.
            if (removeFileName != string.Empty)
            {
                packInfo = packInfo.FindAll(x => !x.fileName.Contains(removeFileName));
            }

            // Each listed name narrows the list in turn, so an entry is dropped if its fileName
            // contains any of the names.
            if (removeFileNameList != null)
            {
                foreach (string file in removeFileNameList)
                {
                    packInfo = packInfo.FindAll(x => !x.fileName.Contains(file));
                }
            }

            DataEncrypt dataEncrypt = new DataEncrypt();
            // The loop below pairs each pack entry with the byte array at the same index, so
            // packInfo must not change between this read and that loop.
            dataEncrypt.ReadBinByteDesignation(path, packInfo, out fileDataList);

            List<SpriteData> spriteData = new List<SpriteData>();
            for (int i = 0; i < packInfo.Count; i++)
            {
                SpriteData data = new SpriteData(packInfo[i].fileName, fileDataList[i]);
                spriteData.Add(data);
            }

            // A new rootPath takes the array as it is, without the duplicate check used when
            // merging into an existing rootPath.
            if (!spriteDataDic.ContainsKey(rootPath))
            {
                spriteDataDic.Add(rootPath, spriteData.ToArray());
            }
            else
            {
                SpriteData[] oldSpriteData = spriteDataDic[rootPath];

                // When merging, the array grows by the number of new items. Each new item fills
                // its slot only if no array under any key already holds a SpriteData with the same
                // fileName. Skipped slots stay null and are stripped below. Example: 3 stored and
                // 2 added, one of which already exists elsewhere; the array is resized to 5, slot
                // 3 is filled, slot 4 stays null, and the final length is 4.
                System.Array.Resize(ref oldSpriteData, oldSpriteData.Length + spriteData.Count);
                // Array.Resize creates a new array, so the dictionary still holds the original,
                // and its length is the first free slot.
                int index = spriteDataDic[rootPath].Length;
                foreach (SpriteData addList in spriteData)
                {
                    // This scans every array in spriteDataDic for each new item, so the cost grows
                    // with the total number of stored entries.
                    List<KeyValuePair<string, SpriteData[]>> overlap = spriteDataDic.ToList().FindAll(x => x.Value.ToList().Find(y => y.fileName == addList.fileName) != null);
                    if (overlap.Count == 0)
                    {
                        oldSpriteData[index] = addList;
                    }
                    index++;
                }

                List<SpriteData> spriteDataList = oldSpriteData.ToList();
                spriteDataList.RemoveAll(x => x == null);
                oldSpriteData = spriteDataList.ToArray();

                spriteDataDic[rootPath] = oldSpriteData;
            }

            fileDataList.Clear();
            fileDataList = null;
            packInfo.Clear();
            packInfo = null;
        }
    }

    /// <summary>
    /// Single-file variant: takes the first pack entry whose fileName contains fileName and returns
    /// with no change if none matches. The merge into spriteDataDic follows the same duplicate
    /// rules as the list variant.
    /// </summary>
    public void SetupSpriteData(string binName, string rootPath, string fileName)
    {
        string path = Application.streamingAssetsPath + "/" + binName;
        if (File.Exists(path))
        {
            PackInfo packInfo = null;
            byte[] fileData = null;

            if (binName.Contains("uigis"))
            {
                packInfo = uigisPackInfoList.Find(x => x.fileName.Contains(fileName));
            }
            else if(binName.Contains("gameui"))
            {
                packInfo = gameUiPackInfoList.Find(x => x.fileName.Contains(fileName));
            }
            else
            {
                packInfo = gisPackInfoList.Find(x => x.fileName.Contains(fileName));
            }

            if (packInfo == null)
            {
                return;
            }

            DataEncrypt dataEncrypt = new DataEncrypt();
            dataEncrypt.ReadBinByteDesignation(path, packInfo, out fileData);

            List<SpriteData> spriteData = new List<SpriteData>();
            SpriteData data = new SpriteData(packInfo.fileName, fileData);
            spriteData.Add(data);

            if (!spriteDataDic.ContainsKey(rootPath))
            {
                spriteDataDic.Add(rootPath, spriteData.ToArray());
            }
            else
            {
                SpriteData[] oldSpriteData = spriteDataDic[rootPath];

                System.Array.Resize(ref oldSpriteData, oldSpriteData.Length + spriteData.Count);
                int index = spriteDataDic[rootPath].Length;
                foreach (SpriteData addList in spriteData)
                {
                    List<KeyValuePair<string, SpriteData[]>> overlap = spriteDataDic.ToList().FindAll(x => x.Value.ToList().Find(y => y.fileName == addList.fileName) != null);
                    if (overlap.Count == 0)
                    {
                        oldSpriteData[index] = addList;
                    }
                    index++;
                }

                List<SpriteData> spriteDataList = oldSpriteData.ToList();
                spriteDataList.RemoveAll(x => x == null);
                oldSpriteData = spriteDataList.ToArray();

                spriteDataDic[rootPath] = oldSpriteData;
            }

            fileData = null;
        }
    }

    /// <summary>
    /// リソースの読み込み
    /// </summary>
    public T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        // Resources.Load returns null when nothing exists at path, and the as cast also yields
        // null when the asset is not a T.
        T resource = Resources.Load(path) as T;

        return resource;
    }

    /// <summary>
    /// ファイルパス指定でPNGを読み込む
    /// スプライトアトラス使用時はスプライト切り替えのみのため、１回のみファイルから読み込む
    /// スプライトはキャラの分割されたスプライトの数の分だけ読み込む
    /// </summary>
    private Texture2D PngToTex2D(string path)
    {
        // Reads the whole file into memory and closes the stream before decoding.
        BinaryReader barr = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] data = barr.ReadBytes((int)barr.BaseStream.Length);
        barr.Close();
        barr = null;
        // Offset 16 skips the 8-byte PNG signature plus the IHDR chunk's length and type, landing
        // on the big-endian width and then the height. Example: width bytes 00 00 02 00 step
        // through 0, 0, 2 and end at 2*256+0 = 512.
        int pos = 16;
        int width = 0;
        int height = 0;
        for (int i = 0; i < 4; i++)
        {
            width = width * 256 + data[pos++];
        }

        for (int i = 0; i < 4; i++)
        {
            height = height * 256 + data[pos++];
        }

        // LoadImage replaces the size and format with those of the decoded data. Apply with
        // makeNoLongerReadable true uploads the texture to the GPU and frees the CPU copy, so its
        // pixels cannot be read back afterwards.
        Texture2D tex2d = new Texture2D(width, height, TextureFormat.RGBA32, false);
        tex2d.LoadImage(data);
        tex2d.Apply(false, true);


        return tex2d;
    }

    /// <summary>
    /// 指定バイナリからPNGを読み込む
    /// スプライトアトラス使用時はスプライト切り替えのみのため、１回のみファイルから読み込む
    /// スプライトはキャラの分割されたスプライトの数の分だけ読み込む
    /// </summary>
    private Texture2D BinPngToTex2D(byte[] data)
    {
        // LoadImage resizes the texture to the decoded image, so the initial 1x1 size is not kept.
        Texture2D tex2d = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        tex2d.LoadImage(data);
        tex2d.Apply(false, true);

        return tex2d;
    }

    /// <summary>
    /// Loads one PNG as a single whole-image sprite.
    /// </summary>
    public void Load(string pngFile, int priority = 0)
    {
        LoadSprite(pngFile, priority);
    }

    /// <summary>
    /// Each PNG is compared with every XML by base name without extension; a match loads it as an
    /// atlas with that XML, otherwise it becomes one sprite. Example: 'chara/a.png' matches
    /// 'data/a.xml' because directories are ignored.
    /// </summary>
    public void Load(string[] pngFiles, string[] xmlFiles, int priority = 0)
    {
        bool isSpliteAtlas = false;
        string xmlFile = string.Empty;

        foreach (string png in pngFiles)
        {
            foreach (string xml in xmlFiles)
            {
                // xmlFile is set before the comparison, so after a break it holds the path of the
                // matching XML.
                xmlFile = xml;
                string pngfile = Path.GetFileNameWithoutExtension(png);
                string xmlfile = Path.GetFileNameWithoutExtension(xml);
                if (pngfile == xmlfile)
                {
                    isSpliteAtlas = true;
                    break;
                }
                else
                {
                    isSpliteAtlas = false;
                }
            }

            if (isSpliteAtlas)
            {
                LoadSpriteAtlas(png, xmlFile, priority);
            }
            else
            {
                LoadSprite(png, priority);
            }
        }
    }

    /// <summary>
    /// Uses the same pairing as Load but runs as a coroutine, handing control back to Unity once
    /// about 10 ms of real time has passed. The time check sits only in the inner XML loop, so each
    /// sprite load runs whole within one frame, and an empty xmlFiles array never yields.
    /// </summary>
    public IEnumerator LoadAsync(string[] pngFiles, string[] xmlFiles, int priority = 0)
    {
        bool isSpliteAtlas = false;
        string xmlFile = string.Empty;

        // realtimeSinceStartup keeps advancing within a single frame, unlike frame time, so the 10
        // ms budget measures real elapsed work.
        var goNextFrameTime = Time.realtimeSinceStartup + 0.01f;

        foreach (string png in pngFiles)
        {
            foreach (string xml in xmlFiles)
            {
                // 一定時間を超えたときに次フレームへ
                // ※この間隔であればユーザーには処理しているようには見えない
                if (Time.realtimeSinceStartup >= goNextFrameTime)
                {
                    yield return null;
                    goNextFrameTime = Time.realtimeSinceStartup + 0.01f;
                }

                xmlFile = xml;
                string pngfile = Path.GetFileNameWithoutExtension(png);
                string xmlfile = Path.GetFileNameWithoutExtension(xml);
                if (pngfile == xmlfile)
                {
                    isSpliteAtlas = true;
                    break;
                }
                else
                {
                    isSpliteAtlas = false;
                }
            }

            if (isSpliteAtlas)
            {
                LoadSpriteAtlas(png, xmlFile, priority);
            }
            else
            {
                LoadSprite(png, priority);
            }
        }
    }

    /// <summary>
    /// Byte-array counterpart of Load: dictionary keys are file paths, PNG values are encoded image
    /// bytes, and XML values are the atlas text. The atlas is loaded inside the inner loop as soon
    /// as a base name matches; unmatched PNGs go to LoadBinSprite.
    /// </summary>
    public void BinLoad(Dictionary<string, byte[]> pngFiles, Dictionary<string, string> xmlFiles, int priority = 0)
    {
        bool isSpliteAtlas = false;
        string xmlFile = string.Empty;
        string pngfile = string.Empty;

        foreach (KeyValuePair<string, byte[]> png in pngFiles)
        {
            pngfile = Path.GetFileNameWithoutExtension(png.Key);

            foreach (KeyValuePair<string, string> xml in xmlFiles)
            {
                xmlFile = Path.GetFileNameWithoutExtension(xml.Key);
                if (pngfile == xmlFile)
                {
                    isSpliteAtlas = true;
                    LoadBinSpriteAtlas(png.Key, png.Value, xml.Key, xml.Value, priority);
                    break;
                }
                else
                {
                    isSpliteAtlas = false;
                }
            }

            if(!isSpliteAtlas)
            {
                LoadBinSprite(png.Key, png.Value, priority);
            }
        }
    }

    /// <summary>
    /// Loads one PNG file as a whole sprite unless its key is already present. A missing file
    /// returns with no change, and an exception while reading is caught here.
    /// </summary>
    private void LoadSprite(string pngFile, int priority)
    {
        FileInfo f = new FileInfo(pngFile);

        if (!f.Exists)
        {
            return;
        }

        string txt = string.Empty;

        try
        {
            using (StreamReader sr = new StreamReader(f.OpenRead(), System.Text.Encoding.UTF8))
            {
                // ReadToEnd consumes the stream, so this body runs once for a non-empty file and
                // not at all for an empty one.
                while (sr.Peek() > -1)
                {
                    txt = sr.ReadToEnd();
                    string flieName = Path.GetFileNameWithoutExtension(pngFile);
                    string lastDirectory = Path.GetFileName(Path.GetDirectoryName(pngFile));
                    string addkey = flieName;
                    // With priority 100 the key is the path with the file name removed; any other
                    // priority gives lastDirectory/name. Example: 'img/common/btn.png' at priority
                    // 0 gives 'common/btn'.
                    if(AddkeyNoLastDirectoryIndex != priority)
                    {
                        addkey = lastDirectory + "/" + flieName;
                    }
                    else
                    {
                        addkey = pngFile.Replace(flieName, string.Empty);
                    }
                    if (!spriteDic.ContainsKey(addkey))
                    {
                        LoadSprite_Coroutine(pngFile, flieName, lastDirectory, priority);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            txt = "Error";
        }
    }

    /// <summary>
    /// Runs synchronously and builds its key again. Priority 100 uses the path minus '.png' with
    /// backslashes turned into slashes, and other priorities use lastDirectory/name. An existing
    /// key or a missing file returns with no change.
    /// </summary>
    private void LoadSprite_Coroutine(string path, string name, string lastDirectory, int priority)
    {
        string removeExtension = path.Replace(".png", string.Empty);
        removeExtension = removeExtension.Replace(@"\", "/");

        string addkey = removeExtension;
        if(AddkeyNoLastDirectoryIndex != priority)
        {
            addkey = lastDirectory + "/" + name;
        }


        // 登録済みの場合は処理しない
        if (spriteDic.ContainsKey(addkey))
        {
            return;
        }

        // スプライトファイルがない場合は登録せず終了
        if (!File.Exists(path))
        {
            return;
        }

        Texture2D tex2d = null;

        tex2d = PngToTex2D(path);
        tex2d.name = name;

        SpriteParam data;
        data = new SpriteParam();
        data.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
        data.priority = priority;
        data.lastDirectory = lastDirectory;
        data.addKey = addkey;
        // Dictionary.Add throws on a duplicate key; the ContainsKey check above keeps this call
        // from reaching one.
        spriteDic.Add(addkey, data);

        tex2d = null;
        data.sprite = null;
    }

    /// <summary>
    /// Registers one sprite from encoded PNG bytes. Example: 'ui/common/btn.png' gives key
    /// 'common/btn' at priority 0 and 'ui/common/btn' at priority 100. An existing key returns
    /// before any texture is created.
    /// </summary>
    public void LoadBinSprite(string pngFile, byte[] data, int priority)
    {
        string flieName = Path.GetFileNameWithoutExtension(pngFile);
        string lastDirectory = Path.GetFileName(Path.GetDirectoryName(pngFile));
        string removeExtension = flieName.Replace(".png", string.Empty);
        removeExtension = removeExtension.Replace(@"\", "/");

        string addkey = removeExtension;
        if (AddkeyNoLastDirectoryIndex != priority)
        {
            addkey = lastDirectory + "/" + flieName;
        }
        else
        {
            // 最終ディレクトリが必要なしのため、拡張子なしのpngファイル名をキーにする
            addkey = pngFile.Replace(".png", string.Empty);
        }

        // 登録済みの場合は処理しない
        if (spriteDic.ContainsKey(addkey))
        {
            return;
        }

        Texture2D tex2d = null;
        tex2d = BinPngToTex2D(data);
        // Both the texture and the sprite are named with the full pngFile path, not the shorter
        // key.
        tex2d.name = pngFile;
        data = null;

        SpriteParam spData;
        spData = new SpriteParam();
        Sprite sp = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
        spData.sprite = sp;
        spData.sprite.name = pngFile;
        spData.priority = priority;
        spData.lastDirectory = lastDirectory;
        spData.addKey = addkey;
        spriteDic.Add(addkey, spData);

        isDone = true;

        spData.sprite = null;
        tex2d = null;
        sp = null;
    }

    /// <summary>
    /// Loads an atlas PNG from disk and cuts it into the frames described by the SubTexture
    /// elements of xmlPath. It returns early if lastDirectory/pngName is already a key, and it
    /// skips any frame whose lastDirectory/frameName key exists, so only new frames reach
    /// LoadSpriteAtlas_Coroutine.
    /// </summary>
    private void LoadSpriteAtlas(string pngFile, string xmlPath, int priority)
    {
        FileInfo f = new FileInfo(pngFile);

        if (!f.Exists)
        {
            return;
        }

        string txt = string.Empty;

        try
        {
            using (StreamReader sr = new StreamReader(f.OpenRead(), System.Text.Encoding.UTF8))
            {
                while (sr.Peek() > -1)
                {
                    txt = sr.ReadToEnd();
                    string flieName = Path.GetFileNameWithoutExtension(pngFile);
                    string lastDirectory = Path.GetFileName(Path.GetDirectoryName(pngFile));
                    string addkey = lastDirectory + "/" + flieName;
                    if (spriteDic.ContainsKey(addkey))
                    {
                        // 登録済みの場合は処理しない
                        return;
                    }

                    XmlDocument xml = new XmlDocument();
                    // With no resolver set, external DTDs or entities referenced by the XML are
                    // not fetched.
                    xml.XmlResolver = null;
                    xml.Load(xmlPath);
                    XmlNodeList list = xml.GetElementsByTagName("SubTexture");

                    // atlas is reused for every node; since it is a struct, Add stores a copy, so
                    // later assignments do not change earlier list entries.
                    SpriteAtlas atlas;
                    atlas = new SpriteAtlas();
                    List<SpriteAtlas> spriteData = new List<SpriteAtlas>();
                    foreach (XmlNode node in list)
                    {
                        // Frame names lose '.png', so keys take the lastDirectory/frame form.
                        // Every one of name, x, y, width and height must be present, and
                        // float.Parse follows the current culture; a failure throws and the catch
                        // below ends the whole atlas load.
                        atlas.name = node.Attributes["name"].Value.Replace(".png", string.Empty);
                        if (spriteDic.ContainsKey(lastDirectory + "/" + atlas.name))
                        {
                            continue;
                        }
                        atlas.x = float.Parse(node.Attributes["x"].Value);
                        atlas.y = float.Parse(node.Attributes["y"].Value);
                        atlas.width = float.Parse(node.Attributes["width"].Value);
                        atlas.height = float.Parse(node.Attributes["height"].Value);
                        spriteData.Add(atlas);
                    }

                    if (spriteData.Count > 0)
                    {
                        LoadSpriteAtlas_Coroutine(pngFile, spriteData, lastDirectory, priority);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            txt = "Error";
        }
    }

    /// <summary>
    /// Decodes the atlas texture once and creates one sprite per frame, all sharing that texture;
    /// IsTextureShared relies on this sharing when frames are later removed.
    /// </summary>
    private void LoadSpriteAtlas_Coroutine(string texturePath, List<SpriteAtlas> data, string lastDirectory, int priority)
    {
        // スプライトファイルがない場合は登録せず終了
        if (!File.Exists(texturePath))
        {
            return;
        }

        Texture2D tex2d = null;

        tex2d = PngToTex2D(texturePath);

        for (int i = 0; i < data.Count; i++)
        {
            string addkey = lastDirectory + "/" + data[i].name;
            // 登録済みの場合は処理しない
            if (spriteDic.ContainsKey(addkey))
            {
                continue;
            }
            // The XML y counts from the top, while Unity's Rect origin is at the bottom-left, so y
            // is flipped. Example: texture height 1024, frame y 100 and height 200 give 1024 - 100
            // - 200 = 724.
            float y = tex2d.height - data[i].y - data[i].height;
            SpriteParam spData;
            spData = new SpriteParam();
            spData.sprite = Sprite.Create(tex2d, new Rect(data[i].x, y, data[i].width, data[i].height), new Vector2(0.5f, 0.5f));
            spData.sprite.name = data[i].name;
            spData.priority = priority;
            spData.lastDirectory = lastDirectory;
            spData.addKey = addkey;
            spriteDic.Add(addkey, spData);
            spData.sprite = null;
        }

        data.Clear();
        data = null;
        tex2d = null;
    }

    /// <summary>
    /// Parses atlas XML text held in memory, keeps only frames whose lastDirectory/frame key is not
    /// yet registered, and passes them to the overload below. If every frame is already present,
    /// the PNG bytes are never decoded.
    /// </summary>
    private void LoadBinSpriteAtlas(string pngFile,byte[] pngData, string xmlFile,string xmlData, int priority)
    {
        string flieName = Path.GetFileNameWithoutExtension(pngFile);
        string lastDirectory = Path.GetFileName(Path.GetDirectoryName(pngFile));

        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(xmlData);
        xmlData = null;
        XmlNodeList list = xml.GetElementsByTagName("SubTexture");
        xml = null;

        SpriteAtlas atlas;
        atlas = new SpriteAtlas();
        List<SpriteAtlas> spriteData = new List<SpriteAtlas>();

        foreach (XmlNode node in list)
        {
            atlas.name = node.Attributes["name"].Value.Replace(".png", string.Empty);
            string addkey = lastDirectory + "/" + atlas.name;
            if (spriteDic.ContainsKey(addkey))
            {
                continue;
            }
            atlas.x = float.Parse(node.Attributes["x"].Value);
            atlas.y = float.Parse(node.Attributes["y"].Value);
            atlas.width = float.Parse(node.Attributes["width"].Value);
            atlas.height = float.Parse(node.Attributes["height"].Value);
            spriteData.Add(atlas);
        }

        if (spriteData.Count > 0)
        {
            LoadBinSpriteAtlas(pngFile, spriteData, pngData, priority);
        }
    }

    /// <summary>
    /// Decodes the PNG bytes once and adds one sprite per frame. Keys are not rechecked here, so
    /// the list must already be filtered; a frame name repeated within one XML reaches
    /// Dictionary.Add twice and throws.
    /// </summary>
    private void LoadBinSpriteAtlas(string pngFile, List<SpriteAtlas> spriteData, byte[] data, int priority)
    {
        Texture2D tex2d = null;

        tex2d = BinPngToTex2D(data);
        tex2d.name = pngFile;
        data = null;
        string lastDirectory = Path.GetFileName(Path.GetDirectoryName(pngFile));

        for (int i = 0; i < spriteData.Count; i++)
        {
            string addkey = lastDirectory + "/" + spriteData[i].name;

            float y = tex2d.height - spriteData[i].y - spriteData[i].height;
            SpriteParam spData;
            spData = new SpriteParam();
            spData.sprite = Sprite.Create(tex2d, new Rect(spriteData[i].x, y, spriteData[i].width, spriteData[i].height), new Vector2(0.5f, 0.5f));
            spData.sprite.name = spriteData[i].name;
            spData.priority = priority;
            spData.lastDirectory = lastDirectory;
            spData.addKey = addkey;
            spriteDic.Add(addkey, spData);
            spData.sprite = null;
        }
        tex2d = null;
    }

    /// <summary>
    /// Empties both dictionaries, destroying each sprite object before its key is removed. Looping
    /// over snapshot lists lets entries be removed from the dictionaries during the loop.
    /// </summary>
    public void DestroyTexture2D()
    {
        List<KeyValuePair<string, SpriteParam>> removeList = spriteDic.ToList();
        for (int i = 0; i < removeList.Count; i++)
        {
            Destroy(removeList[i].Value.sprite);
            spriteDic.Remove(removeList[i].Key);
        }

        removeList.Clear();

        List<KeyValuePair<string, SpriteData[]>> removeKeyList = spriteDataDic.ToList();
        for (int i = 0; i < removeKeyList.Count; i++)
        {
            spriteDataDic.Remove(removeKeyList[i].Key);
        }
        removeKeyList.Clear();

        // Forces a full managed collection, so dropped byte arrays are reclaimed right away at the
        // cost of a pause.
        System.GC.Collect();
    }

    /// <summary>
    /// Removes every spriteDic and spriteDataDic entry whose key contains 'gis' but not cgName, so
    /// entries for the named CG survive. Example: with cgName 'cg01', 'gis/cg01' stays and
    /// 'gis/bg02' is removed.
    /// </summary>
    public void DestroyGidTexture2D(string cgName)
    {
        List<KeyValuePair<string, SpriteParam>> removeList = spriteDic.ToList();
        removeList = removeList.FindAll(x => x.Key.Contains("gis"));
        removeList = removeList.FindAll(x => !x.Key.Contains(cgName));
        for (int i = 0; i < removeList.Count; i++)
        {
            // The shared check runs before this entry leaves spriteDic. Among frames that share
            // one texture, the earlier ones still see the others registered and keep the texture,
            // and the last one finds none and destroys it. Entries outside the filtered set that
            // use the same texture keep it alive.
            if (!IsTextureShared(removeList[i].Value.sprite.texture, removeList[i].Key))
            {
                Destroy(removeList[i].Value.sprite.texture);
            }
            Destroy(removeList[i].Value.sprite);
            spriteDic.Remove(removeList[i].Key);
        }

        removeList.Clear();

        List<KeyValuePair<string, SpriteData[]>> removeKeyList = spriteDataDic.ToList();
        removeKeyList = removeKeyList.FindAll(x => x.Key.Contains("gis"));
        removeKeyList = removeKeyList.FindAll(x => !x.Key.Contains(cgName));
        for (int i = 0; i < removeKeyList.Count; i++)
        {
            spriteDataDic.Remove(removeKeyList[i].Key);
        }
        removeKeyList.Clear();

        System.GC.Collect();
    }

    /// <summary>
    /// Decodes image bytes into a new texture and returns a sprite that is not stored in spriteDic,
    /// so the caller owns both. A width or height of 0 means the full decoded size. Example: a
    /// 512x256 image with width 0 and height 128 gives a 512x128 rect starting at the bottom-left.
    /// </summary>
    public Sprite ByteArrayToSprite(byte[] b, int width = 0, int height = 0)
    {
        Texture2D tex2d = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        tex2d.LoadImage(b);

        int setWidth = width;
        int setHeight = height;

        if (width == 0)
        {
            setWidth = tex2d.width;
        }
        if (height == 0)
        {
            setHeight = tex2d.height;
        }
        Sprite newSprite = Sprite.Create(tex2d, new Rect(0, 0, setWidth, setHeight), new Vector2(0.5f, 0.5f));

        tex2d = null;

        return newSprite;
    }


    /// <summary>
    /// Destroys one sprite and, unless another key still uses it, its texture, then removes the
    /// key. A null sprite still has its key removed.
    /// </summary>
    private void DestroyTexture2D(Sprite sp, string key)
    {
        if (sp != null)
        {
            if (!IsTextureShared(sp.texture, key))
            {
                Destroy(sp.texture);
            }
            Destroy(sp);
        }
        spriteDic.Remove(key);
        sp = null;
        System.GC.Collect();
    }

    /// <summary>
    /// Atlas frames share one texture, so a texture is destroyed only when no sprite under
    /// another key still uses it.
    /// </summary>
    private bool IsTextureShared(Texture2D texture, string key)
    {
        // Scans every entry, so each call takes time linear in the dictionary size, and removing
        // many frames in a loop grows quadratically.
        return spriteDic.Any(x => x.Key != key && x.Value.sprite != null && x.Value.sprite.texture == texture);
    }

    /// <summary>
    /// Looks up by exact key and returns null when the key is absent; FindSprite matches substrings
    /// instead.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        if (!spriteDic.ContainsKey(name))
        {
            return null;
        }

        return spriteDic[name].sprite;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so callers that change it change this manager's
    /// state.
    /// </summary>
    public Dictionary<string, SpriteParam> GetSpriteList()
    {
        return spriteDic;
    }

    /// <summary>
    /// True when any key contains findName as a substring. Example: 'btn' matches 'common/btn_ok'.
    /// </summary>
    public bool FindSprite(string findName)
    {
        List<KeyValuePair<string, SpriteParam>> Check = spriteDic.ToList();

        Check = Check.FindAll(x => x.Key.Contains(findName));

        if (Check.Count != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 画像の優先度セット
    /// </summary>
    private int SetSpritePriority(string lastDirectory)
    {
        int priority = -1;

        if (lastDirectory == "common")
        {
            priority = 0;
        }
        else
        {
            priority = 1;
        }

        if (priority != -1)
        {
            priority = 2;
        }

        return priority;
    }

    /// <summary>
    /// Clears both dictionaries through DestroyTexture2D and then records the full removal in
    /// isAllRemove.
    /// </summary>
    public void AllSpriteRemove()
    {
        DestroyTexture2D();
        spriteDic.Clear();
        isAllRemove = true;
    }

    /// <summary>
    /// Indexing spriteDic throws KeyNotFoundException if the key is not registered.
    /// </summary>
    public void SpecifiedSpriteRemove(string removeSpriteKey)
    {
        DestroyTexture2D(spriteDic[removeSpriteKey].sprite, removeSpriteKey);
    }

    public void SpecifiedSpriteRemove(List<string> removeSpriteKeyList)
    {
        // Keys are removed one at a time, so a key listed twice throws on its second lookup.
        foreach(string key in removeSpriteKeyList)
        {
            DestroyTexture2D(spriteDic[key].sprite, key);
        }
    }

    /// <summary>
    /// Matches keys containing '/gis/stand/' or '/gis/face/'; SpriteRemoveSetPriority uses it to
    /// spare those entries.
    /// </summary>
    private bool CheckStandFaceSprite(string sprite)
    {
        if(sprite.Contains("/gis/stand/") || sprite.Contains("/gis/face/"))
        {
            return true;
        }
        return false;
    }

    // 指定した優先度を全削除
    public void SpriteRemoveOtherThan(int _priority)
    {
        // The ToList snapshot lets DestroyTexture2D remove entries while this loop runs. addKey
        // works as the lookup key because it was stored equal to the dictionary key when the entry
        // was added.
        List<KeyValuePair<string, SpriteParam>> removeList = spriteDic.ToList().Where(p => p.Value.priority == _priority).ToList();

        foreach (KeyValuePair<string, SpriteParam> data in removeList)
        {
            DestroyTexture2D(spriteDic[data.Value.addKey].sprite, data.Value.addKey);
        }

        removeList.Clear();
        removeList = null;
    }

    // 指定した優先度以上を全削除
    public void SpriteRemoveMoreThan(int _priority)
    {
        // Example: with entries at priorities 0, 1 and 2, a call with 1 removes those at 1 and 2
        // and keeps those at 0.
        List<KeyValuePair<string, SpriteParam>> removeList = spriteDic.ToList().Where(p => p.Value.priority >= _priority).ToList();

        foreach (KeyValuePair<string, SpriteParam> data in removeList)
        {
            DestroyTexture2D(spriteDic[data.Value.addKey].sprite, data.Value.addKey);
        }

        removeList.Clear();
        removeList = null;
    }

    // 指定した優先度は差分（立ち絵・表情）以外を削除
    public void SpriteRemoveSetPriority(int _priority)
    {
        // Selects entries at exactly this priority and then excludes the stand and face ones, so
        // only the rest are destroyed.
        List<KeyValuePair<string, SpriteParam>> allRemoveList = spriteDic.ToList().Where(p => p.Value.priority == _priority).ToList();

        List<KeyValuePair<string, SpriteParam>> removeList = allRemoveList.FindAll(x => !CheckStandFaceSprite(x.Key));

        foreach (KeyValuePair<string, SpriteParam> data in removeList)
        {
            DestroyTexture2D(spriteDic[data.Value.addKey].sprite, data.Value.addKey);
        }

        removeList.Clear();
        removeList = null;
        allRemoveList = null;
    }
}
