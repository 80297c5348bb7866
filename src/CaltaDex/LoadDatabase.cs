using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.UI;

namespace CaltaDex
{
    /// <summary>
    /// データベース読み込みクラス
    /// Reads the game's tables from StreamingAssets/db (one JSON array per table, one object per
    /// row) and answers the lookups of the screens. DataBaseHolder adds it and calls SetDBDatas.
    /// </summary>
    public class LoadDatabase : MonoBehaviour
    {
        /// <summary>
        /// Folder of the table files under StreamingAssets.
        /// </summary>
        private const string DatabaseDirectory = "/db/";

        /// <summary>
        /// Rows are objects whose keys are the row classes' field names.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        #region テーブル

        /// <summary>
        /// キャラクター一覧
        /// </summary>
        public Avgchar[] LoadAvgchar;

        /// <summary>
        /// 立ち絵一覧
        /// </summary>
        public CharaData[] LoadCharaData;

        /// <summary>
        /// 背景一覧
        /// </summary>
        public BackGround[] LoadBackGround;

        /// <summary>
        /// CGモード一覧
        /// </summary>
        public CgMode[] LoadCgMode;

        /// <summary>
        /// リプレイモード一覧
        /// </summary>
        public RpMode[] LoadRpMode;

        /// <summary>
        /// BGMモード一覧
        /// </summary>
        public BgmMode[] LoadBgmMode;

        /// <summary>
        /// ギャラリー一覧, one entry per CG mode row in the same order.
        /// </summary>
        public UiVisualList[] LoadVisualList;

        /// <summary>
        /// リプレイ一覧, one entry per replay mode row in the same order.
        /// </summary>
        public UiEventList[] LoadEventList;

        /// <summary>
        /// ギャラリー閲覧数, rebuilt by GetVisualCount.
        /// </summary>
        public List<UiVisualCount> LoadVisualCount = new List<UiVisualCount>();

        /// <summary>
        /// 背景, keyed by name.
        /// </summary>
        public Dictionary<string, BackGround> backGroundTable;

        /// <summary>
        /// CGモード, keyed by image name.
        /// </summary>
        public Dictionary<string, CgMode> cgModeTable;

        /// <summary>
        /// リプレイモード, keyed by label name.
        /// </summary>
        public Dictionary<string, RpMode> rpModeTable;

        /// <summary>
        /// BGMモード, keyed by file name.
        /// </summary>
        public Dictionary<string, BgmMode> bgmModeTable;

        /// <summary>
        /// UI配置, keyed by task name.
        /// </summary>
        public Dictionary<string, UiDataSourse> UigisDic;

        /// <summary>
        /// システム音, keyed by file name.
        /// </summary>
        public Dictionary<string, System_SE> systemseDic;

        private Dictionary<string, Uigis> uigisDataDic;
        private Dictionary<string, IniSetting> iniSettingDic;
        private Dictionary<string, Dialog_msg> dialogMsgDic;
        private Dictionary<string, FontSetting> fontSettingDic;
        private Body_parts[] bodyParts;
        private Face_parts[] faceParts;
        private Root_path[] rootPath;
        private SoundEffect[] soundEffect;
        private Effector[] effector;
        private Easing[] easing;

        // Read only by the Setup steps of DataBaseHolder.Init, which copy them; DataClear empties
        // them.
        private UiMusicList[] uiMusic;
        private UiBgmSource[] uiBgm;
        private UiSoundTest[] soundTest;
        private System_SE[] systemSe;
        private Ambientse[] ambientSe;

        #endregion

        /// <summary>
        /// 全テーブルを読み込む
        /// Reads every table again and rebuilds the lookups, so reading flags start false.
        /// </summary>
        public void SetDBDatas()
        {
            Uigis[] uigis = ReadTable<Uigis>("uigis");
            UigisDic = new Dictionary<string, UiDataSourse>();
            uigisDataDic = new Dictionary<string, Uigis>();
            foreach (Uigis row in uigis)
            {
                UigisDic.Add(row.task_name, new UiDataSourse(row));
                uigisDataDic.Add(row.task_name, row);
            }

            iniSettingDic = ReadTable<IniSetting>("inisetting").ToDictionary(x => x.task_name);
            dialogMsgDic = ReadTable<Dialog_msg>("dialog_msg").ToDictionary(x => x.task_name);
            fontSettingDic = ReadTable<FontSetting>("fontsetting").ToDictionary(x => x.task_name);

            LoadAvgchar = ReadTable<Avgchar>("avgchar");
            LoadCharaData = ReadTable<CharaData>("charadata");
            bodyParts = ReadTable<Body_parts>("body_parts");
            faceParts = ReadTable<Face_parts>("face_parts");
            rootPath = ReadTable<Root_path>("root_path");

            LoadBackGround = ReadTable<BackGround>("background");
            backGroundTable = LoadBackGround.ToDictionary(x => x.name);

            LoadCgMode = ReadTable<CgMode>("cgmode");
            cgModeTable = LoadCgMode.ToDictionary(x => x.image_name);
            LoadVisualList = LoadCgMode.Select(x => new UiVisualList(x)).ToArray();

            LoadRpMode = ReadTable<RpMode>("rpmode");
            rpModeTable = LoadRpMode.ToDictionary(x => x.label_name);
            LoadEventList = LoadRpMode.Select(x => new UiEventList(x)).ToArray();

            LoadBgmMode = ReadTable<BgmMode>("bgmmode");
            bgmModeTable = LoadBgmMode.ToDictionary(x => x.file_name);
            uiMusic = LoadBgmMode.Select(x => new UiMusicList(x)).ToArray();
            // Only the title track loops by itself on a screen.
            uiBgm = LoadBgmMode.Where(x => x.title_call == 1).Select(x => new UiBgmSource(x)).ToArray();

            soundEffect = ReadTable<SoundEffect>("soundeffect");
            systemSe = ReadTable<System_SE>("system_se");
            systemseDic = systemSe.ToDictionary(x => x.file_name);
            ambientSe = ReadTable<Ambientse>("ambientse");
            soundTest = ReadTable<UiSoundTest>("soundtest");
            effector = ReadTable<Effector>("effector");
            easing = ReadTable<Easing>("easing");
        }

