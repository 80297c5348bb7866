/*
 * Runs the title screen. Initialize gathers eleven fixed image children and all child buttons,
 * then calls Setup, which lays out the images from UI database records and starts the title music,
 * and then SetEventButton, which binds each button by its position to a ButtonType and a record
 * key. A button release plays that record's click sound and goes through SceneJumpCorotine to the
 * matching scene change. Continue resumes the newest normal save through LoadContinue, or starts
 * the opening scenario when no usable save is found. Initialize must run before UpdateScene,
 * OnDestroy or any click, because the image list and button array are only filled there. State
 * passes between screens through static StatusManager flags and the singleton managers.
 */
using System;
using System.Collections.Generic;
using CaltaDex.Debugs;
using CaltaDex.Utility;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using UnityEngine;

namespace CaltaDex.UI
{
    /// <summary>
    /// タイトルシステム
    /// </summary>
    public class TitleController : UIBaseObjectController
    {
        /// <summary>
        /// ボタンの種類
        /// </summary>
        private enum ButtonType
        {
            //はじめから
            NewGame,

            //ゲームスタート
            GameStart,

            //ロード
            Load,

            //エクストラ
            Extra,

            //コンフィグ
            Config,

            //終了
            Exit,

            //ビジュアル
            Visual,

            //イベント
            Event,

            //ミュージック
            Music,

            /// <summary>
            /// ボタン最大数
            /// </summary>
            MaxButtonType,
        }

        /// <summary>
        /// 画像の種類
        /// </summary>
        private enum ImageType
        {
            //背景
            BackGround,

            //ロゴ
            Logo,

            //下地
            Ruler,

            //タイトルメイン画像3
            title_main_image3,

            //タイトルメイン画像4
            title_main_image4,

            //タイトルメイン画像5
            title_main_image5,

            //タイトルメイン画像6
            title_main_image6,

            //タイトルメイン画像7
            title_main_image7,

            //タイトルメイン画像8
            title_main_image8,

            //タイトルメイン画像9
            title_main_image9,

            //タイトルメイン画像10
            title_main_image10,

            /// <summary>
            /// 画像数
            /// </summary> 
            MaxImageType,
        }

        #region ■Field───────────────────────

        /// <summary>
        /// タイトル内のImageObject
        /// </summary>
        private List<ImageController> titleImage;

        /// <summary>
        /// タイトル内のButtonObject
        /// </summary>
        private ButtonController[] titleButton;

        /// <summary>
		/// ラストディレクトリネーム
		/// </summary>
		private const string LastDirectoryName = "title/";
        #endregion

        #region ■Method──────────────────────

        #region ▲OnDestroy()
        /// <summary>
        /// Assumes Initialize has already run, since titleImage is only created there and Clear
        /// would otherwise fail on null. After the references are dropped, UnloadUnusedAssets lets
        /// Unity free title textures that nothing else still uses.
        /// </summary>
        protected override void OnDestroy()
        {
            titleImage.Clear();
            titleImage = null;
            titleButton = null;

            Destroy(gameObject);

            Resources.UnloadUnusedAssets();
        }
        #endregion


        #region ▲UpdateScene()
        public void UpdateScene()
        {
            // -1 means no event panel is pending. Any other value opens the gallery on the Event
            // tab from this call. Nothing here resets the number, so this check passes again on
            // every call until other code changes it.
            if (StatusManager.isSceneEventPanelNumber != -1)
            {
                StatusManager.isSceneFromTitle = false;
                SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Event;
                SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController(), false, false);
            }

            // Starts the title track whenever the manager reports the title BGM as not yet
            // changed. This is the same step as the else branch of SetupTitleBgm.
            if (!SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
            }

