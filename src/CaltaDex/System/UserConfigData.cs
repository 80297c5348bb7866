/*
 * Holds the player's settings in four groups (text, system, sound and per-character voice) and
 * fills them from ini entries in the load database. The constructor creates the four group objects
 * empty. Initialize then looks up each key through GetIniSetting. It copies the entry's inisetflag
 * into a bool, and its inisetvalue into an int via int.Parse, or keeps it as a raw string for the
 * font colour. The voice group's character array exists only after Initialize, so Initialize must
 * run before anything reads VoiceChara.
 */
using UnityEngine;

namespace CaltaDex.System {
    /// <summary>
    /// ユーザーコンフィグデータ
    /// </summary>
    public class UserConfigData {

        /// <summary>
        /// テキスト設定
        /// </summary>
        public TextConfig Text { get; private set; }

        /// <summary>
        /// システム設定
        /// </summary>
        public SystemConfig System { get; private set; }

        /// <summary>
        /// サウンド設定
        /// </summary>
        public SoundConfig Sound { get; private set; }

        /// <summary>
        /// ボイス設定
        /// </summary>
        public VoiceConfig Voice { get; private set; }

        /// <summary>
        /// ESC,右クリックの動作（値はSystemConfig.EscRightActionに入る）
        /// </summary>
        public enum EscRightActionType { Popup, Log, Skip, Auto, UI, None }

