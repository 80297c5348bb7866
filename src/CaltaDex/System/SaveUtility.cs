/*
 * Writes encrypted save data: numbered slots, rotating quick saves and one fixed user data file.
 * SaveDataPath builds the save folder once from system.ini and caches it in ProductName; it reads
 * the ini out of the packed system.bin through the system.idx index, or from the loose streaming
 * assets copy. Slot saves and quick saves both go through SaveCommon. SaveCommon shrinks a
 * thumbnail taken from the current CG thumbnail or from the last ScreenshotCapture image, bundles
 * it with the command manager state and the current time, and hands it to DataEncrypt.Pack. The
 * user data saves pack the command managers' reading, save/load and gallery objects together with
 * a config object.
 */
using UnityEngine;
using System.IO;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using CaltaDex.UI;

namespace CaltaDex.System
{
    /// <summary>
    /// セーブユーティリティ
    /// </summary>
    public static class SaveUtility
    {
        /// <summary>
        /// システムファイルのバイナリチェックを行う
        /// </summary>
        /// <returns>ファイルの有無</returns>
        private static bool CheckBinFile()
        {
            // Only the presence of the packed system file is tested; SaveDataPath uses the result
            // to choose between the packed ini and the loose system/system.ini.
            string path = Application.streamingAssetsPath + @"/system.bin";
            var existsFile = new FileInfo(path);
            return existsFile.Exists;
        }

        /// <summary>
        /// プロジェクト毎の情報の読み込みセーブデータ保存フォルダの取得
        /// </summary>
        public static string SaveDataPath
        {
            get
            {
                // ProductName doubles as the cache: the ini is read only while it is still empty,
                // so every later call returns the path built the first time.
                if (ProductName == string.Empty)
                {
                    //設定情報の読み込み
                    iniFileLoader fileLoader = new iniFileLoader();

                    if (CheckBinFile())
                    {
                        DataEncrypt dataEncrypt = new DataEncrypt();

                        //インデックスファイルからファイルリストを取得
                        List<PackInfo> packInfoList = new List<PackInfo>();
                        string idxpath = Application.streamingAssetsPath + @"/system.idx";

                        // Without the index file, packInfoList stays empty and no system.ini entry
                        // can be found, so system.bin is only usable together with system.idx.
                        if (File.Exists(idxpath))
                        {
                            dataEncrypt.DecryptPackInfo(idxpath, out packInfoList);
                        }

                        //バイナリファイルの中身を取り出す
                        string iniFileName = string.Empty;
                        byte[] iniFileData = null;

                        string binpath = Application.streamingAssetsPath + @"/system.bin";
                        // Takes the first index entry whose name contains system.ini; its index
                        // and size locate the ini's bytes inside system.bin.
                        PackInfo iniFileInfo = packInfoList.Find(x => x.fileName.Contains("system.ini"));
                        dataEncrypt.DecryptBinFile(binpath, iniFileInfo.index, iniFileInfo.size, out iniFileData);

                        const string dir = @"/";
                        string[] spriteName = iniFileInfo.fileName.Split(dir[0]);
                        iniFileName = spriteName[spriteName.Length - 1];
                        iniFileName = Application.temporaryCachePath + @"/" + iniFileName;

                        // Every zero byte is removed from the decrypted data before it is written,
                        // so none reaches the ini loader, including any inside the text itself.
                        iniFileData = iniFileData.Where(x => x != 0).ToArray();

                        using (FileStream fileStream = new FileStream(iniFileName, FileMode.Create, FileAccess.Write))
                        {
                            using (BinaryWriter binWriter = new BinaryWriter(fileStream))
                            {
                                binWriter.Write(iniFileData);
                            }
                        }

                        // The loader opens the temporary copy, which is deleted right after Open,
                        // so the profile values read below must already be held by the loader.
                        fileLoader.Open(iniFileName);
                        File.Delete(iniFileName);
                    }
                    else
                    {
                        fileLoader.Open(Application.streamingAssetsPath + @"/system/system.ini");
                    }

                    // The save folder is Documents/<Company>/<Product>/, built from the General
                    // section; the trailing slash lets callers append a file name directly.
                    string mydoc = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    string company = mydoc + "/" + fileLoader.GetProfileValue("General", "Company");
                    ProductName = company + "/" + fileLoader.GetProfileValue("General", "Product") + "/";
                }
                return ProductName;
            }
        }