            //Shiftキー入力でデバッグ画面表示
            if (StatusManager.gameMode == StatusManager.GameMode.Debug &&
                Input.GetKeyDown(KeyCode.LeftShift))
            {
                // Runs only in Debug game mode. Input.GetKeyDown is true only on the frame the key
                // goes down, so a press is seen only if this method runs on that frame. The BGM is
                // stopped before the debug screen is pushed.
                SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
                SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new DebugScreenSceneController());
            }
        }
        #endregion


        #region ▲Initialize()
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // The main camera is switched on before any title image is set up.
            GameManager.Instance.AdvSystemCore.mainCamera.gameObject.SetActive(true);
            // A new list is built on each call, so calling Initialize again replaces the old
            // references instead of adding to them.
            titleImage = new List<ImageController>();

            //画像
            titleImage.Add(transform.Find("ImageObject/BackGround").GetComponent<ImageController>());
            // The order of these Adds must match ImageType and the fixed indices used in Setup.
            // Index 0 is the background, index 1 the logo, index 2 the underlay, and indices 3 to
            // 10 are title_main_image3 to title_main_image10.
            titleImage.Add(transform.Find("ImageObject/Logo").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/Ruler").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image3").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image4").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image5").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image6").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image7").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image8").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image9").GetComponent<ImageController>());
            titleImage.Add(transform.Find("ImageObject/title_main_image10").GetComponent<ImageController>());

            //ボタン
            if (titleButton == null)
            {
                // Fetched only once. GetComponentsInChildren returns components in hierarchy
                // order, and SetEventButton relies on that order matching ButtonType: the first
                // button found is NewGame, the second GameStart, and so on.
                titleButton = gameObject.GetComponentsInChildren<ButtonController>();
            }

            // Setup needs the filled image list, and SetEventButton needs the button array, so
            // both must come after the lookups above.
            Setup();
            SetEventButton();
        }
        #endregion


        #region ▲Setup()
        /// <summary>
        /// タイトル画像設定
        /// </summary> 
        public void Setup()
        {
            // Each image takes its module name, X and Y position and visibility from one database
            // record. For example, a record whose module name is "bg01" loads "title/bg01".
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            titleImage[0].SetupComponent(LastDirectoryName + database.GetUigis("title_main_bg").uigismodulename);
            titleImage[0].SetPosition(database.GetUigis("title_main_bg").uigisdispX, database.GetUigis("title_main_bg").uigisdispY);
            titleImage[0].gameObject.SetActive(database.GetUigis("title_main_bg").uigisvisible);

            // The logo slot reads record "title_main_image1" and the underlay slot reads
            // "title_main_image2". The remaining slots read the record whose number matches their
            // index.
            titleImage[1].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image1").uigismodulename);
            titleImage[1].SetPosition(database.GetUigis("title_main_image1").uigisdispX, database.GetUigis("title_main_image1").uigisdispY);
            titleImage[1].gameObject.SetActive(database.GetUigis("title_main_image1").uigisvisible);

            titleImage[2].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image2").uigismodulename);
            titleImage[2].SetPosition(database.GetUigis("title_main_image2").uigisdispX, database.GetUigis("title_main_image2").uigisdispY);
            titleImage[2].gameObject.SetActive(database.GetUigis("title_main_image2").uigisvisible);

            titleImage[3].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image3").uigismodulename);
            titleImage[3].SetPosition(database.GetUigis("title_main_image3").uigisdispX, database.GetUigis("title_main_image3").uigisdispY);
            titleImage[3].gameObject.SetActive(database.GetUigis("title_main_image3").uigisvisible);

            titleImage[4].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image4").uigismodulename);
            titleImage[4].SetPosition(database.GetUigis("title_main_image4").uigisdispX, database.GetUigis("title_main_image4").uigisdispY);
            titleImage[4].gameObject.SetActive(database.GetUigis("title_main_image4").uigisvisible);

            titleImage[5].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image5").uigismodulename);
            titleImage[5].SetPosition(database.GetUigis("title_main_image5").uigisdispX, database.GetUigis("title_main_image5").uigisdispY);
            titleImage[5].gameObject.SetActive(database.GetUigis("title_main_image5").uigisvisible);

            titleImage[6].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image6").uigismodulename);
            titleImage[6].SetPosition(database.GetUigis("title_main_image6").uigisdispX, database.GetUigis("title_main_image6").uigisdispY);
            titleImage[6].gameObject.SetActive(database.GetUigis("title_main_image6").uigisvisible);

            titleImage[7].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image7").uigismodulename);
            titleImage[7].SetPosition(database.GetUigis("title_main_image7").uigisdispX, database.GetUigis("title_main_image7").uigisdispY);
            titleImage[7].gameObject.SetActive(database.GetUigis("title_main_image7").uigisvisible);

            titleImage[8].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image8").uigismodulename);
            titleImage[8].SetPosition(database.GetUigis("title_main_image8").uigisdispX, database.GetUigis("title_main_image8").uigisdispY);
            titleImage[8].gameObject.SetActive(database.GetUigis("title_main_image8").uigisvisible);

            titleImage[9].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image9").uigismodulename);
            titleImage[9].SetPosition(database.GetUigis("title_main_image9").uigisdispX, database.GetUigis("title_main_image9").uigisdispY);
            titleImage[9].gameObject.SetActive(database.GetUigis("title_main_image9").uigisvisible);

            titleImage[10].SetupComponent(LastDirectoryName + database.GetUigis("title_main_image10").uigismodulename);
            titleImage[10].SetPosition(database.GetUigis("title_main_image10").uigisdispX, database.GetUigis("title_main_image10").uigisdispY);
            titleImage[10].gameObject.SetActive(database.GetUigis("title_main_image10").uigisvisible);

            // The title music is started only after every image has been configured.
            SetupTitleBgm();

            // Marks the screen as entered from the title. Several branches of SceneJumpCorotine
            // later overwrite this flag.
            StatusManager.isSceneFromTitle = true;
        }
        #endregion


        #region ▲SetEventButton()
        /// <summary>
        /// ボタンイベント設定
        /// </summary>
        public void SetEventButton()
        {
            // The key order follows ButtonType. Index 0, "title_btn_start", belongs to NewGame,
            // and index 1, "title_btn_restart", belongs to GameStart, which continues the newest
            // save.
            string[] buttonUigisStr = new string[]
            {
                "title_btn_start",
                "title_btn_restart",
                "title_btn_load",
                "title_btn_extra",
                "title_btn_config",
                "title_btn_exit",
                "title_btn_visual",
                "title_btn_event",
                "title_btn_music"
            };

            //ボタン設定
            for (int i = 0; i < titleButton.Length; i++)
            {
                // Each pass takes its own copy of i. A lambda that captured the shared loop
                // variable would see its final value when the button is pressed, not the value
                // from its own pass.
                int index = i;
                // AddListener adds listeners without removing earlier ones. Calling this method
                // again on the same buttons makes one press run the handler once per call. The
                // loop covers every button found, but the key array holds nine entries, so a tenth
                // button would fail on its index when pressed.
                titleButton[index].onUp.AddListener(() => ButtonClick((ButtonType) index, buttonUigisStr[index]));
                titleButton[index].onEnter.AddListener(() => ButtonSelect(buttonUigisStr[index]));
            }

            //ボタン画像設定
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // These nine calls need at least nine buttons in ButtonType order, or the array index
            // throws. Each button gets its graphic, position and visibility from its own record.
            SetupButtonImage(titleButton[(int) ButtonType.NewGame], database.GetUigis(buttonUigisStr[0]));
            SetupButtonImage(titleButton[(int) ButtonType.GameStart], database.GetUigis(buttonUigisStr[1]));
            SetupButtonImage(titleButton[(int) ButtonType.Load], database.GetUigis(buttonUigisStr[2]));
            SetupButtonImage(titleButton[(int) ButtonType.Extra], database.GetUigis(buttonUigisStr[3]));
            SetupButtonImage(titleButton[(int) ButtonType.Config], database.GetUigis(buttonUigisStr[4]));
            SetupButtonImage(titleButton[(int) ButtonType.Exit], database.GetUigis(buttonUigisStr[5]));
            SetupButtonImage(titleButton[(int) ButtonType.Visual], database.GetUigis(buttonUigisStr[6]));
            SetupButtonImage(titleButton[(int) ButtonType.Event], database.GetUigis(buttonUigisStr[7]));
            SetupButtonImage(titleButton[(int) ButtonType.Music], database.GetUigis(buttonUigisStr[8]));

            Debug.Log(titleButton[(int) ButtonType.GameStart].name);
        }
        #endregion


        #region ▲ButtonSelect()
        /// <summary>
        /// ボータン選択
        /// </summary> 
        /// <param name="buttonUigisStr">ボタンのUIキー</param>
        private void ButtonSelect(string buttonUigisStr = "")
        {
            // Runs when the pointer enters a button and plays that record's cursor sound. The
            // empty default key is never used by the listeners bound in SetEventButton.
            UiDataSourse database = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);

            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(database.uigissndcursorfilename);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }
        #endregion


        #region ▲ButtonClick()
        /// <summary>
        /// ボータンクリック
        /// </summary> 
        /// <param name="type">ボタンの種類</param>
        private void ButtonClick(ButtonType type, string buttonUigisStr = "")
        {
            // The call runs straight away: the click sound and the scene change happen within this
            // same listener invocation.
            SceneJumpCorotine(type, buttonUigisStr);
        }
        #endregion

        #region ▲ClearGameList()
        public void ClearGameList()
        {
            // Clears every game variable so a new game does not carry over values from an earlier
            // session.
            SingletonMonoBehaviour<GlobalManager>.Instance.ClearAllVariable();
        }
        #endregion

        #region ▲SceneJumpCorotine()
        /// <summary>
        /// ボタン設定
        /// </summary> 
        /// <param name="type">ボタンの種類</param>
        private void SceneJumpCorotine(ButtonType type, string buttonUigisStr)
        {
            // The record is looked up once, and its click sound plays for every button type before
            // the switch, including Extra, which then does nothing else.
            UiDataSourse database = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);

            //SE再生
            PlaySe(database);

            switch (type)
            {
                //ゲームスタート
                case ButtonType.GameStart:

                    //Bgmを止める
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    // LoopFlag is cleared and the title BGM is stopped before the save is loaded,
                    // so the title track does not carry into the resumed game.
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();

                    // The message mode is reset to Normal before LoadContinue decides whether to
                    // resume a save or start fresh.
                    StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;

                    LoadContinue();
                    break;

                //はじめから
                case ButtonType.NewGame:

                    //Bgmを止める
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();

                    // Unlike Continue, a new game marks itself as coming from the title and wipes
                    // all variables before loading the opening scenario.
                    StatusManager.isSceneFromTitle = true;
                    StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;

                    ClearGameList();
                    // "start.snr" is passed with empty save fields and slot -1, which is the same
                    // call LoadContinue uses when no save can be parsed.
                    GameManager.Instance.AdvSystemCore.LoadScenarioFile("start.snr", string.Empty, string.Empty, -1, false);
                    SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
                    break;

                //ロード
                case ButtonType.Load:

                    StatusManager.isSceneFromTitle = true;
                   
                    // The tab type is set before the save/load screen is added. AddScene is used
                    // here, rather than SetScene as in the game-start branches.
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Load;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new SaveLoadSceneController());
                    break;

                //エクストラ
                case ButtonType.Extra:
                    // Only the click sound set up above plays for this button.
                    break;

                //コンフィグ
                case ButtonType.Config:

                    // Config, Visual, Event and Music clear isSceneFromTitle, while NewGame and
                    // Load set it to true.
                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new ConfigSceneController());
                    break;

                //終了
                case ButtonType.Exit:

                    // Exit is handed to the system core's Check_Exit. No scene change is made
                    // here.
                    GameManager.Instance.SystemCore.Check_Exit();
                    break;

                //ビジュアル
                case ButtonType.Visual:

                    StatusManager.isSceneFromTitle = false;
                    // Only the Visual tab resets the gallery state to Main. Event and Music open
                    // the same controller with a different tab type.
                    StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Visual;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;

                //イベント
                case ButtonType.Event:

                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Event;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;

                //ミュージック
                case ButtonType.Music:

                    StatusManager.isSceneFromTitle = false;
                    SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Music;
                    SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new CGSceneMusicGallerySceneController());
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region ▲LoadContinue()
        private void LoadContinue()
        {
            // Both variables start as NormalSave and saveData is only ever given type, so
            // SetSaveType below always receives "NormalSave" and returns "Save".
            FilePanelController.FilePanelType type = FilePanelController.FilePanelType.NormalSave;
            FilePanelController.FilePanelType saveData = FilePanelController.FilePanelType.NormalSave;

            // Only .dat files directly inside the save folder are scanned. Subfolders are ignored.
            string[] loadFileNames = global::System.IO.Directory.GetFiles(SaveUtility.SaveDataPath, "*.dat", global::System.IO.SearchOption.TopDirectoryOnly);

            string latestName = string.Empty;

            string slash = "/";
            string sepSlash = @"\";

            global::System.DateTime latestDateTime = global::System.DateTime.MinValue;

            foreach (string fileName in loadFileNames)
            {
                // Strips the folder at either separator, so the name can start with "Save".
                string[] nameSplit = fileName.Split(sepSlash[0], slash[0]);
                // Takes the part after the last separator of either kind. For example,
                // "C:\data\Save012.dat" gives "Save012.dat".
                string saveName = nameSplit[nameSplit.Length - 1];
                // Files such as "QuickSave003.dat" or "AutoSave001.dat" do not start with "Save"
                // and are skipped, so only normal saves compete.
                if (!saveName.StartsWith("Save")) continue;

                global::System.IO.FileInfo info = new global::System.IO.FileInfo(fileName);

                // Starting from DateTime.MinValue lets the first matching file win. Because the
                // comparison is strict, when two files share a write time the one found first is
                // kept.
                if (info.LastWriteTime > latestDateTime)
                {
                    latestDateTime = info.LastWriteTime;
                    latestName = fileName;
                }
            }

            // Strips folders again from the chosen path. For "C:\data\Save012.dat", splitting on
            // "/" leaves the whole string, removing ".dat" gives "C:\data\Save012", and splitting
            // on "\" gives "Save012". When no file matched, latestName is empty, so latest ends up
            // as "".
            loadFileNames = latestName.Split(slash[0]);
            string latest = loadFileNames[loadFileNames.Length - 1].Replace(".dat", "");
            string[] latestSplit = latest.Split(sepSlash[0]);

            if (latestSplit[latestSplit.Length - 1].StartsWith("Save"))
            {
                // Takes exactly three characters after "Save". "Save012" gives "012", which
                // TryParse turns into 12. A name with fewer than three characters after "Save"
                // makes Substring throw.
                latest = latestSplit[latestSplit.Length - 1].Substring("Save".Length, 3);
                saveData = type;
            }

            string dataTypeName = string.Empty;

            SetSaveType(saveData.ToString(), out dataTypeName);

            int index = 0;

            // Both an empty result (no save found) and text that is not a number fall through to
            // the fresh-start branch below.
            if (int.TryParse(latest, out index))
            {
                PackSaveData packSaveData = null;

                // The slot is passed back as a plain number, so "012" becomes "12" before
                // SaveUtility builds the file path from the "Save" prefix.
                string savePath = SaveUtility.RenameSaveFileName(dataTypeName, index.ToString());

                DataEncrypt dataEncrypt = new DataEncrypt();

                // When reading or decrypting fails, neither branch runs: no scene change happens
                // and the title screen stays up.
                if (dataEncrypt.ReadAndDecript(savePath, out packSaveData) == true)
                {
                    // The in-game, permanent and local variables are restored from the save before
                    // any scenario state is rebuilt.
                    SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable
                    (
                        packSaveData.saveVariableData.saveIngames,
                        packSaveData.saveVariableData.savePermans,
                        packSaveData.saveVariableData.saveLocalVariable
                    );

                    // Only load scene type 0, a message scene, resumes play. Any other value just
                    // sets isGameDisplay and changes no scene.
                    switch (packSaveData.saveListManager.loadSceneType)
                    {
                        //Message
                        case 0:

                            // The command list is restored from the save before the adventure
                            // scene is set and before the scenario is reloaded by save type and
                            // slot instead of by file name.
                            GameManager.Instance.AdvSystemCore.ResetCommndClassList(packSaveData);
                            StatusManager.isSceneFromLoad = true;

                            StatusManager.isShowMessageWindow = true;

                            //Bgmを流すScene
                            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);

                            GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, dataTypeName, index, false);

                            // Clears the origin flags, so the resumed game does not count as
                            // entered from the title or from the game.
                            StatusManager.isSceneFromTitle = false;
                            StatusManager.isSceneFromGame = false;
                            StatusManager.isGameDisplay = false;

                            break;

                        default:

                            StatusManager.isGameDisplay = true;
                            break;
                    }
                }
            }
            else
            {
                // This fresh-start path matches NewGame, except that isSceneFromTitle is not set
                // here.
                ClearGameList();

                GameManager.Instance.AdvSystemCore.LoadScenarioFile("start.snr", string.Empty, string.Empty, -1, false);
                SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
            }
        }

        /// <summary>
        /// Turns a FilePanelType name into a save file prefix. NormalSave gives "Save" while
        /// QuickSave and AutoSave keep their own names. Any unknown string also gives "Save", so
        /// the out value is always assigned.
        /// </summary>
        private void SetSaveType(string saveType, out string type)
        {
            switch (saveType)
            {
                case "NormalSave":

                    type = "Save";

                    break;

                case "QuickSave":

                    type = "QuickSave";

                    break;

                case "AutoSave":

                    type = "AutoSave";

                    break;

                default:

                    type = "Save";

                    break;
            }
        }
        #endregion

        #region ▲SetupButtonImage()
        public void SetupButtonImage(ButtonController bttonObj, UiDataSourse database)
        {
            // Uses the same "title/" folder prefix and the same record fields as the title images
            // in Setup.
            bttonObj.SetupComponent(LastDirectoryName + database.uigismodulename);
            bttonObj.SetPosition(database.uigisdispX, database.uigisdispY);
            bttonObj.SetActive(database.uigisvisible);
        }
        #endregion

        #region ▲PlaySe()
        public void PlaySe(UiDataSourse database)
        {
            // Uses the record's click sound, while ButtonSelect uses the cursor sound field of the
            // same record.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(database.uigissndclickfileName);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }
        #endregion

        #region ▲Setup
        public void SetupTitleBgm()
        {
            // When the title track is already in place, it resumes a paused BGM, or starts it if
            // it is not playing, and then keeps LoopFlag on. Otherwise the title track is set up
            // and started from the beginning.
            if (SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag)
            {
                if (SingletonMonoBehaviour<AudioManager>.Instance.PauseFlagBGM)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.UnPauseBGM();
                }
                else if (!SingletonMonoBehaviour<AudioManager>.Instance.PlayFlag)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
                }

                SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = true;
            }
            else
            {
                SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
            }
        }
        #endregion
        #endregion
    }
}