        /// <summary>
        /// キャラクラーの人数
        /// </summary>
        public static int CharacterNum = 13;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserConfigData() {
            // The groups are created here so Initialize can assign their properties directly.
            // Until Initialize runs, every flag is false and every number 0, while FontColorValue
            // and VoiceChara are null.
            Text = new TextConfig();
            System = new SystemConfig();
            Sound = new SoundConfig();
            Voice = new VoiceConfig();
        }
        
        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize() {

            // The database is fetched through the GameManager singleton on every call. Initialize
            // therefore works only once GameManager.Instance, its AdvSystemCore and its
            // DatabaseHolder are set up, and each further call re-reads every value.
            LoadDatabase DataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;

            //コンフィグ テキスト項目
            Text.OpacityValue = int.Parse(DataBase.GetIniSetting("msg_windowopacity").inisetvalue);
            // isOpacity takes its flag from the msg_windowopacity entry; isFontColor and
            // FontColorValue both come from msg_readingfontcolor.
            Text.isOpacity = DataBase.GetIniSetting("msg_windowopacity").inisetflag;
            Text.isFontColor = DataBase.GetIniSetting("msg_readingfontcolor").inisetflag;
            Text.FontColorValue = DataBase.GetIniSetting("msg_readingfontcolor").inisetvalue;
            // int.Parse throws on a value that is not a plain integer string, which ends
            // Initialize at that line. Settings assigned above keep their new values and those
            // below keep their defaults.
            Text.MsgSpeedValue = int.Parse(DataBase.GetIniSetting("msg_speed").inisetvalue);
            Text.AutoSpeedValue = int.Parse(DataBase.GetIniSetting("msg_autospeed").inisetvalue);
            // The auto-continue, skip-continue and unread-skip settings read only the entry's
            // flag; the value part of these entries is not used.
            Text.isAutoContinue = DataBase.GetIniSetting("msg_autoselect").inisetflag;
            Text.isSkipContinue = DataBase.GetIniSetting("msg_skipselect").inisetflag;
            Text.isUnreadSkip = DataBase.GetIniSetting("msg_unreaad").inisetflag;
          
            //コンフィグ システム項目
            System.isFullScreen = DataBase.GetIniSetting("sys_screensize").inisetflag;
            System.isShowDialog = DataBase.GetIniSetting("sys_dialgbox").inisetflag;
            System.isShowReportMsg = DataBase.GetIniSetting("sys_reportmsg").inisetflag;
            System.isSaveEndReturn = DataBase.GetIniSetting("sys_saveend").inisetflag;
            // The right-click action stays an int. Read against EscRightActionType it counts from
            // 0, so 0 is Popup, 1 Log, 2 Skip, 3 Auto, 4 UI and 5 None.
            System.EscRightAction = int.Parse(DataBase.GetIniSetting("sys_rightclick").inisetvalue);
            System.isCursorTracking = DataBase.GetIniSetting("sys_tracking").inisetflag;
            System.isCursorHide = DataBase.GetIniSetting("sys_cursorhide").inisetflag;

            //コンフィグ
            Sound.isMasterVol = DataBase.GetIniSetting("vol_master").inisetflag;
            Sound.MasterVolValue = int.Parse(DataBase.GetIniSetting("vol_master").inisetvalue);
            Sound.isBgm = DataBase.GetIniSetting("vol_bgm").inisetflag;
            Sound.BgmValue = int.Parse(DataBase.GetIniSetting("vol_bgm").inisetvalue);
            Sound.isAmbient = DataBase.GetIniSetting("vol_ambient").inisetflag;
            Sound.AmbientValue = int.Parse(DataBase.GetIniSetting("vol_ambient").inisetvalue);
            Sound.isSoundEffect = DataBase.GetIniSetting("vol_soundeffect").inisetflag;
            Sound.SoundEffectValue = int.Parse(DataBase.GetIniSetting("vol_soundeffect").inisetvalue);
            Sound.isSystemSe = DataBase.GetIniSetting("vol_syseffect").inisetflag;
            Sound.SystemSeValue = int.Parse(DataBase.GetIniSetting("vol_syseffect").inisetvalue);
            Sound.isVoiceVol = DataBase.GetIniSetting("vol_voice").inisetflag;
            Sound.VoiceVolValue = int.Parse(DataBase.GetIniSetting("vol_voice").inisetvalue);
            Sound.isClickStop = DataBase.GetIniSetting("vol_clickstop").inisetflag;
            // The array length comes from the static, writable CharacterNum, so it sets how many
            // voc_chara keys are read. With the default 13 the array holds 13 entries, and each
            // call replaces any earlier array.
            Voice.VoiceChara = new VoiceConfig.VoiceCharaData[CharacterNum];
            
            // The loop follows the new array's own length, so it stays within the array just
            // created.
            for(int i=0; i<Voice.VoiceChara.Length; i++){
                // Keys are numbered from 1: index 0 reads voc_chara1 and index 12 reads
                // voc_chara13.
                int x = i + 1;
                Voice.VoiceChara[i] = new VoiceConfig.VoiceCharaData();
                Voice.VoiceChara[i].VoiceVolumeValue =  int.Parse(DataBase.GetIniSetting("voc_chara"+x).inisetvalue);
                // isVoiceTest and isVoiceOn both take the same entry's flag, so they always start
                // equal. VoiceGroupValue is not read here and stays 0.
                Voice.VoiceChara[i].isVoiceTest = DataBase.GetIniSetting("voc_chara"+x).inisetflag;
                Voice.VoiceChara[i].isVoiceOn = DataBase.GetIniSetting("voc_chara"+x).inisetflag;
            }
        }
        

    #region テキスト項目

        /// <summary>
        /// テキスト項目設定
        /// </summary>
        public class TextConfig {

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public TextConfig(){}

            /// <summary>
            /// テキスト表示ウインドウの透過度
            /// </summary>
            public bool isOpacity { get; set; }

            /// <summary>
            /// テキスト表示ウインドウの透過度の値
            /// </summary>
            public int OpacityValue { get; set; }

            /// <summary>
            /// テキスト表示スピードの値
            /// </summary>
            public int MsgSpeedValue { get; set; }

            /// <summary>
            /// オートメッセージスピードの値
            /// </summary>
            public int AutoSpeedValue { get; set; }

            /// <summary>
            /// 自動進行選択
            /// </summary>
            public bool isAutoContinue { get; set; }

            /// <summary>
            /// 早送り選択
            /// </summary>
            public bool isSkipContinue { get; set; }

            /// <summary>
            /// 未読文章を対象
            /// </summary>
            public bool isUnreadSkip { get; set; }
            