        /// <summary>
        /// 読み込み済みデータの破棄
        /// Empties the lists that only DataBaseHolder's Setup steps read; the holder keeps its own
        /// copies. Everything the screens ask for later stays.
        /// </summary>
        public void DataClear()
        {
            uiMusic = new UiMusicList[0];
            uiBgm = new UiBgmSource[0];
            soundTest = new UiSoundTest[0];
            systemSe = new System_SE[0];
            ambientSe = new Ambientse[0];
        }

        /// <summary>
        /// One table file as an array of rows.
        /// </summary>
        private T[] ReadTable<T>(string tableName)
        {
            string path = Application.streamingAssetsPath + DatabaseDirectory + tableName + ".json";
            return JsonSerializer.Deserialize<T[]>(File.ReadAllText(path), JsonOptions);
        }

        #region 取得

        /// <summary>
        /// UI配置を取得; null when no row has the task name.
        /// </summary>
        public UiDataSourse GetUigis(string taskname)
        {
            if (!UigisDic.ContainsKey(taskname))
            {
                return null;
            }
            return UigisDic[taskname];
        }

        /// <summary>
        /// UI配置の元データを取得; null when no row has the task name.
        /// </summary>
        public Uigis GetUigisData(string taskname)
        {
            if (!uigisDataDic.ContainsKey(taskname))
            {
                return null;
            }
            return uigisDataDic[taskname];
        }

        /// <summary>
        /// 設定の初期値を取得; null when no row has the task name.
        /// </summary>
        public IniSetting GetIniSetting(string taskname)
        {
            if (!iniSettingDic.ContainsKey(taskname))
            {
                return null;
            }
            return iniSettingDic[taskname];
        }

        /// <summary>
        /// 設定の初期値をすべて取得, keyed by task name.
        /// </summary>
        public Dictionary<string, IniSetting> GetIniSettingDic()
        {
            return iniSettingDic;
        }

        /// <summary>
        /// ダイアログのメッセージを取得; null when no row has the task name.
        /// </summary>
        public Dialog_msg GetDialogMsg(string taskname)
        {
            if (!dialogMsgDic.ContainsKey(taskname))
            {
                return null;
            }
            return dialogMsgDic[taskname];
        }

        /// <summary>
        /// フォント情報を取得; null when the task has no font row.
        /// </summary>
        public FontSetting GetFontSetting(string taskname)
        {
            if (!fontSettingDic.ContainsKey(taskname))
            {
                return null;
            }
            return fontSettingDic[taskname];
        }

        /// <summary>
        /// 名前からキャラクターを取得; null when no character has the name.
        /// </summary>
        public Avgchar GetAvgchar(string name)
        {
            return LoadAvgchar.ToList().Find(x => x.name == name);
        }

        /// <summary>
        /// ボイスグループのキャラクターを取得, in table order.
        /// </summary>
        public Avgchar[] GetAvgChar(int voiceGroupValue)
        {
            return LoadAvgchar.Where(x => x.group_id == voiceGroupValue).ToArray();
        }

        /// <summary>
        /// 体パーツの位置を取得, by character name followed by file name; null when none.
        /// </summary>
        public Body_parts GetBodyParts(string name)
        {
            return bodyParts.ToList().Find(x => x.chara_name + x.file_name == name);
        }

        /// <summary>
        /// 顔パーツの位置を取得, by character name followed by file name; null when none.
        /// </summary>
        public Face_parts GetFaceParts(string name)
        {
            return faceParts.ToList().Find(x => x.chara_name + x.file_name == name);
        }

        /// <summary>
        /// 体パーツをすべて取得
        /// </summary>
        public Body_parts[] GetBodyParts()
        {
            return bodyParts;
        }

