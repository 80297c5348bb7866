/*
 * Boots the game the first time Start runs and, on each later Start, rebuilds adventure state and
 * resumes a pending load. StatusManager.isFirstStart picks the path and is cleared only at the end
 * of the full boot. The full boot creates the helper objects and GameManager, then reads
 * system.ini (from the packed system.bin when it exists), creates the save folder, loads or
 * creates the user save data, applies screen settings and starts the scene manager. Update turns
 * mouse and keyboard input into wait cancels while a script wait is active, then drives the scene
 * each frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.System;
using CaltaDex.UI;
using CaltaDex.AdvSystem;

namespace CaltaDex
{
	///<summary>
	///ゲーム画面コントローラ     
	///</summary>
	public class GameViewController : MonoBehaviour
	{
		/// <summary>
		/// Arms click cancel: it is set on the first wait frame seen and cleared after a click
		/// cancels, so a click only counts from the next frame on; ClickCancel and AllTypeCancel
		/// share it.
		/// </summary>
		private bool onceFlag = false;

	    /// <summary>
	    /// バイナリファイル存在チェック
	    /// </summary>
	    /// <returns></returns>
	    private bool CheckBinFile()
	    {
	        // Only the file's existence is checked; SetIniFileData calls this twice, before
	        // reading the ini and again before deleting the cached copy.
	        string tempBinPath = Application.streamingAssetsPath + "/system.bin";
	        FileInfo fi = new FileInfo(tempBinPath);
	        return fi.Exists;
	    }

	    /// <summary>
	    /// パッチファイルなどのセット
	    /// </summary>
	    private void SetIniFileData()
	    {
	        // Reads the system ini, sets the game mode from General/debugmode and makes sure the
	        // save folder exists.
	        iniFileLoader iniFile = new iniFileLoader();
	        string debug = string.Empty;
	        List<PackInfo> tempInfo = new List<PackInfo>();

	        //累積ファイルあったら
	        string tempIdxPath = Application.streamingAssetsPath + "/system.idx";
	        DataEncrypt de = new DataEncrypt();
	        if (File.Exists(tempIdxPath))
	        {
	            // The pack index lists each packed file's name, index and size; without system.idx
	            // the list stays empty.
	            de.DecryptPackInfo(tempIdxPath, out tempInfo);
	        }

	        #region バイナリファイル利用
	        //バイナリファイル有りパス
	        string temBinPath;                              //新規ファイルパス

	        if (CheckBinFile())
	        {
	            byte[] body = null;

	            //ファイルパス生成
	            string tempBinPath = Application.streamingAssetsPath + "/system.bin";
	            // The entry whose name contains system.ini gives the index and size of the bytes
	            // to decrypt out of system.bin.
	            PackInfo tempInfo2 = tempInfo.Find(x => x.fileName.Contains("system.ini"));
	            de.DecryptBinFile(tempBinPath, tempInfo2.index, tempInfo2.size, out body);

	            string tempStr = "/";
	            char[] tempCharCode = tempStr.ToCharArray();
	            char tempC = tempCharCode[0];
	            // Only the last path segment is kept, e.g. a packed name data/system.ini gives
	            // temporaryCachePath/system.ini.
	            string[] separatedChar = tempInfo2.fileName.Split(tempC);
	            temBinPath = separatedChar[separatedChar.Length - 1];
	            temBinPath = Application.temporaryCachePath + "/" + temBinPath;

	            //Linqで削除
	            body = body.Where(x => x != '\0').ToArray();

	            // The decrypted bytes, with every zero byte removed, are written to that cache
	            // file so iniFileLoader.Open can read them from a path; FileMode.Create overwrites
	            // a copy left from an earlier run.
	            FileStream stream = new FileStream(temBinPath, FileMode.Create, FileAccess.Write);
	            BinaryWriter writer = new BinaryWriter(stream);
	            writer.Write(body);
	            writer.Close();
	            stream.Close();

	            iniFile.Open(temBinPath);
	            body = null;
	        }
	        else
	        {
	            // Without system.bin the loose ini under StreamingAssets/system is read directly.
	            iniFile.Open(Application.streamingAssetsPath + "/system/system.ini");
	        }
	        #endregion

	        #region デバッグモード有効
	        // デバッグモード有効
	        debug = iniFile.GetProfileValue("General", "debugmode");
	        // A missing debugmode key selects Master mode.
	        if (debug == null)
			{
	            StatusManager.gameMode = StatusManager.GameMode.Master;
	        }
			else
			{
				switch (debug)
				{
					// Only the exact value 1 adds the DebugTelop object, and only when none exists
					// yet.
					case "1":
				        StatusManager.gameMode = StatusManager.GameMode.Debug;
				        //DebugTelopの追加
				        if (GameObject.Find("DebugTelop") == null)
				        {
				            DebugTelop tempObj = new GameObject("DebugTelop").AddComponent<DebugTelop>();
				            tempObj.Init();
				        }
			            break;
				}

				// Any value containing 1, such as 11 or 01, also selects Debug mode but adds no
				// DebugTelop; a value without 1 leaves gameMode as it was.
				if (debug.Contains("1"))
				{
					StatusManager.gameMode = StatusManager.GameMode.Debug;
				}
			}
			#endregion /* デバッグモード有効 */

			#region セーブフォルダ存在確認
			string dataPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
	        // The save folder is Documents/Company/Product, the folder SaveUtility.SaveDataPath names.
	        string directoryPath = dataPath + "/" + iniFile.GetProfileValue("General", "Company");
	        string directoryPath2 = directoryPath + "/" + iniFile.GetProfileValue("General", "Product");

	        // Directory.CreateDirectory also creates a missing Company folder, so both create
	        // branches end with the same Company/Product tree, and an existing tree is left alone.
	        if (Directory.Exists(directoryPath2))
	        {
	        }
	        else if (Directory.Exists(directoryPath))
	        {
	            Directory.CreateDirectory(directoryPath2);
	        }
	        else
	        {
	            Directory.CreateDirectory(directoryPath2);
	        }
	        #endregion


	        //バイナリファイル処理後の後処理
	        if (CheckBinFile())
	        {
	            // Removes the cached ini written above; the path is fixed to system.ini, which
	            // matches the cache name whenever the packed file's last segment is system.ini.
	            File.Delete(Application.temporaryCachePath + "/system.ini");
	        }
	    }

	    /// <summary>
	    /// ゲーム進行状況のセーブデータ取得
	    /// </summary>
	    private void CheckAndCreateUserSaveData()
	    {
	        DataEncrypt de = new DataEncrypt();

	        // A missing user save file starts a new profile; otherwise every section is read from
	        // the existing file.
	        if (!File.Exists(SaveUtility.SaveDataPath + SaveUtility.UserSaveDataFileName))
	        {
	            PackUserSaveData data = new PackUserSaveData
	            (
	                null
	                , null
	                , null
	                , null
	                , null
	                , null
	            );
	            // An empty pack with all six sections null is written first, so the file exists
	            // for later reads.
	            de.Pack(SaveUtility.UserSaveDataFileName, data);

	            //新規で全生成
	            UserConfigData tempConfig = new UserConfigData();
	            tempConfig.Initialize();
	            SetReadingLines tempReadingLines = new SetReadingLines();
	            // In a new profile only the reading-lines record is handed to the command manager;
	            // the other sections go only to UserSaveData.
	            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines = tempReadingLines;
	            SetSaveLoadValue tempSaveLoadValue = new SetSaveLoadValue();
	            SetGalleryVisualReading tempGalleryVisualReading = new SetGalleryVisualReading();
	            SetGalleryEventReading tempGalleryEventReading = new SetGalleryEventReading();
	            SetGalleryMusicReading tempGalleryMusicReading = new SetGalleryMusicReading();
	            UserSaveData.SetParam(
	                tempConfig
	                , tempReadingLines
	                , tempSaveLoadValue
	                , tempGalleryVisualReading
	                , tempGalleryEventReading
	                , tempGalleryMusicReading
	            );

	        }
	        else
	        {
	            PackUserSaveData tempSaveData = null;
	            // Decrypts the stored pack; each null section below is replaced with a fresh
	            // default, so a file missing a section still loads.
	            de.ReadAndDecript<PackUserSaveData>(SaveUtility.UserSaveDataFileName, out tempSaveData);

	            //ユーザコンフィグの読込
	            UserConfigData tempConfig = new UserConfigData();
	            if (tempSaveData.userConfigData == null)
	            {
	                tempConfig.Initialize();
	            }
	            else
	            {
	                tempConfig = tempSaveData.userConfigData;
	            }

	            //文章読み既読セーブデータ読込
	            SetReadingLines tempReadingLines = new SetReadingLines();
	            if ( tempSaveData.ReadingLines != null )
	            {
	    			// Only the read counts are copied into a new SetReadingLines, unlike the other
	    			// sections, which are used as stored.
	    			tempReadingLines.SetUserSaveData( tempSaveData.ReadingLines.ReadingCountFile );
	            }
	            // The reading-lines record is always assigned, even when empty; the sections below
	            // reach the command manager only when stored, and it keeps its current values
	            // otherwise.
	            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines = tempReadingLines;

	            //セーブ・ロード値読込
	            SetSaveLoadValue tempSaveLoadValue = new SetSaveLoadValue();
	            if (tempSaveData.SaveLoadValue != null)
	            {
	                tempSaveLoadValue = tempSaveData.SaveLoadValue;
	                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad = tempSaveLoadValue;
	            }

	            //ビジュアル既読セーブデータ読込
	            SetGalleryVisualReading tempGalleryVisualReading = new SetGalleryVisualReading();
	            if (tempSaveData.GalleryVisualReading != null)
	            {
	                tempGalleryVisualReading = tempSaveData.GalleryVisualReading;
	                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading = tempSaveData.GalleryVisualReading;
	            }

	            //イベント既読セーブデータ読込
	            SetGalleryEventReading tempGalleryEventReading = new SetGalleryEventReading();
	            if (tempSaveData.GalleryEventReading != null)
	            {
	                tempGalleryEventReading = tempSaveData.GalleryEventReading;
	                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading = tempSaveData.GalleryEventReading;
	            }

	            //BGM既読セーブデータ読込
	            SetGalleryMusicReading tempGalleryMusicReading = new SetGalleryMusicReading();
	            if (tempSaveData.GalleryMusicReading != null)
	            {
	                tempGalleryMusicReading = tempSaveData.GalleryMusicReading;
	                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading = tempSaveData.GalleryMusicReading;
	            }

	            //格納
	            UserSaveData.SetParam(
	                tempConfig
	                , tempReadingLines
	                , tempSaveLoadValue
	                , tempGalleryVisualReading
	                , tempGalleryEventReading
	                , tempGalleryMusicReading
	            );
	        }
	    }

	    /// <summary>
	    /// 最初呼ばれるやつ
	    /// </summary>
	    private void Start()
	    {
	        //DOTweenの初期化
	        DOTween.Init();

	        // Helper objects are looked up by name and created only if absent, so a boot does not
	        // duplicate existing ones.
	        if (StatusManager.isFirstStart)
	        {
	            //DataBaseHolderの生成
	            if (GameObject.Find("DataBaseHolder") == null)
	            {
	                DataBaseHolder dbHolder = new GameObject("DataBaseHolder").AddComponent<DataBaseHolder>();
	                dbHolder.Init();
	            }

	            //グローバルマネージャの生成
	            if (GameObject.Find("GlobalManager") == null)
	            {
	                GlobalManager globalManager = new GameObject("GlobalManager").AddComponent<GlobalManager>();
	            }

	            if (GameObject.Find("AudioManager") == null)
	            {
	                var audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
					audioManager.Init();
	            }

	            //リソースマネージャの生成
	            if (GameObject.Find("ResourceManager") == null)
	            {
	                var resourceManager = new GameObject("ResourceManager").AddComponent<ResourceManager>();
	                resourceManager.Init();
	            }
	            // GameManager.Init runs after the helpers exist and before the ini is read below.
	            GameManager.Instance.Init();
	        }


	        /**
	         * アドベンチャー初回スタートがない場合の再ロード
	         **/

	        if (!StatusManager.isFirstStart)
	        {
	            // Later Starts skip ini loading and save data; they only refresh pack info,
	            // re-init and reset the adventure core and rebuild the control panel.
	            ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
	            resourceManager.SetupPackInfoData();

	            GameManager.Instance.AdvSystemCore.Init(); 
	            GameManager.Instance.AdvSystemCore.GetMainCamera();
	            GameManager.Instance.AdvSystemCore.ResetAdvSystemCore();

	            //コントロールパネルの設定
	            SystemUtility.GetInstance().ResettingControlPanel(GameManager.Instance.CanvasManager.GetCanvasObject(), true);

	            //リロード処理
	            if (StatusManager.loadFilePanelType != string.Empty && StatusManager.loadFilePanelId != -1)
	            {
	                // A pending load, given as a panel type and an id other than -1, loads the
	                // adventure scene and its scenario; both markers are then cleared so the load
	                // runs once.
	                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.LoadResourceScene(new AdventureSceneController());
	                string type = StatusManager.loadFilePanelType;
	                int id = StatusManager.loadFilePanelId;
	                // type and id are read from StatusManager before it is cleared below.
	                GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, type, id, false);

	                if (AdventureController.GetMessageText() != null)
	                {
	                    AdventureController.GetMessageText().SetLoadMessageText();
	                }

	                StatusManager.loadFilePanelType = string.Empty;
	                StatusManager.loadFilePanelId = -1;
	            }

	            //ロードフラグを元に戻す
	            StatusManager.isSceneFromLoad = false;
	            // Returning here keeps the full boot below from running again.
	            return;
	        }

	        //unityのデバック用ログをFalseに
	        Debug.unityLogger.logEnabled = false;
	        //iniファイル内のデータ登録
	        SetIniFileData();
	        //FPS60に設定
	        Application.targetFrameRate = 60;

	        //各種DB設定
	        SetAdventureDatabase setAdvDatabase = new SetAdventureDatabase();
	        setAdvDatabase.Set();


	        // The window starts at 1280x720 windowed; ChangeScreenMode below may then switch to
	        // full screen from the saved config.
	        Screen.SetResolution(1280, 720, false);

	        //ゲーム進行状況のセーブデータ取得
	        CheckAndCreateUserSaveData();

	        // Cleared only after the save data is loaded; from now on Start takes the reload path.
	        StatusManager.isFirstStart = false;

	        //スクリーンモードの変更
	        bool tempScreenMode = UserSaveData.UserConfig.System.isFullScreen;
	        // Reads UserSaveData, so it must follow CheckAndCreateUserSaveData.
	        SystemUtility.GetInstance().ChangeScreenMode(tempScreenMode);


	        //リソースマネージャのパック情報を更新する
	        ResourceManager resourceMgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
	        // Resource and sound pack info are refreshed only after the ini has been read.
	        resourceMgr.SetupPackInfoData();
	        GameManager.Instance.SoundResourceManager.SetupPackInfoData();

	        //アドベンチャー部分はIni読んでから始まるので、ここに記載
	        LoadSprites loadSprite = new LoadSprites();
	        loadSprite.BootSceneSprites();

			// シーンマネージャ作成
	        if (GameObject.Find("SceneManager") == null)
	        {
	            // Created only when no object named SceneManager exists; Init and Initialize then
	            // run on the singleton instance either way.
	            AdvSystem.SceneManager tempObj = new GameObject().AddComponent<AdvSystem.SceneManager>();
	            tempObj.Setup();
	        }
			SingletonMonoBehaviour<AdvSystem.SceneManager>.Instance.Init();

	        SingletonMonoBehaviour<AdvSystem.SceneManager>.Instance.Initialize();

	    }

	    /// <summary>
	    /// 毎フレーム処理
	    /// </summary>
	    private void Update()
	    {
	        // While the game display flag is set, the scene is updated and all input handling is
	        // skipped.
	        if (StatusManager.isGameDisplay)
	        {
	            AdvSystem.SceneManager.Instance.UpdateScene();
	            return;
	        }

	        // While user action is blocked, as DialogManager.Create sets, the frame ends here
	        // without updating the scene.
	        if ( StatusManager.isNotUserAction )
	        {
	            return;
	        }

	        //クリックアクションチェック
	        if ( StatusManager.isScriptWait && StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto )
	        {
	            // Cancel checks run only during a script wait outside Auto mode.
	            switch (StatusManager.WaitCancelType)
	            {
	                case CaltaDex.System.WaitScriptController.CancelType.None:
	                    break;

	                case CaltaDex.System.WaitScriptController.CancelType.ClickCancel:
	                    if (!onceFlag)
	                    {
	                        onceFlag = true;
	                    }
	                    else
	                    {
	                        // GetButtonDown is true only in the frame Fire1 is pressed, so a click
	                        // before the flag was armed is not carried over.
	                        if (Input.GetButtonDown("Fire1"))
	                        {
	                            GameManager.Instance.WrapperManager.WaitWrapper.WaitCancel();
	                            onceFlag = false;
	                        }
	                    }
	                    break;

	                case CaltaDex.System.WaitScriptController.CancelType.SkipCancel:
	                    //スキップが有効かどうか
	                    if( StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip )
	                    {
	                        // SkipCancel ends the wait only while Skip mode is on, and it uses
	                        // StopWait, not the WaitCancel used for clicks.
	                        GameManager.Instance.WrapperManager.WaitWrapper.StopWait();
	                    }
	                    break;

	                case CaltaDex.System.WaitScriptController.CancelType.CtrlCancel:
	                    // Holding either Ctrl key stops the wait in any frame it is held.
	                    if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
	                    {
	                       GameManager.Instance.WrapperManager.WaitWrapper.StopWait();
	                    }
	                    break;

	                case CaltaDex.System.WaitScriptController.CancelType.AllTypeCancel:

	                    //スキップが有効かどうか
	                    if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
	                    {
	                        // AllTypeCancel tries skip first, then Ctrl, then a click; e.g. in
	                        // Skip mode with Ctrl held, only the skip branch runs.
	                        GameManager.Instance.WrapperManager.WaitWrapper.StopWait();
	                    }
	                    //Ctrlキーが押されているかどうか
	                    else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
	                    {
	                        GameManager.Instance.WrapperManager.WaitWrapper.StopWait();
	                    }else if (!onceFlag) {
	                        // The click branch arms onceFlag on the first frame, just as
	                        // ClickCancel does.
	                        onceFlag = true;
	                    }else if (Input.GetButtonDown("Fire1"))
	                    {
	                        GameManager.Instance.WrapperManager.WaitWrapper.WaitCancel();
	                        onceFlag = false;
	                    }
	                    break;
	            }
	        }

	        // The scene is updated every frame that gets past the early returns, waiting or not.
	        AdvSystem.SceneManager.Instance.UpdateScene();

	    }
	}
}