        /// <summary>
        /// セーブデータの保存
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public static void Save(string filename)
        {
            // The slot number is both the file name suffix and the id given to SaveCommon, so
            // filename must be numeric: "7" becomes Save007.dat with id 7, and a non-numeric
            // string makes int.Parse throw FormatException.
            string renamefile = RenameSaveFileName("Save", filename);
            int id = int.Parse(filename);
            SaveCommon(renamefile, id);
        }

        /// <summary>
        /// セーブ処理の共通部分
        /// </summary>
        /// <param name="renamefile">リネームしたファイル名</param>
        /// <param name="num">セーブ番号（0～）(オート時は無し,クイック時は-1)</param>
        private static void SaveCommon(string renamefile, int num = -1)
        {
            //サムネイルサイズの設定を行う
            var xSize = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("sl_area_thumbnail").uigisareawidth;
            // Both thumbnail dimensions come from the sl_area_thumbnail UI entry and set the size
            // of the resized image stored in the save.
            var ySize = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("sl_area_thumbnail").uigisareaheight;

            //サムネイルの処理
            byte[] changeBinData = null;
            Bitmap bitmap = null;

            //画像名がある場合
            var cgname = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ThumbFile.ThumbFile.ThumbFileName;
            DataEncrypt dataEncrypt = new DataEncrypt();

            // A nonempty thumb file name from the command manager selects that CG's thumbnail;
            // otherwise the last captured screenshot is used.
            if (cgname != string.Empty)
            {
                const string dir = @"/gis/thumbs/";
                const string foldername = dir;
                string filepath = dir + cgname + ".png";
                // Requires a scene object named ResourceManager that carries this component.
                ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

                //bin有りの場合の読込み方を決める
                if (resourceManager.CheckGisSpriteBinFile())
                {
                    // Loading the thumbnail through LoadSprites fills spriteDataDic under the
                    // thumbs folder key; the list is read and then that key is removed from the
                    // dictionary.
                    LoadSprites sprites = new LoadSprites();
                    sprites.CGThumbnail(cgname);
                    SpriteData[] spiteDataList = resourceManager.spriteDataDic[foldername];
                    // Takes the first sprite in that folder whose file name contains cgname.
                    SpriteData spriteData = spiteDataList.ToList().Find(x => x.fileName.Contains(cgname));
                    resourceManager.spriteDataDic.Remove(foldername);
                    dataEncrypt.PngImageResize(spriteData.fileData, bitmap, out changeBinData, xSize, ySize);
                }
                else
                {
                    //画像を分割、縮小する
                    BinaryReader reader = new BinaryReader(new FileStream(Application.streamingAssetsPath + filepath, FileMode.Open, FileAccess.Read));
                    // Reads the whole PNG from streaming assets in one call; the cast to int
                    // limits this to files shorter than int.MaxValue bytes.
                    byte[] filedata = reader.ReadBytes((int)reader.BaseStream.Length);
                    dataEncrypt.PngImageResize(filedata, bitmap, out changeBinData, xSize, ySize);
                }
            }
            else
            {
                //画像を分割、縮小する
                byte[] screenshotData = ScreenshotCapture.Instance.GetScreenShotData();
                // GetScreenShotData returns null unless ScreenshotCapture.Capture ran earlier and
                // its coroutine has finished, so a capture must come before this save.
                dataEncrypt.PngImageResize(screenshotData, bitmap, out changeBinData, xSize, ySize);
            }

            //ロード用にページ番号などを登録しておく
            //引数がない場合は登録しない
            if (num != -1)
            {
                //現在のページ番号を取得する
                int pageNum = StatusManager.isSaveLoadCurrentPageNum;
                // Only slot saves get here: QuickSave omits num, so the default -1 skips this
                // step. Save stores its slot id together with the page currently shown on the
                // save/load screen.
                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.RegisterSaveLoadValue(num, pageNum, false);
            }

            //ファイル情報
            DateTime dt = DateTime.Now;

            //パック化セーブデータ
            PackSaveData packSaveData = new PackSaveData
                (
                    GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager,
                    new SaveVariableData(),
                    changeBinData,
                    dt,
                    new SaveListManager()
                );

            //セーブデータの暗号化
            dataEncrypt.Pack(renamefile, packSaveData);
        }