        /// <summary>
        /// 顔パーツをすべて取得
        /// </summary>
        public Face_parts[] GetFaceParts()
        {
            return faceParts;
        }

        /// <summary>
        /// ルートパスを取得; null when no row has the id.
        /// </summary>
        public Root_path GetRootPath(int id)
        {
            return rootPath.ToList().Find(x => x.id == id);
        }

        /// <summary>
        /// 効果音をすべて取得
        /// </summary>
        public SoundEffect[] GetSoundEffect()
        {
            return soundEffect;
        }

        /// <summary>
        /// システム音をすべて取得; empty after DataClear.
        /// </summary>
        public System_SE[] GetSystemSe()
        {
            return systemSe;
        }

        /// <summary>
        /// 環境音をすべて取得; empty after DataClear.
        /// </summary>
        public Ambientse[] GetAmbientSe()
        {
            return ambientSe;
        }

        /// <summary>
        /// サウンドテスト用の音をすべて取得; empty after DataClear.
        /// </summary>
        public UiSoundTest[] GetSoundTest()
        {
            return soundTest;
        }

        /// <summary>
        /// エフェクターを取得; null when no effect has the name.
        /// </summary>
        public Effector GetEffector(string effectName)
        {
            return effector.ToList().Find(x => x.name == effectName);
        }

        /// <summary>
        /// イージングをすべて取得
        /// </summary>
        public Easing[] GetEasing()
        {
            return easing;
        }

        /// <summary>
        /// ミュージックボード一覧を取得, in gallery order; empty after DataClear.
        /// </summary>
        public UiMusicList[] GetUiMusic()
        {
            return uiMusic;
        }

        /// <summary>
        /// ループ再生用のBGMを取得; empty after DataClear.
        /// </summary>
        public UiBgmSource[] GetUiBgm()
        {
            return uiBgm;
        }

        /// <summary>
        /// ギャラリー一覧を取得; the entries are those of LoadVisualList.
        /// </summary>
        public UiVisualList[] GetUiVisual()
        {
            return LoadVisualList;
        }

        /// <summary>
        /// リプレイ一覧を取得; the entries are those of LoadEventList.
        /// </summary>
        public UiEventList[] GetUiEvent()
        {
            return LoadEventList;
        }

        #endregion

        #region ギャラリー

        /// <summary>
        /// ギャラリー閲覧数を集計する
        /// Rebuilds LoadVisualCount: one count per character and panel, holding how many of the
        /// panel's pictures have been seen.
        /// </summary>
        public List<UiVisualCount> GetVisualCount()
        {
            LoadVisualCount = new List<UiVisualCount>();
            for (int index = 0; index < LoadCgMode.Length; index++)
            {
                CgMode cgMode = LoadCgMode[index];
                UiVisualCount count = LoadVisualCount.Find(x => x.countCharaValue == cgMode.chara_value && x.countViewValue == cgMode.view_value);
                if (count == null)
                {
                    count = new UiVisualCount(cgMode.chara_value, cgMode.view_value, 0);
                    LoadVisualCount.Add(count);
                }

                if (LoadVisualList[index].galleryReadingFlag)
                {
                    count.countViewingValue++;
                }
            }
            return LoadVisualCount;
        }

        /// <summary>
        /// 再生済みのイベント数を数える
        /// </summary>
        public int GetEventCount()
        {
            return LoadEventList.Count(x => x.galleryReadingFlag);
        }

        /// <summary>
        /// ギャラリーごとの総数を返す
        /// </summary>
        public UiGalleryCount GetGalleryCount()
        {
            UiGalleryCount galleryCount = new UiGalleryCount();
            galleryCount.countAllValue[(int)UiGalleryCount.CountType.Visual] = LoadCgMode.Length;
            galleryCount.countAllValue[(int)UiGalleryCount.CountType.Event] = LoadRpMode.Length;
            galleryCount.countAllValue[(int)UiGalleryCount.CountType.Music] = LoadBgmMode.Length;
            return galleryCount;
        }

        /// <summary>
        /// イベントギャラリーからシーンを再生する
        /// Starts the scene whose thumbnail has the given name in replay mode: the title BGM stops
        /// and the adventure scene opens at the scene's label.
        /// </summary>
        /// <param name="thumbnailName">Thumbnail file name of the scene.</param>
        /// <returns>The scene's replay mode row.</returns>
        public RpMode GetViewEvent(string thumbnailName)
        {
            RpMode rpMode = LoadRpMode.ToList().Find(x => x.thumbnail_image == thumbnailName);

            SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
            SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();

            // \RPEND ends the replay and returns to the title.
            GameManager.Instance.WrapperManager.ReplayModeWrapper.SetReplayMode(true);
            GameManager.Instance.AdvSystemCore.LoadScenarioFile(rpMode.file_name, rpMode.label_name, string.Empty, -1, false);
            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
            return rpMode;
        }

        #endregion
    }
}