            /// <summary>
            /// フォントカラー
            /// </summary>
            public bool isFontColor { get; set; }

            /// <summary>
            /// Font colour value, kept as the unparsed inisetvalue string from
            /// msg_readingfontcolor.
            /// </summary>
            public string FontColorValue { get; set; }
        }

    #endregion

    #region システム項目

        /// <summary>
        /// システム項目
        /// </summary>
        public class SystemConfig {

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SystemConfig(){}

            /// <summary>
            /// 画面サイズ
            /// </summary>
            public bool isFullScreen { get; set; }

            /// <summary>
            /// 警告メッセージ表示
            /// </summary>
            public bool isShowReportMsg { get; set; }

            /// <summary>
            /// ダイアログボックス表示
            /// </summary>
            public bool isShowDialog { get; set; }

            /// <summary>
            /// セーブ終了時の戻り先
            /// </summary>
            public bool isSaveEndReturn { get; set; }

            /// <summary>
            /// ESC,右クリック設定
            /// </summary>
            public int EscRightAction { get; set; }
            
            /// <summary>
            /// UIカーソルの追従
            /// </summary>
            public bool isCursorTracking { get; set; }

            /// <summary>
            /// カーソルを隠す
            /// </summary>
            public bool isCursorHide { get; set; }
        }

    #endregion


    #region サウンド項目

        /// <summary>
        /// サウンド項目
        /// </summary>
        public class SoundConfig {

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SoundConfig(){}


            /// <summary>
            /// マスター音量
            /// </summary>
            public bool isMasterVol { get; set; }

            /// <summary>
            /// マスター音量の値
            /// </summary>
            public int MasterVolValue { get; set; }


            /// <summary>
            /// 効果音
            /// </summary>
            public bool isSoundEffect { get; set; }


            /// <summary>
            /// 効果音の値
            /// </summary>
            public int SoundEffectValue { get; set; }


            /// <summary>
            /// 音声
            /// </summary>
            public bool isVoiceVol { get; set; }


            /// <summary>
            /// 音声の値
            /// </summary>
            public int VoiceVolValue { get; set; }


            /// <summary>
            /// BGM
            /// </summary>
            public bool isBgm { get; set; }


            /// <summary>
            /// BGMの値
            /// </summary>
            public int BgmValue { get; set; }

            /// <summary>
            /// システム効果音
            /// </summary>
            public bool isSystemSe { get; set; }

            /// <summary>
            /// システム効果音の値
            /// </summary>
            public int SystemSeValue { get; set; }


            /// <summary>
            /// クリックでメッセージの音声を停止する
            /// </summary>
            public bool isClickStop { get; set; }


            /// <summary>
            /// 環境音
            /// </summary>
            public bool isAmbient { get; set; }


            /// <summary>
            /// 環境音の値
            /// </summary>
            public int AmbientValue { get; set; }


        }

    #endregion


    #region ボイス項目

        /// <summary>
        /// ボイス項目
        /// </summary>
        public class VoiceConfig {

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public VoiceConfig(){}

            /// <summary>
            /// キャラクターボイスデータ
            /// </summary>
            public VoiceCharaData[] VoiceChara { get; set; }

            /// <summary>
            /// Settings for one character's voice; element i of VoiceChara is filled from the key
            /// voc_chara followed by i + 1.
            /// </summary>
            public class VoiceCharaData {

                /// <summary>
                /// コンストラクタ
                /// </summary>
                public VoiceCharaData(){}
        
                /// <summary>
                /// ボイス音量の値
                /// </summary>
                public int VoiceVolumeValue { get; set; }


                /// <summary>
                /// ボイスグループ
                /// </summary>
                public int VoiceGroupValue { get; set; }


                /// <summary>
                /// ボイス機能
                /// </summary>
                public bool isVoiceOn { get; set; }


                /// <summary>
                /// ボイス試聴
                /// </summary>
                public bool isVoiceTest { get; set; }
            }

        }

    #endregion

    }

}
