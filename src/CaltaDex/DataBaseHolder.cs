/*
 * Builds in-memory lookup tables for music, title BGM, sound test, replay, gallery, system sound
 * and ambient sound data, all taken from a LoadDatabase component, and answers lookups and flag
 * updates against them. Init runs the whole setup once, and only on first start: the loader fills
 * its data, each list is copied into a table here, the loader is asked for visual and event
 * counts, the GameObject is kept across scene loads, and then the loader is told to clear. Most
 * Setup methods return at once if their table already exists, so later calls keep the first build.
 * SetupBgmMode has no such guard and rebuilds its table on every call. Several reads and writes
 * skip these tables and go straight to the loader's own collections.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace CaltaDex
{
    /// <summary>
    /// Bgmやアニメーションなどのモードデータベース管理クラス
    /// </summary>
    public class DataBaseHolder : MonoBehaviour
    {
        /// <summary>
        /// モードセットアップ用参照
        /// </summary>
        public LoadDatabase LoadDataBase;

        /// <summary>
        /// ミュージックボード一覧
        /// </summary>
        private Dictionary<bool, UiBgmSource> UiBgmTable = null;
        /// <summary>
        /// ギャラリー一覧
        /// </summary>
        private Dictionary<string, UiVisualList> UiVisualTable = null;
        /// <summary>
        /// リプレイ一覧
        /// </summary>
        private Dictionary<string, UiEventList> UiEventTable = null;
        /// <summary>
        /// BGMモード一覧
        /// </summary>
        private Dictionary<string, UiMusicList> UiMusicTable = null;

        /// <summary>
        /// システム音データベース名用参照
        /// </summary>
        public Dictionary<string, System_SE> SystemSeTable { get; set; }
        /// <summary>
        /// 効果音データベース名用参照
        /// </summary>
        /// <value>The ambient se table.</value>
        public Dictionary<string, Ambientse> AmbientSeTable { get; set; }

        /// <summary>
        /// Filled once by SetupSoundTest. While it stays empty, GetSoundTest returns null.
        /// </summary>
        private List<UiSoundTest> UiSoundTestList = new List<UiSoundTest>();

        /// <summary>
        /// イージングデータベース名用参照
        /// </summary>
        private Dictionary<string, Easing> EasingTable { get; set; }

        /// <summary>
        /// Prepares every table except easing. SetupEasing has to be called separately before
        /// GetEasing can be used.
        /// </summary>
        public void Init()
        {
            // On any start other than the first, nothing is rebuilt, and the tables from the first
            // run stay in use.
            if (StatusManager.isFirstStart == false)
            {
                return;
            }

            // If no loader was assigned in the inspector, one is added to this GameObject, so the
            // steps below always have a loader to read from.
            if (LoadDataBase == null)
            {
                LoadDataBase = gameObject.AddComponent<LoadDatabase>();
            }

            // The loader has to fill its data before any Setup method runs, because each of them
            // copies from the loader's getters.
            LoadDataBase.SetDBDatas();
            SetupBgmMode();
            SetupTitleBgm();
            SetupSoundTest();
            SetupReplayMode();
            SetupVisualMode();
            SetupSystemSe();
            SetupAmbientSe();
            // The count calls come after the tables are built and before DataClear, while the
            // loader still holds its data.
            LoadDataBase.GetVisualCount();
            LoadDataBase.GetEventCount();
            // Unity keeps this GameObject alive across scene loads, so the tables built here last
            // for the whole session.
            DontDestroyOnLoad(gameObject);
            // Called last, after every table here has copied what it needs from the loader.
            LoadDataBase.DataClear();
        }

        /// <summary>
        /// トイストテスト用ボイスを取得する
        /// </summary>
        /// <returns>The voice test.</returns>
        /// <param name="voiceGroupValue">Voice group value.</param>
        public UiVoiceTest[] GetVoiceTest(int voiceGroupValue)
        {
            // Voice rows for the group supply the path key and the file-name prefix. Rows from the
            // loader's Uigis dictionary supply the starting number and how many samples to make.
            Avgchar[] voiceList = LoadDataBase.GetAvgChar(voiceGroupValue);

            List<UiDataSourse> uigisList = new List<UiDataSourse>();
            uigisList.AddRange(LoadDataBase.UigisDic.Values);
            // Only rows that have a nonzero sample number and belong to the requested group are
            // kept.
            uigisList.RemoveAll(x => x.voicesamplenumber == 0);
            uigisList.RemoveAll(
                x => x.voicegroupvalue != voiceGroupValue
            );

            // First() throws InvalidOperationException when either filtered list is empty, so the
            // group must have at least one voice row and at least one matching Uigis row.
            string root = LoadDataBase.GetRootPath(voiceList.First().voice_path).root_path;
            int sample = uigisList.First().voicesamplenumber;
            int sampleNum = uigisList.First().voicesamplevalue;
            string identity = voiceList.First().identity_value;

            //足りない部分をシステムが補完する
            //ボイスのサンプル数を取得する（命名規則から算出）

            List<UiVoiceTest> selectVoiceList = new List<UiVoiceTest>();
            for (int index = 0; index < sampleNum; index++)
            {
                // Each name is the prefix followed by a four-digit, zero-padded number. For
                // example, with sample 12, sampleNum 3 and prefix "abc", the names are abc0012,
                // abc0013 and abc0014. If sampleNum is zero or less, the result is an empty array.
                selectVoiceList.Add(new UiVoiceTest(voiceGroupValue, root, identity + string.Format("{0:D4}", (sample + index))));
            }

            UiVoiceTest[] returnDate = selectVoiceList.ToArray();
            return returnDate;
        }

        /// <summary>
        /// UIを設置する前にどんなデータでセットアップするか決める
        /// </summary>
        /// <returns>The dhuigis database.</returns>
        /// <param name="taskName">Task name.</param>
        public UiDataSourse GetUigis(string taskname)
        {
            return LoadDataBase.GetUigis(taskname);
        }

        /// <summary>
        /// IniSettingの取得を取得
        /// </summary>
        /// <returns>The ini setting.</returns>
        /// <param name="taskname">Taskname.</param>
        public IniSetting GetIniSetting(string taskname)
        {
            return LoadDataBase.GetIniSetting(taskname);
        }

        /// <summary>
        /// ダイアログのMsgを取得
        /// </summary>
        /// <returns>The dialog message.</returns>
        /// <param name="taskname">Taskname.</param>
        public Dialog_msg GetDialogMsg(string taskname)
        {
            return LoadDataBase.GetDialogMsg(taskname);
        }

        /// <summary>
        /// フォント情報を取得
        /// </summary>
        /// <returns>The font setting.</returns>
        /// <param name="taskname">Taskname.</param>
        public FontSetting GetFontSetting(string taskname)
        {
            return LoadDataBase.GetFontSetting(taskname);
        }

        /// <summary>
        /// デバッグ実行を起動時に実行するのでsetupを走らせる
        /// あくまでもデバッグ用！
        /// </summary>
        /// <returns>The setup.</returns>
        public void DebugSetup()
        {
            // Rebuilds only the music, title BGM, sound test, replay and gallery data. Unlike
            // Init, it does not check first start, add a missing loader, or set up system and
            // ambient sounds, so LoadDataBase must already be assigned.
            LoadDataBase.SetDBDatas();
            SetupBgmMode();
            SetupTitleBgm();
            SetupSoundTest();
            SetupReplayMode();
            SetupVisualMode();
        }

        /// <summary>
        /// ミュージックボードを新規でセットアップする
        /// </summary>
        /// <returns>The bgm mode.</returns>
        public void SetupBgmMode()
        {
            // Every call replaces the table with a fresh one from the loader. That resets any
            // galleryReadingFlag set earlier through SetBgmRedingFlag.
            List<UiMusicList> uiMusicList = new List<UiMusicList>();
            uiMusicList.AddRange(LoadDataBase.GetUiMusic());

            if (UiMusicTable == null)
            {
                UiMusicTable = new Dictionary<string, UiMusicList>();
            }

            // ToDictionary throws ArgumentException if two entries share a bgmName.
            UiMusicTable = uiMusicList.ToDictionary(uiMusic => uiMusic.bgmName); //リストをディクショナリー化
        }

        /// <summary>
        /// ループ再生用シーンの設定をセットアップ
        /// </summary>
        public void SetupTitleBgm()
        {
            // Built once. Later calls keep the first table.
            if (UiBgmTable != null)
            {
                return;
            }
            UiBgmTable = new Dictionary<bool, UiBgmSource>();

            List<UiBgmSource> uiBgmSourse = new List<UiBgmSource>();
            uiBgmSourse.AddRange(LoadDataBase.GetUiBgm());
            // The key is a bool, so the table holds at most two sources, one for true and one for
            // false. A second source with the same flag value makes ToDictionary throw.
            UiBgmTable = uiBgmSourse.ToDictionary(uibgm => uibgm.bgmistiltecall);
        }

        /// <summary>
        /// サウンドテストからBGMとVoiceを設定する
        /// </summary>
        public void SetupSoundTest()
        {
            // A non-empty list counts as already set up. Calling this again does not add the
            // loader's entries a second time.
            if (UiSoundTestList.Count != 0)
            {
                return;
            }
            UiSoundTestList.AddRange(LoadDataBase.GetSoundTest());
        }

        /// <summary>
        /// リプレイ用シーンの設定をセットアップ
        /// </summary>
        public void SetupReplayMode()
        {
            List<UiEventList> uiGallerySourse = new List<UiEventList>();
            uiGallerySourse.AddRange(LoadDataBase.GetUiEvent());
            // The loader's list is read before this check, but it is only stored when no table
            // exists yet.
            if (UiEventTable != null)
            {
                return;
            }
            UiEventTable = new Dictionary<string, UiEventList>();

            // eventLabelName must be unique across entries, or ToDictionary throws
            // ArgumentException.
            UiEventTable = uiGallerySourse.ToDictionary(uiEvent => uiEvent.eventLabelName);
        }

        /// <summary>
        /// ギャラリー用シーンの設定をセットアップ
        /// </summary>
        public void SetupVisualMode()
        {
            List<UiVisualList> uiGallerySourse = new List<UiVisualList>();
            uiGallerySourse.AddRange(LoadDataBase.GetUiVisual());
            if (UiVisualTable != null)
            {
                return;
            }
            UiVisualTable = new Dictionary<string, UiVisualList>();

            // visualImageName must be unique across entries, or ToDictionary throws
            // ArgumentException.
            UiVisualTable = uiGallerySourse.ToDictionary(uiVisual => uiVisual.visualImageName);
        }

        /// <summary>
        /// システム音用シーンの設定をセットアップ
        /// </summary>
        public void SetupSystemSe()
        {
            List<System_SE> systemSe = new List<System_SE>();
            systemSe.AddRange(LoadDataBase.GetSystemSe());
            if (SystemSeTable != null)
            {
                return;
            }
            SystemSeTable = new Dictionary<string, System_SE>();

            // Unlike the other tables, duplicate file_name values do not throw here. The first
            // entry with a given name is kept and later ones are skipped.
            foreach (System_SE se in systemSe)
            {
                if (!SystemSeTable.ContainsKey(se.file_name))
                {
                    SystemSeTable.Add(se.file_name, se);
                }
            }
        }

        /// <summary>
        /// 効果音用シーンの設定をセットアップ
        /// </summary>
        public void SetupAmbientSe()
        {
            List<Ambientse> ambientSe = new List<Ambientse>();
            ambientSe.AddRange(LoadDataBase.GetAmbientSe());
            if (AmbientSeTable != null)
            {
                return;
            }
            AmbientSeTable = new Dictionary<string, Ambientse>();

            // file_name must be unique across ambient entries, or ToDictionary throws
            // ArgumentException.
            AmbientSeTable = ambientSe.ToDictionary(ambSe => ambSe.file_name); //リストをディクショナリー化
        }

        public void SetupVoice()
        {
        }

        /// <summary>
        /// イージングの設定をセットアップ
        /// </summary>
        public void SetupEasing()
        {
            // Neither Init nor DebugSetup calls this. Until it runs, EasingTable stays null.
            List<Easing> easing = new List<Easing>();
            easing.AddRange(LoadDataBase.GetEasing());
            if (EasingTable != null)
            {
                return;
            }
            EasingTable = new Dictionary<string, Easing>();

            // easingName must be unique, or ToDictionary throws ArgumentException.
            EasingTable = easing.ToDictionary(easing1 => easing1.easingName); //リストをディクショナリー化
        }

        /// <summary>
        /// タイトル用のBGMを取得
        /// </summary>
        /// <returns>The title bgm.</returns>
        public UiBgmSource GetTitleBgm()
        {
            // Returns the source whose bgmistiltecall is true, or null if there is none.
            // SetupTitleBgm must have run first, because the table starts out null.
            if (!UiBgmTable.ContainsKey(true))
            {
                return null;
            }
            else
            {
                return UiBgmTable[true];
            }
        }

        /// <summary>
        /// 検証モード用のサウンド取得処理
        /// </summary>
        /// <returns>The sound test.</returns>
        /// <param name="list">List.</param>
        public UiSoundTest[] GetSoundTest(SoundTableType type, int sampleValue=1)
        {
            
            List<UiSoundTest> returnList = new List<UiSoundTest>();

            // A list that was never filled gives null. A filled list with no matching entries
            // gives an empty array.
            if (UiSoundTestList.Count == 0)
            {
                return null;
            }
            
            for (int index = 0; index < UiSoundTestList.Count; index++)
            {
                // An entry is returned only if both its sampleValue and its type match. With the
                // default sampleValue of 1, only first-sample entries of the given type are
                // returned.
                if (UiSoundTestList[index].sampleValue != sampleValue)
                {
                    continue;
                }
                
                if (UiSoundTestList[index].type != type)
                {
                    continue;
                }
                returnList.Add(UiSoundTestList[index]);
            }

            UiSoundTest[] returnArray = returnList.ToArray();
            return returnArray;
        }

        /// <summary>
        /// AVGDataSourseから
        ///
        /// Initialvalueの参照
        /// </summary>
        /// <returns>The initial value.</returns>
        /// <param name="taskName">Task name.</param>
        public int GetInitialValue(string taskName)
        {
            // Looks the task up through GetUigis and returns its uigisinitialvalue field
            // unchanged.
            var dhuigis = GetUigis(taskName);
            int returnValue = dhuigis.uigisinitialvalue;
            return returnValue;
        }

        /// <summary>
        /// Visual用のファイルネームからギャラリー情報を取得
        /// </summary>
        /// <returns>The visual mode.</returns>
        /// <param name="keyName">Key name.</param>
        public UiVisualList GetVisualMode(string imageName)
        {
            // Returns null for an unknown image name and does not log.
            if (!UiVisualTable.ContainsKey(imageName))
            {
                return null;
            }
            return UiVisualTable[imageName];
        }

        /// <summary>
        /// Visual中に再びギャラリー画面を開かれた場合に再生中フラグを参照するのに使う
        /// </summary>
        /// <returns>The visual reding flag.</returns>
        /// <param name="keyName">Key name.</param>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public void SetVisualRedingFlag(string imageName, bool flag)
        {
            if (!UiVisualTable.ContainsKey(imageName))
            {
                return;
            }
            // The table is used only to check the name. The flag is written to the loader's
            // LoadVisualList entry with the same visualImageName, not to the table's object.
            int index = LoadDataBase.LoadVisualList.ToList().FindIndex(x => x.visualImageName == imageName);

            LoadDataBase.LoadVisualList[index].galleryReadingFlag = flag;
        }

        /// <summary>
        /// Visual用
        /// 再生回数の情報を更新する
        /// </summary>
        /// <param name="charaValue">Chara value.</param>
        /// <param name="viewNumber">View number.</param>
        /// <param name="viewingCount">Viewing count.</param>
        public void SetVisuslingCount(int charaValue, int viewNumber, int viewingCount)
        {
            // Narrows the loader's visual counts to one character, then looks for the entry with
            // the given view number.
            var chartSelectList = LoadDataBase.LoadVisualCount.FindAll(x => x.countCharaValue == charaValue);
            if (chartSelectList == null)
            {
                return;
            }

            // For example, with charaValue 2, viewNumber 5 and viewingCount 3, the entry with
            // countCharaValue 2 and countViewValue 5 is found by index in LoadVisualCount, and its
            // countViewingValue is set to 3.
            UiVisualCount date = chartSelectList.Find(x => x.countViewValue == viewNumber);
            var countranking = LoadDataBase.LoadVisualCount.FindIndex(x => x.countCharaValue == date.countCharaValue && x.countViewValue == date.countViewValue);
            LoadDataBase.LoadVisualCount[countranking].countViewingValue = viewingCount;
        }

        /// <summary>
        /// Replayを取得
        /// </summary>
        /// <returns>The replay mode.</returns>
        /// <param name="keyName">Key name.</param>
        public UiEventList GetReplayMode(string labelName)
        {
            // Returns null for an unknown label and does not log.
            if (!UiEventTable.ContainsKey(labelName))
            {
                return null;
            }
            return UiEventTable[labelName];
        }

        /// <summary>
        /// ReplayModeのflag参照を変える
        /// </summary>
        /// <returns>The replay reding flag.</returns>
        /// <param name="keyName">Key name.</param>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public void SetReplayRedingFlag(string keyName, bool flag)
        {
            if (!UiEventTable.ContainsKey(keyName))
            {
                return;
            }
            // Like the visual version, this writes to the loader's event list. The flag argument
            // is stored as given.
            int index = LoadDataBase.LoadEventList.ToList().FindIndex(x => x.eventLabelName == keyName);

            LoadDataBase.LoadEventList[index].galleryReadingFlag = flag;
        }

        /// <summary>
        /// BgmModeの取得
        /// </summary>
        /// <returns>The bgm mode.</returns>
        /// <param name="keyName">Key name.</param>
        public UiMusicList GetBgmMode(string columnName)
        {
            // A missing name is logged as an error and null is returned, so callers have to handle
            // null.
            if (!UiMusicTable.ContainsKey(columnName))
            {
                Debug.LogError("Bgm名と一致するものが見つかりませんでした。");
                return null;
            }
            else
            {
                return UiMusicTable[columnName];
            }
        }

        /// <summary>
        /// 再生中の参照に使う
        /// 生成時に値をいれることも、元データの変動を追うこともできる
        /// </summary>
        /// <returns>The bgm reding flag.</returns>
        /// <param name="keyName">Key name.</param>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public void SetBgmRedingFlag(string keyName, bool flag)
        {
            if (!UiMusicTable.ContainsKey(keyName))
            {
                return;
            }
            // Changes the table's object directly. This is the flag that GetBgmReading filters on,
            // and it is reset whenever SetupBgmMode rebuilds the table.
            UiMusicTable[keyName].galleryReadingFlag = flag;
        }

        /// <summary>
        /// タイトルバックに再生するBGMを探す
        /// </summary>
        /// <returns>The title bgm mode.</returns>
        public UiMusicList[] GetBgmReading()
        {
            List<UiMusicList> returnList = new List<UiMusicList>();

            // Collects every music entry whose galleryReadingFlag is set. The order follows the
            // dictionary's enumeration, and if nothing is flagged the array is empty.
            foreach (string key in UiMusicTable.Keys)
            {
                if (!UiMusicTable[key].galleryReadingFlag)
                {
                    continue;
                }

                returnList.Add(UiMusicTable[key]);
            }

            UiMusicList[] returnArray = returnList.ToArray();
            return returnArray;
        }


        /// <summary>
        /// BGM一覧をすべて返す
        /// </summary>
        public UiMusicList[] GetUiMusicArray()
        {
            // Gives a snapshot array of every music entry. Changing the array does not change the
            // table, but its elements are the same objects the table holds.
            UiMusicList[] returnArray = UiMusicTable.Values.ToArray();


            return returnArray;
        }

        /// <summary>
        /// ギャラリー解放数カウントを返す
        /// </summary>
        /// <returns>The gallery count.</returns>
        public UiGalleryCount GetGalleryCount()
        {
            // Passes the loader's result through and logs it before returning it.
            UiGalleryCount returnCount = LoadDataBase.GetGalleryCount();
            Debug.Log(returnCount);
            return returnCount;
        }

        /// <summary>
        /// SoundEffectの取得（名前で）
        /// </summary>
        /// <returns>The sound effect.</returns>
        /// <param name="soundEffectName">Sound effect name.</param>
        public SoundEffect GetSoundEffect(string soundEffectName)
        {
            // A new dictionary keyed by name is built from the loader on every call. ToDictionary
            // throws if two sound effects share a name.
            List<SoundEffect> se = new List<SoundEffect>();
            se.AddRange(LoadDataBase.GetSoundEffect());

            Dictionary<string, SoundEffect> soundEffectSource = new Dictionary<string, SoundEffect>();
            soundEffectSource = se.ToDictionary(se1 => se1.name); //リストをディクショナリー化

            if (!soundEffectSource.ContainsKey(soundEffectName))
            {
                Debug.LogError("SoundEffect名と一致するものが見つかりませんでした。");
                return null;
            }
            else
            {
                return soundEffectSource[soundEffectName];
            }
        }


        /// <summary>
        /// SoundEffectの取得（Fileネームで）
        /// </summary>
        /// <returns>The sound effect.</returns>
        /// <param name="soundEffectName">Sound effect name.</param>
        public SoundEffect GetSoundEffectDB(string soundEffectName)
        {
            List<SoundEffect> se = new List<SoundEffect>();
            se.AddRange(LoadDataBase.GetSoundEffect());

            Dictionary<string, SoundEffect> soundEffectSource = new Dictionary<string, SoundEffect>();

            // Same as GetSoundEffect, except the key is file_name instead of name. Duplicate file
            // names throw.
            soundEffectSource = se.ToDictionary(se1 => se1.file_name);

            if (!soundEffectSource.ContainsKey(soundEffectName))
            {
                Debug.LogError("SoundEffect名と一致するものが見つかりませんでした。");
                return null;
            }
            else
            {
                return soundEffectSource[soundEffectName];
            }
        }

        /// <summary>
        /// システム音用の
        /// 擬音を取り出す
        /// </summary>
        /// <returns>The sys se.</returns>
        /// <param name="keyName">Key name.</param>
        public System_SE GetSysSe(string systemSeName)
        {
            // Looks in the table SetupSystemSe built, where the first entry for each file_name
            // wins. A missing name is logged as an error.
            if (!SystemSeTable.ContainsKey(systemSeName))
            {
                Debug.LogError("systemSe名と一致するものが見つかりませんでした。");
                return null;
            }
            else
            {
                return SystemSeTable[systemSeName];
            }
        }

        /// <summary>
        /// システム音用の
        /// 擬音を取り出す
        /// </summary>
        /// <returns>The sys se.</returns>
        /// <param name="keyName">Key name.</param>
        public System_SE GetSysSEDB(string systemSeName)
        {
            System_SE returnData = null;
            // Reads the loader's systemseDic directly instead of this holder's table. A missing
            // name returns null without logging.
            if (LoadDataBase.systemseDic.ContainsKey(systemSeName))
            { 
                return LoadDataBase.systemseDic[systemSeName];
            }
            
            return returnData;
        }

        /// <summary>
        /// 心境変化用の
        /// 擬音を取り出す
        /// </summary>
        /// <returns>The holo se.</returns>
        /// <param name="ambientSeName">Ambient se name.</param>
        public Ambientse GetAmbSe(string ambientSeName)
        {
            // A missing name is logged as an error and null is returned.
            if (!AmbientSeTable.ContainsKey(ambientSeName))
            {
                Debug.LogError("ambientSe名と一致するものが見つかりませんでした。");
                return null;
            }
            else
            {
                return AmbientSeTable[ambientSeName];
            }
        }

        public void GetVoice()
        {
        }

        /// <summary>
        /// イージング情報を取り出す
        /// </summary>
        /// <returns>The easting.</returns>
        /// <param name="keyName">Key name.</param>
        public Easing GetEasing(string easingName)
        {
            // Returns null for an unknown name. EasingTable has to be built by SetupEasing first.
            if (!EasingTable.ContainsKey(easingName))
            {
                return null;
            }
            else
            {
                return EasingTable[easingName];
            }
        }
    }
}
