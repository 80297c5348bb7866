/*
 * Loads UI and game sprites into the ResourceManager, choosing on each call between packed
 * archives (uigis.bin for UI, gis.bin for game images) and loose png and xml files under streaming
 * assets. The choice depends on what the manager reports as present. In packed mode,
 * SetupSpriteData fills spriteDataDic under a path key. The entries are split into image bytes and
 * UTF-8 xml text, handed to BinLoad, and then the key is removed. UI folders load in a coroutine
 * that yields every 10 ms of real time; game images load at once with a priority (thumbnails 10,
 * CGs 20, stand, face and background 100), and the Remove methods pass that same priority to
 * release them.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CaltaDex;
using UnityEngine;

// ----------------------------------------
// ゲーム内で使用しているコモンで読み込むスプライトの管理クラス
// ※UIGisの読み込み
// ----------------------------------------
public class LoadSprites
{
    /// <summary>
    /// CG閲覧画像バイナリ優先度
    /// </summary>
    const int cgpriority = 20;
    /// <summary>
    /// CGサムネイルバイナリ優先度
    /// </summary>
    const int thumbpriority = 10;
    /// <summary>
    /// FV、立ち絵バイナリ優先度
    /// </summary>
    const int standcharapriority = 100;

    //UIGisのパス
    private string advPath = @"/uigis/sys/adv/";
    /// <summary>
    /// Each path starts and ends with a slash, so it can be appended straight to
    /// Application.streamingAssetsPath for loose files, or used as the spriteDataDic key given to
    /// SetupSpriteData in packed mode.
    /// </summary>
    private string logoPath = @"/uigis/sys/logo/";
    private string titlePath = @"/uigis/sys/title/";
    private string configPath = @"/uigis/sys/config/";
    private string helpPath = @"/uigis/sys/help/";
    private string extraPath = @"/uigis/sys/extra/";
    private string saveloadPath = @"/uigis/sys/file/";

    //ゲーム内のGisのパス
    private string facePath = @"/gis/face/";
    /// <summary>
    /// Game image folders are read from gis.bin in packed mode; commonPath is a UI folder and loads
    /// through uigis.bin in DialogSprites.
    /// </summary>
    private string standPath = @"/gis/stand/";
    private string thumbsPath = @"/gis/thumbs/";
    private string commonPath = @"/uigis/sys/common/";
    private string bgPath = @"/gis/bg/";
    private string cgPath = @"/gis/ev/";


    /// <summary>
    /// uigisをコルーチンで読み込む
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private IEnumerator Coroutine(string path, string removeFileName)
    {
        // GameObject.Find returns null when no object named ResourceManager exists, so this line
        // and every lookup like it below throw in that case.
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        // Fills mgr.spriteDataDic[path] from uigis.bin; the lookup two lines down depends on this
        // having run.
        mgr.SetupSpriteData("uigis.bin", path);
        // Both maps are keyed by file name, so two entries with the same name under one path make
        // Add throw.
        var fileNameDataList = new Dictionary<string, byte[]>();
        var xmlFileNameDataList = new Dictionary<string, string>();

        SpriteData[] spriteData = mgr.spriteDataDic[path];

        // Time slicing: the loop works for roughly 10 ms of real time, then yields one frame and
        // starts a new 10 ms window, so a large folder spreads over several frames.
        float goNextFrameTime = Time.realtimeSinceStartup + 0.01f;
        foreach (var data in spriteData)
        {
            if (Time.realtimeSinceStartup >= goNextFrameTime)
            {
                yield return null;
                goNextFrameTime = Time.realtimeSinceStartup + 0.01f;
            }

            // Skips every entry whose name contains removeFileName; the default empty string turns
            // the filter off.
            if (removeFileName != string.Empty)
            {
                if (data.fileName.Contains(removeFileName)) continue;
            }

            // Any name containing "xml" anywhere, not only as an extension, is decoded as UTF-8
            // text and sent as xml.
            if (data.fileName.Contains("xml"))
            {
                var message = Encoding.UTF8.GetString(data.fileData);
                xmlFileNameDataList.Add(data.fileName, message);
            }
            else
            {
                fileNameDataList.Add(data.fileName, data.fileData);
            }
        }

        // Called without a priority, unlike GetGisSprite, which passes one.
        mgr.BinLoad(fileNameDataList, xmlFileNameDataList);

        // Dropping the key releases the raw entries and lets a later call set the same path up
        // again.
        mgr.spriteDataDic.Remove(path);
    }

    /// <summary>
    /// uigisをコルーチンで読み込みの呼び出し
    /// </summary>
    /// <param name="path"></param>
    private void GetUigisSprite(string path, string removeFileName = "")
    {
        // The coroutine may span several frames, so the sprites may not be loaded yet when this
        // returns.
        CoroutineHandler.StartStaticCoroutine(Coroutine(path, removeFileName));
    }

    /// <summary>
    /// Loads one unpacked gis entry at the given priority. Image keys get the
    /// Application.streamingAssetsPath prefix, so they take the same form as the full paths that
    /// the loose branches pass to Load; xml keys keep the bare name.
    /// </summary>
    private void GetGisSprite(SpriteData spriteData, int priority)
    {
        var bin = new Dictionary<string, byte[]>();
        var xmlBin = new Dictionary<string, string>();

        if (spriteData.fileName.Contains("xml"))
        {
            var message = Encoding.UTF8.GetString(spriteData.fileData);
            xmlBin.Add(spriteData.fileName, message);
        }
        else
        {
            bin.Add(Application.streamingAssetsPath + spriteData.fileName, spriteData.fileData);
        }

        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        mgr.BinLoad(bin, xmlBin, priority);
    }

    #region 各種スプライト

    /// <summary>
    /// ブートUigis
    /// </summary>
    public void BootSceneSprites()
    {
        // Every scene loader below follows this pattern: packed loading when
        // CheckUigisSpriteBinFile is true, otherwise loose files found with Directory.GetFiles.
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(logoPath);
        }
        else
        {
            // Searches only the top level of the logo folder and uses the Load overload without a
            // priority.
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + logoPath, "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + logoPath, "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray);
        }
    }

    /// <summary>
    /// タイトルUigis
    /// </summary>
    public void TitleSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(titlePath);
        }
        else
        {
            // AllDirectories also picks up png and xml files in subfolders of the title folder.
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + titlePath, "*.png", SearchOption.AllDirectories);
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + titlePath, "*.xml", SearchOption.AllDirectories);
            mgr.Load(uigisFileArray, uigisXmlArray);
        }
    }

    /// <summary>
    /// コンフィグシーンのUigis
    /// </summary>
    public void ConfigSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(configPath);
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + configPath, "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + configPath, "*.xml");
            // Loose UI sprites are loaded at priority 0, below the thumbnail, CG and stand
            // priorities.
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// ギャラリーシーンのUigis
    /// </summary>
    public void GallerySceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(extraPath);
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + extraPath, "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + extraPath, "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// セーブロードシーンのUigis
    /// </summary>
    public void SaveLoadSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(saveloadPath);
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + saveloadPath, "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + saveloadPath, "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// アドベンチャーシーンのUigis
    /// </summary>
    public void AdventureSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            // Each subfolder gets its own spriteDataDic key and its own coroutine, so the four
            // loads never share an entry.
            GetUigisSprite(advPath + @"menu/");
            GetUigisSprite(advPath + @"popupmenu/");
            GetUigisSprite(advPath + @"select/");
            GetUigisSprite(advPath);
        }
        else
        {
            // Loose mode loads the same four folders, top level only, in the same order.
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"menu/", "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"menu/", "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);

            uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"popupmenu/", "*.png");
            uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"popupmenu/", "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);

            uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"select/", "*.png");
            uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"select/", "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);

            uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + advPath, "*.png");
            uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + advPath, "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// ヘルプシーンのUigis
    /// </summary>
    public void HelpSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            // Entries whose names contain helpPath + "help" are left out, matching the prefix that
            // the loose branch skips.
            GetUigisSprite(helpPath, helpPath + "help");
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + helpPath, "*.png");
            for (int i = 0; i < uigisFileArray.Length; i++)
            {
                // Paths beginning with the help prefix are skipped; the rest load one by one
                // through the single-file Load at priority 0, and no xml files are read in this
                // branch.
                if (uigisFileArray[i].StartsWith(Application.streamingAssetsPath + helpPath + "help")) continue;
                mgr.Load(uigisFileArray[i], 0);
            }
        }
    }

    /// <summary>
    /// バックログシーンのUigis
    /// </summary>
    public void BacklogSceneSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(advPath + @"backlog/");
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"backlog/", "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + advPath + @"backlog/", "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// When loose files are used, loads the png and xml files in the backlog subfolder of the
    /// common folder at priority 0.
    /// </summary>
    public void NoticeIconSprite()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
        }
        else
        {
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + commonPath + @"backlog/", "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + commonPath + @"backlog/", "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }

    /// <summary>
    /// CGのサムネイル
    /// </summary>
    /// <param name="characterValue"></param>
    public void CGThumbnail(int characterValue)
    {
        // Collects cgModeTable rows whose chara_value equals characterValue, then keeps each
        // thumbnail_image once, in first-seen order, so a thumbnail shared by several CGs loads
        // once.
        var loaddataBasedata = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.cgModeTable.ToList();
        var hits = loaddataBasedata.FindAll(x => x.Value.chara_value == characterValue);
        List<string> uniqueThumbnailName = new List<string>();

        foreach (var item in hits)
        {
            if (!uniqueThumbnailName.Contains(item.Value.thumbnail_image))
            {
                uniqueThumbnailName.Add(item.Value.thumbnail_image);
            }
        }

        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            foreach (var fileName in uniqueThumbnailName)
            {
                // Builds the filter from the bare name, e.g. "a01" becomes "/gis/thumbs/a01.png".
                string folderPath = thumbsPath + fileName + ".png";

                // Every name reuses the thumbsPath key; its array is read right after its own
                // setup, and the key is dropped only after the loop ends.
                mgr.SetupSpriteData("gis.bin", thumbsPath, folderPath);
                SpriteData[] thumbArray = mgr.spriteDataDic[thumbsPath];
                // Matches by substring and yields null when no entry contains the name; the null
                // check keeps such names from reaching GetGisSprite.
                var thumb = thumbArray.ToList().Find(x => x.fileName.Contains(fileName));

                if (thumb != null)
                {
                    GetGisSprite(thumb, thumbpriority);
                }
            }

            mgr.spriteDataDic.Remove(thumbsPath);
        }
        else
        {
            // Loose mode rewrites the list in place into full png paths, then loads them with no
            // xml at thumbpriority.
            for (int i = 0; i < uniqueThumbnailName.Count; i++)
            {
                uniqueThumbnailName[i] = Application.streamingAssetsPath + thumbsPath + uniqueThumbnailName[i] + ".png";
            }

            mgr.Load(uniqueThumbnailName.ToArray(), new string[] { }, thumbpriority);
        }
    }

    /// <summary>
    /// CGのサムネイル
    /// </summary>
    /// <param name="fileName"></param>
    public void CGThumbnail(string fileName)
    {
        var loaddataBasedata = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCgMode.ToList();
        var hits = loaddataBasedata.Find(x => x.image_name == fileName);

        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            // An existing thumbsPath slot is reused. This overload never removes it, so the slot
            // is set up again only when it holds no entry for fileName. The filter here has no ".png" suffix.
            if (!mgr.spriteDataDic.ContainsKey(thumbsPath) || !mgr.spriteDataDic[thumbsPath].Any(x => x.fileName.Contains(fileName)))
            {
                mgr.SetupSpriteData("gis.bin", thumbsPath, thumbsPath + fileName);
            }

            SpriteData[] thumbArray = mgr.spriteDataDic[thumbsPath];
            var thumb = thumbArray.ToList().Find(x => x.fileName.Contains(fileName));
            GetGisSprite(thumb, thumbpriority);
        }
        else
        {
            // Loose mode loads exactly thumbsPath + fileName + ".png" through the single-file
            // Load.
            mgr.Load(Application.streamingAssetsPath + thumbsPath + fileName + ".png", thumbpriority);
        }
    }

    /// <summary>
    /// CGのサムネイル削除
    /// </summary>
    public void RemoveCGThumbnail()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        // Passes thumbpriority, the value both CGThumbnail overloads load with.
        mgr.SpriteRemoveSetPriority(thumbpriority);
    }

    /// <summary>
    /// CG本体
    /// </summary>
    /// <param name="fileNames"></param>
    public bool CGGallery(string[] fileNames)
    {
        // Returns false only in loose mode, when the number of matched files differs from
        // fileNames.Length; the packed branch always reaches return true.
        List<string> resultFileNames = new List<string>();

        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            foreach (var fileName in fileNames)
            {
                // Each name sets up the cgPath key again and is looked up right after by
                // substring; the key is removed once all names are done.
                mgr.SetupSpriteData("gis.bin", cgPath, fileName);
                SpriteData[] cgArray = mgr.spriteDataDic[cgPath];
                var cg = cgArray.ToList().Find(x => x.fileName.Contains(fileName));
                GetGisSprite(cg, cgpriority);
            }

            mgr.spriteDataDic.Remove(cgPath);
        }
        else
        {
            foreach (var fileName in fileNames)
            {
                // The pattern fileName + "*.png" over all subfolders can match several files per
                // name, e.g. "e01" matching "e01.png" and "e01a.png" gives two paths for one name
                // and fails the count check below, as does a name with no file.
                var cgFilePath = Directory.GetFiles(Application.streamingAssetsPath + cgPath, fileName + "*.png", SearchOption.AllDirectories);

                foreach (var imageFilePath in cgFilePath)
                {
                    resultFileNames.Add(imageFilePath);
                }
            }

            // On a count mismatch nothing has been loaded yet, so false means no CG sprites were
            // added.
            if (resultFileNames.Count != fileNames.Length)
            {
                return false;
            }

            mgr.Load(resultFileNames.ToArray(), new string[] { }, cgpriority);
        }

        return true;
    }

    /// <summary>
    /// CG本体削除
    /// </summary>
    public void RemoveCGGallery()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        // Passes cgpriority, the value CGGallery loads with.
        mgr.SpriteRemoveSetPriority(cgpriority);
    }

    /// <summary>
    /// 立ち絵差分
    /// </summary>
    /// <param name="directory"></param>
    /// <param name="fileName"></param>
    public void StandCharaBody(string directory, string fileName)
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            // directory arrives as a full path; stripping the streaming assets prefix gives the
            // relative filter, e.g. streamingAssetsPath + "/gis/stand/a" with fileName "b" becomes
            // "/gis/stand/a/b".
            string folderPath = directory.Replace(Application.streamingAssetsPath, string.Empty) + "/" + fileName;

            mgr.SetupSpriteData("gis.bin", standPath, folderPath);
            SpriteData[] conArray = mgr.spriteDataDic[standPath];
            var imageFilePath = conArray.ToList().Find(x => x.fileName.Contains(folderPath));
            GetGisSprite(imageFilePath, standcharapriority);
            mgr.spriteDataDic.Remove(standPath);
        }
        else
        {
            // Loose mode looks only for fileName.png in that exact folder, returns quietly when it
            // is absent, and otherwise loads the first hit at standcharapriority.
            var imageFilePath = Directory.GetFiles(directory + "/", fileName + ".png");

            if (imageFilePath.Length <= 0)
            {
                return;
            }

            mgr.Load(imageFilePath[0], standcharapriority);
        }
    }


    /// <summary>
    /// 立ち絵FV
    /// </summary>
    /// <param name="directory"></param>
    /// <param name="fileName"></param>
    public void StandCharFace(string directory, string fileName)
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            // Here directory is a bare folder name wrapped in slashes, e.g. "x" and "y" give
            // resultPath "/x/" and filter "/x/y".
            string resultPath = @"/" + directory + @"/";
            string folderPath = resultPath + fileName;

            mgr.SetupSpriteData("gis.bin", facePath, folderPath);
            SpriteData[] faceArray = mgr.spriteDataDic[facePath];
            // Narrowing to entries in resultPath first keeps a file name that exists in several
            // face folders from matching one in another folder.
            var folder = faceArray.ToList().FindAll(x => x.fileName.Contains(resultPath));
            var imageFilePath = folder.Find(x => x.fileName.Contains(fileName));
            GetGisSprite(imageFilePath, standcharapriority);
            mgr.spriteDataDic.Remove(facePath);
        }
        else
        {
            // Loose mode searches all of streaming assets recursively with the pattern
            // directory/fileName*.png and loads only the first match.
            var imageFilePath = Directory.GetFiles(Application.streamingAssetsPath, directory + "/" + fileName + "*.png", SearchOption.AllDirectories);

            if (imageFilePath.Length <= 0)
            {
                return;
            }

            mgr.Load(imageFilePath[0], standcharapriority);
        }
    }


    /// <summary>
    /// 背景
    /// </summary>
    /// <param name="directoryPath"></param>
    /// <param name="fileName"></param>
    public void BackGround(string directoryPath, string fileName)
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckGisSpriteBinFile())
        {
            // A directoryPath containing bgPath selects the background key; anything else is
            // looked up under the event CG key. Both load at standcharapriority (100), not
            // cgpriority.
            if (directoryPath.Contains(bgPath))
            {
                mgr.SetupSpriteData("gis.bin", bgPath, fileName);
                SpriteData[] bgArray = mgr.spriteDataDic[bgPath];
                var backImageFilePath = bgArray.ToList().Find(x => x.fileName.Contains(fileName));
                GetGisSprite(backImageFilePath, standcharapriority);
                mgr.spriteDataDic.Remove(bgPath);
            }
            else
            {
                mgr.SetupSpriteData("gis.bin", cgPath, fileName);
                SpriteData[] bgArray = mgr.spriteDataDic[cgPath];
                var backImageFilePath = bgArray.ToList().Find(x => x.fileName.Contains(fileName));
                GetGisSprite(backImageFilePath, standcharapriority);
                mgr.spriteDataDic.Remove(cgPath);
            }
        }
        else
        {
            // Loose mode searches directoryPath and its subfolders for fileName*.png and loads
            // only the first match.
            var backFile = Directory.GetFiles(Application.streamingAssetsPath + directoryPath, fileName + "*.png", SearchOption.AllDirectories);

            if (backFile.Length <= 0)
            {
                return;
            }

            mgr.Load(backFile[0], standcharapriority);
        }
    }

    /// <summary>
    /// ダイアログ周り
    /// </summary>
    public void DialogSprites()
    {
        ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

        if (mgr.CheckUigisSpriteBinFile())
        {
            GetUigisSprite(commonPath);
        }
        else
        {
            // Loose mode reads only the top level of the common folder, so its backlog subfolder
            // is not included here.
            string[] uigisFileArray = Directory.GetFiles(Application.streamingAssetsPath + commonPath, "*.png");
            string[] uigisXmlArray = Directory.GetFiles(Application.streamingAssetsPath + commonPath, "*.xml");
            mgr.Load(uigisFileArray, uigisXmlArray, 0);
        }
    }
    #endregion 各種スプライト

}