        /// <summary>
        /// クイックセーブ処理
        /// </summary>
        public static void QuickSave()
        {
            //ファイル削除の有無をチェックする
            string filename = string.Empty;

            // Picks the quick save number: below capacity a new file takes the next number, at
            // capacity a slot is reused in rotation, and a missing save folder starts at 1.
            try
            {
                string[] files = Directory.GetFiles(SaveDataPath, @"QuickSave*.dat");

                DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse Uigis = dataBaseHolder.GetUigis("sl_area_qsaveloadvalue");
                // Capacity is the product of the sl_area_qsaveloadvalue entry's two values, e.g. 1
                // and 3 give three quick save files.
                int slotmax = Uigis.uigismaxvalue * Uigis.uigisminvalue;

                //削除必要
                if (files.Length == slotmax)
                {
                    DateTime old = new DateTime();
                    int i = 1;
                    int count = 0;
                    // Finds the newest file by last write time; count ends as its 1-based position
                    // in the returned array plus one, which is the slot after it.
                    foreach (string name in files)
                    {
                        DateTime dt = File.GetLastWriteTime(name);
                        int result = dt.CompareTo(old); //比較
                        if (result > 0)
                        {
                            old = dt;
                            count = i + 1;
                        }
                        i++;
                    }

                    //上書き番号チェック
                    if (OverwriteNumber <= slotmax && OverwriteNumber != count)
                    {
                        // Follows the newest file unless OverwriteNumber already points past
                        // capacity. Example with three slots and QuickSave002 newest: count is 3,
                        // so slot 3 is written and OverwriteNumber becomes 4.
                        OverwriteNumber = count;
                    }

                    //最後一つ手前に戻ってしまっている場合
                    if (OverwriteNumber > slotmax)
                    {
                        // Wraps after the last slot: with QuickSave003 newest, count is 4, which
                        // exceeds 3 either directly or through the assignment above, so slot 1 is
                        // written and OverwriteNumber becomes 2.
                        OverwriteNumber = 1;
                    }

                    //上書き番号をセットする
                    filename = OverwriteNumber.ToString();

                    //ループを考慮して+1しておく
                    OverwriteNumber++;
                }
                //削除必要なし
                else
                {
                    //現状のファイル数+1とする
                    filename = (files.Length + 1).ToString();
                }
            }
            catch (DirectoryNotFoundException)
            {
                // No save folder yet means there are no quick saves, so the first slot is used.
                filename = "1";
            }

            // The stored name is QuickSave plus the padded number, e.g. QuickSave001.dat.
            string renamefile = RenameSaveFileName("QuickSave", filename);
            SaveCommon(renamefile);
        }

        /// <summary>
        /// セーブファイル名をbeforeStringをつけて暗号化する
        /// </summary>
        /// <param name="filetype">セーブファイルの種類</param>
        /// <param name="filename">ファイル名</param>
        /// <returns>セーブファイル名</returns>
        public static string RenameSaveFileName(string filetype, string filename)
        {
            // Pads the number to three digits with leading zeros: ("Save", "5") gives Save005.dat,
            // "12" gives Save012.dat, and longer numbers are kept whole, e.g. "1234" gives
            // Save1234.dat.
            string rename = filetype + filename.PadLeft(3, '0') + ".dat";
            return rename;
        }

        /// <summary>
        /// ユーザーセーブデータの保存
        /// </summary>
        /// <param name="isDataLock">ロック情報</param>
        public static void Save_UserSaveData(List<List<bool>> isDataLock)
        {
            // The command manager's reading, save/load and gallery objects are read once here;
            // these same instances are packed and then passed back through SetParam.
            SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
            SetSaveLoadValue saveLoad = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
            SetGalleryVisualReading visualReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading;
            SetGalleryEventReading eventReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading;
            SetGalleryMusicReading musicReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading;

            DataEncrypt dataEncrypt = new DataEncrypt();

            //パック化セーブデータ
            PackUserSaveData packUserSaveData = new PackUserSaveData
            (
                UserSaveData.UserConfig,
                readingLines,
                saveLoad,
                visualReading,
                eventReading,
                musicReading
            );

            // Every user data save in this class packs to this one fixed file name.
            dataEncrypt.Pack(UserSaveDataFileName, packUserSaveData);

            //各コマンドマネージャーに違うデータ群を入れてしまわないように一度読み込み直す
            UserSaveData.SetParam(UserSaveData.UserConfig, readingLines, saveLoad, visualReading, eventReading, musicReading);
            return;
        }

        /// <summary>
        /// ユーザーセーブデータの保存
        /// </summary>
        public static void Save_UserSaveData()
        {
            // Same steps as the overload above, with the current UserSaveData.UserConfig as the
            // packed config.
            SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
            SetSaveLoadValue saveLoad = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
            SetGalleryVisualReading visualReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading;
            SetGalleryEventReading eventReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading;
            SetGalleryMusicReading musicReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading;

            DataEncrypt dataEncrypt = new DataEncrypt();
            //パック化セーブデータ
            PackUserSaveData packUserSaveData = new PackUserSaveData
            (
                UserSaveData.UserConfig,
                readingLines,
                saveLoad,
                visualReading,
                eventReading,
                musicReading
            );
            dataEncrypt.Pack(UserSaveDataFileName, packUserSaveData);

            //各コマンドマネージャーに違うデータ群を入れてしまわないように一度読み込み直す
            UserSaveData.SetParam(UserSaveData.UserConfig, readingLines, saveLoad, visualReading, eventReading, musicReading);
            return;
        }

        /// <summary>
        /// ユーザーセーブデータの保存
        /// </summary>
        public static void Save_UserConfigData(UserConfigData userConfigData)
        {
            // Same sequence, except that the packed config is the given userConfigData; SetParam
            // afterwards still receives UserSaveData.UserConfig.
            SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
            SetSaveLoadValue saveLoad = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
            SetGalleryVisualReading visualReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading;
            SetGalleryEventReading eventReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading;
            SetGalleryMusicReading musicReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading;

            DataEncrypt dataEncrypt = new DataEncrypt();
            //パック化セーブデータ
            PackUserSaveData packUserSaveData = new PackUserSaveData
            (
                userConfigData,
                readingLines,
                saveLoad,
                visualReading,
                eventReading,
                musicReading
            );

            dataEncrypt.Pack(UserSaveDataFileName, packUserSaveData);

            //各コマンドマネージャーに違うデータ群を入れてしまわないように一度読み込み直す
            UserSaveData.SetParam(UserSaveData.UserConfig, readingLines, saveLoad, visualReading, eventReading, musicReading);
            return;
        }

        /// <summary>
        /// Fixed name shared by all three user data save methods.
        /// </summary>
        public static readonly string UserSaveDataFileName = "UserSaveData.dat";

        /// <summary>上書き対象ファイルの番号</summary>
        private static int OverwriteNumber = 1;

        /// <summary>プログラム名</summary>
        private static string ProductName = string.Empty;
    }
}
