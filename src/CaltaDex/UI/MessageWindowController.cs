/*
 * Drives the dialogue message window: it builds the frame, name plate, wait indicator and
 * character icon from database records, fades the window in and out, and shows or hides a
 * companion button by pointer hover. SetupComponent must run first, since it fills the
 * MessageWindowUI holder and the CanvasGroup that nearly every other method reads. Update then,
 * every frame, rewrites the name plate from nameFramText, syncs the wait icon with StatusManager
 * flags, and counts frames outside the collider. Face panels flow from ScriptParser lists through
 * SetLoadFacePanel into SetFacePanelImage, which creates numbered child images under BodyParts and
 * FaceParts.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// Two separate notions of "shown" live here: UIObject's active flag, set by
    /// Open/CloseMessageWindow and read by GetMessageWindowState, and dispValue plus CanvasGroup
    /// alpha, set by Show and the alpha methods and read by Update.
    /// </summary>
    public class MessageWindowController : UIBaseObjectController
    {
        // メッセージウィンドウを消しているボタン
        private MessageWindowButton messageWindowButton;
        /// <summary>
        /// Looked up again by scene path whenever it is null, so the open, close and state methods
        /// work even before SetupComponent has run.
        /// </summary>
        private GameObject UIObject;

        // コライダー
        private ButtonController colider;

        // 画面状態
        public enum DispValue
        {
            Open,
            /// <summary>
            /// Show is an alias of Open, so both have the value 0 and compare equal; Close is 1.
            /// </summary>
            Show = Open,
            Close
        }

        private MessageWindowUI windowUI;
        private WaitIcon waitAnimaIcon;

        // 各パス
        private const string LastDirectoryName = "adv/";

        private CanvasGroup canvasGroup;

        // エリアに表示する名前
        public string nameFramText = string.Empty;

        // マウスがメッセージウィンドウ上にあるか
        public bool isMouseOver = false;
        /// <summary>
        /// Counts Update frames while the pointer is outside the collider; Colider_Enter and
        /// Show(Open) reset it to 0.
        /// </summary>
        int mouseWaitFrame = 0;

        // フェードのTween
        private Tween fadeTween;

        // フェードするオブジェクトリスト
        private List<GameObject> fadeObject = new List<GameObject>();

        // 待機アイコンホルダ
        private Coroutine waitIconCoroutine;

        /// <summary>
        /// Starts at the enum default, Open (0), until SetupComponent ends by calling
        /// CloseAlphaMessageWindow, which sets it to Close.
        /// </summary>
        private DispValue dispValue;

        public MessageWindowController()
        {
        }

        // 削除時実行される処理
        protected override void OnDestroy()
        {
            fadeObject.Clear();
            fadeObject = null;

            windowUI = null;
            waitAnimaIcon = null;

            colider = null;
            UIObject = null;
            messageWindowButton = null;

            canvasGroup = null;

            // TweenEvent is reached through the type rather than an instance, so the subscription
            // outlives this object; removing it here stops callbacks into a destroyed component.
            MessageTextController.TweenEvent -= GetMyTween;

            if (waitIconCoroutine != null)
            {
                // The coroutine must be stopped before the field is cleared, because once the
                // handle is gone it can no longer be stopped.
                StopCoroutine(waitIconCoroutine);
                waitIconCoroutine = null;
            }

            fadeTween = null;
        }

        // メッセージウィンドウを設定
        public override void SetupComponent(string imageUIName)
        {
            // The ResourceManager is looked up by name in the scene, so it must exist before
            // setup; it is used below to load the wait-animation sprite.
            ResourceManager resource = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            
            base.SetupComponent(imageUIName);

            // メッセージウィンドウのオブジェクト
            messageWindowButton = GameObject.Find("MessageWindowButton").GetComponent<MessageWindowButton>();
            UIObject = GameObject.Find("MessageWindowObject").transform.Find("UIObject").gameObject;

            mouseWaitFrame = 0;
            isMouseOver = false;

            this.gameObject.transform.localPosition = Vector3.zero;
            this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            // ウィンドウ背景、画像を設定
            ImageController bg = this.gameObject.transform.Find("Background").GetComponent<ImageController>();
            // The background is styled from the "adv_text_frame" record, the same record
            // SetColider uses for the hover rectangle, so the hover area lines up with the visible
            // frame.
            DBUtility.GetInstance().UISetupFromDB(bg, LastDirectoryName, "adv_text_frame");
            fadeObject.Add(bg.gameObject);

            // フェードさせるオブジェクトをセットアップ
            fadeObject.Add(transform.Find("NameFrame").gameObject);
            fadeObject.Add(transform.Find("NamePlate").gameObject);
            fadeObject.Add(transform.Find("WaitIcon").gameObject);
            fadeObject.Add(transform.Find("MenuBar").gameObject);

            // メニューバーの画像
            ImageController menuBar = transform.Find("MenuBar").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(menuBar, "menu/", "adv_bg_menu");

            // 名前枠ウィンドウの背景を設定
            ImageController nameframe = transform.Find("NameFrame").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(nameframe, LastDirectoryName, "adv_bg_nameframe");

            // 名前枠ウィンドウのテキスト、プロパティを設定
            TextMeshProUGUI nameText = transform.Find("NamePlate").GetComponent<TextMeshProUGUI>();
            DBUtility.GetInstance().UISetupFromDB(nameText, "adv_area_name");

            // 待機アイコンを設定
            ImageController waitImage = transform.Find("WaitIcon").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(waitImage, "menu/" , "adv_area_waiticon");

            UiDataSourse dsWaitImage = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUigis("adv_area_waiticon");
            waitImage.SetSize(
                dsWaitImage.uigisareawidth,
                dsWaitImage.uigisareaheight
            );

            if (!waitImage.IsActive())
            {
                waitImage.SetActive(true);
            }

            UiDataSourse ds = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_waiticon");

            // アニメーションを作成
            Animator waitAnima = transform.Find("WaitAnima").GetComponent<Animator>();
            // Instantiate gives this Animator its own copy of the loaded controller rather than
            // the shared asset.
            waitAnima.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>("adv_icon_wait/adv_icon_wait_atlas_1"));
            
            // ファイルパスを取得し、ロードしておく
            string file_path = Application.streamingAssetsPath + "/uigis/sys/adv" + "/menu/" + "adv_icon_wait/adv_icon_wait_atlas.png";
            SpriteRenderer waitAnimaSprite = transform.Find("WaitAnima").GetComponent<SpriteRenderer>();

            // The atlas is first registered with the ResourceManager from its file path, and then
            // the sprite is fetched by key; the key has to match what Load registers.
            resource.Load(file_path, 0);
            waitAnimaSprite.sprite = resource.GetSprite("adv_icon_wait/adv_icon_wait_atlas");

            Vector3 position = new Vector3(ds.uigisdispX, ds.uigisdispY);
            // This sets a world position on the SpriteRenderer, unlike the character icon, which
            // is placed by anchoredPosition3D.
            waitAnimaSprite.transform.position = position;

            // アニメーションのコントローラとスプライトを格納
            waitAnimaIcon = new WaitIcon(waitAnima, waitAnimaSprite);

            // キャラクターアイコン背景
            GameObject chara = transform.Find("CharacterIcon").gameObject;

            // キャラクターアイコン背景の位置を設置
            UiDataSourse chara_ds = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_facepanel");
            chara.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(chara_ds.uigisdispX , chara_ds.uigisdispY , 0f);
            // Whether the character icon is visible at all comes from the "adv_area_facepanel"
            // record.
            chara.SetActive(chara_ds.uigisvisible);

            GameObject body = transform.Find("CharacterIcon/BodyParts").gameObject;
            GameObject face = transform.Find("CharacterIcon/FaceParts").gameObject;

            // メッセージウィンドウのUI
            windowUI = new MessageWindowUI(bg, chara, face, body, waitAnimaIcon, waitImage, nameframe ,menuBar ,nameText);
            windowUI.waitImage.SetActive(ds.uigisenabled);

            // windowUI must already exist here: the opacity call reads the background through it.
            SetColider();
            SetMessageWindowOpacity(UserSaveData.UserConfig.Text.OpacityValue);

            // フェード用のcanvasgroupを取得
            canvasGroup = this.gameObject.GetComponent<CanvasGroup>();

            // メッセージウィンドウを非表示状態で初期化
            CloseAlphaMessageWindow();
        }

        // コライダーの範囲設定
        private void SetColider()
        {
            // The collider rect takes its position and size from the "adv_text_frame" record, e.g.
            // an area of 1200 by 200 gives sizeDelta (1200, 200).
            RectTransform rect = GameObject.Find("MessageWindowObject/Colider/Colider").GetComponent<RectTransform>();
            DataBaseHolder dbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            UiDataSourse ds = dbHolder.GetUigis("adv_text_frame");
            rect.anchoredPosition3D = new Vector3(ds.uigisdispX , ds.uigisdispY);
            rect.sizeDelta = new Vector2(ds.uigisareawidth , ds.uigisareaheight);
            
            colider = GameObject.Find("MessageWindowObject/Colider/Colider").GetComponent<ButtonController>();
            DBUtility.GetInstance().UISetupFromDB(colider, LastDirectoryName, "adv_text_frame");

            // Hover enter and exit drive isMouseOver and mouseWaitFrame, which Update uses to show
            // or hide messageWindowButton.
            colider.onEnter.AddListener(Colider_Enter);
            colider.onExit.AddListener(Colider_Exit);
        }

        // コライダーを取得
        public ButtonController GetCollider()
        {
            return colider;
        }

        // メッセージウィンドウにテキストとフェイスのイメージを反映
        public void SetMessageWindowData()
        {
            // When no name is set, the text is cleared and the frame hidden. Because Update calls
            // this every frame, the frame stays hidden until nameFramText is set again.
            if (nameFramText == string.Empty || nameFramText == null)
            {
                windowUI.nameText.text = string.Empty;

                if (windowUI.nameframe.IsActive())
                    windowUI.nameframe.SetActive(false);

                return;
            }

            // The character record is looked up by the displayed name. When none is found, the
            // name text keeps whatever color it had before.
            Avgchar avgchar = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetAvgchar(nameFramText);
            
            if (avgchar != null)
            {
                Color color = new Color();
    
                ColorUtility.TryParseHtmlString(avgchar.text_color , out color);

                windowUI.nameText.color = color;
            }

            windowUI.nameText.text = nameFramText;

            if (!windowUI.nameframe.IsActive())
                windowUI.nameframe.SetActive(true);
        }

        // 名前プレートを設定
        public void SetNamePlate(string name)
        {
            // Update calls SetMessageWindowData every frame, which replaces this text with
            // nameFramText, or clears it, on the next frame unless nameFramText holds the same
            // value.
            windowUI.nameText.text = name;

            if (!windowUI.nameframe.IsActive())
                windowUI.nameframe.SetActive(true);
        }

        // 立ち絵を設定
        public void SetLoadFacePanel()
        {
            // All inputs come from ScriptParser fields filled elsewhere; the character name is
            // taken from the current text value so that the name plate matches the panel being
            // built.
            ResourceManager resource = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            int charaFlag = GameManager.Instance.AdvSystemCore.ScriptParser.onLoadFlag;
            List<string> bodyList = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyList;
            List<string> faceList = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceList;
            string bodyRootPath = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyRootPath;
            string faceRootPath = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceRootPath;
            List<string> bodyFileName = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyFileName;
            List<string> faceFileName = GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceFileName;

            LoadSprites loadSprites = new LoadSprites();

            // パスを取得
            string file_name = "gis.bin";
            string file_path = Application.streamingAssetsPath + "/" + file_name;
            // A file is treated as available when either gis.bin exists or the individual PNG
            // exists; a panel is given up only when both are missing.
            FileInfo gif_bin = new FileInfo(file_path);

            // If either list reference is null, nothing is loaded and the name plate is left
            // alone.
            if (bodyList != null && faceList != null)
            {
                nameFramText = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().CharaName;

                SetMessageWindowData();

                // 立ち絵ファイルを探す
                if (bodyList.Count != 0 && faceList.Count != 0)
                {
                    // This branch runs when both path lists are non-empty. The PNG existence check
                    // uses root path, file name and ".png".
                    for (int i = 0; i < bodyFileName.Count; i++)
                    {
                        string full_path = Application.streamingAssetsPath + "/" + bodyRootPath + "/" + bodyFileName[i] + ".png";
                        file_path = full_path;
                        // A return here leaves the method part-way: StandCharFace calls from
                        // earlier iterations have already run, but SetFacePanelImage is never
                        // reached, so no panel parts are created.
                        FileInfo bodytexture = new FileInfo(file_path);

                        //　gis.binもファイルも無い場合に終了させる
                        if (!gif_bin.Exists && !bodytexture.Exists)
                            return;

                        //　立ち絵の前ファイル（矩形ファイル）を探す
                        loadSprites.StandCharFace(bodyRootPath, bodyFileName[i]);
                    }

                    for (int i = 0; i < faceFileName.Count; i++)
                    {
                        string full_path = Application.streamingAssetsPath + "/" + faceRootPath + "/" + faceFileName[i] + ".png";
                        file_path = full_path;
                        FileInfo facetexture = new FileInfo(file_path);

                        //　gis.binもファイルも無い場合に終了させる
                        if (!gif_bin.Exists && !facetexture.Exists)
                            return;

                        //　顔画像の親ファイルを探す
                        loadSprites.StandCharFace(faceRootPath, faceFileName[i]);
                    }

                    // bodyList and faceList are passed as the image paths and are indexed in step
                    // with the file-name lists, so each file-name list needs at least as many
                    // entries as its path list.
                    SetFacePanelImage(bodyList, faceList, bodyFileName, faceFileName);
                }
                else
                {
                    // リスト初期化
                    List<string> bodyImagePathList = new List<string>();
                    List<string> faceImagePathList = new List<string>();

                    // 立ち絵ファイルを探す
                    for (int i = 0; i < bodyFileName.Count; i++)
                    {
                        // In this branch the paths are built from root path plus file name with no
                        // extension. ".png" is added only for the existence check, and the
                        // extension-less path is what gets stored.
                        string full_path = Application.streamingAssetsPath + "/" + bodyRootPath + "/" + bodyFileName[i];
                        file_path = full_path;
                        FileInfo bodytexture = new FileInfo(file_path + ".png");

                        //　gis.binもファイルも無い場合に終了させる
                        if (!gif_bin.Exists && !bodytexture.Exists)
                            return;

                        //　立ち絵の前ファイル（矩形ファイル）を探す
                        loadSprites.StandCharFace(bodyRootPath, bodyFileName[i]);

                        // ファイルパスをリストに追加
                        bodyImagePathList.Add(full_path);
                    }

                    for (int i = 0; i < faceFileName.Count; i++)
                    {
                        string full_path = Application.streamingAssetsPath + "/" + faceRootPath + "/" + faceFileName[i];
                        file_path = full_path;
                        FileInfo facetexture = new FileInfo(file_path + ".png");

                        //　gis.binもファイルも無い場合に終了させる
                        if (!gif_bin.Exists && !facetexture.Exists)
                            return;

                        //　顔画像の親ファイルを探す
                        loadSprites.StandCharFace(faceRootPath, faceFileName[i]);

                        // ファイルパスをリストに追加
                        faceImagePathList.Add(full_path);
                    }

                    // Each built path sits at the same index as its file name, which is the
                    // pairing SetFacePanelImage relies on.
                    SetFacePanelImage(bodyImagePathList, faceImagePathList, bodyFileName, faceFileName);
                }
            }
        }

        // 立ち絵情報を削除
        public void FacePanelRemove()
        {
            // This clears only the ScriptParser state and the character name; the already created
            // part objects stay until SetFacePanel(false) destroys them.
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyList.Clear();
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceList.Clear();
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyRootPath = string.Empty;
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceRootPath = string.Empty;
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelBodyFileName.Clear();
            GameManager.Instance.AdvSystemCore.ScriptParser.facePanelFaceFileName.Clear();
            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().CharaName = string.Empty;
        }

        // メッセージウィンドウの濃度を変更
        public void SetMessageWindowOpacity(int alpha)
        {
            // The integer is scaled by 0.01, so a config value of 80 gives an alpha of 0.8 on a
            // white tint. Only the background is affected, not the name frame or the icons.
            float value = alpha * 0.01f;
            windowUI.messagewindowBg.ImageComponent.color = new Color(1f, 1f, 1f, value);
        }

        // 毎フレーム実行
        private void Update()
        {
            // メッセージウィンドウを表示している時にメッセージを変更する
            SetMessageWindowData();

            // 待機インジケーターの更新
            WaitIconUpdate();

            // The button and the collider are looked up again when missing. Re-running SetColider
            // also re-adds the hover listeners.
            if (messageWindowButton == null)
            {
                messageWindowButton = GameObject.Find("MessageWindowButton").GetComponent<MessageWindowButton>();
            }

            if (colider == null)
            {
                SetColider();
            }

            // When the window is not open, the button is hidden every frame and the hover logic is
            // skipped.
            if (dispValue != DispValue.Open)
            {
                if (messageWindowButton != null)
                    messageWindowButton.SetActive(false);

                return;
            }

            // ウィンドウ側の画像表示をインジケーター側とシンクする
            if (windowUI.waitImage.ImageComponent.sprite != windowUI.waitIcon.sprite)
                windowUI.waitImage.ImageComponent.sprite = windowUI.waitIcon.sprite.sprite;

            // ロック中は処理しない
            if (messageWindowButton.isLock)
            {
                return;
            }

            // コライダーから情報を獲得
            if (!this.isMouseOver)
            {
                // The button is hidden only once the counter goes past 120. For example, after
                // leaving the collider it hides on the 121st frame, and stays hidden until the
                // pointer enters again.
                mouseWaitFrame++;

                if (mouseWaitFrame > 120)
                {
                    if (messageWindowButton != null)
                        messageWindowButton.SetActive(false);
                }
            }
            else
            {
                // While hovering, the button is re-shown every frame, which undoes any hiding from
                // elsewhere.
                messageWindowButton.SetActive(true);
            }
        }

        // 待機アイコンを更新
        private void WaitIconUpdate()
        {
            // Nothing changes while the window is closed. In skip and auto mode the icon stays
            // hidden. In normal (typewriter) mode it is shown once text has finished showing, and
            // hidden while text is still appearing.
            if (StatusManager.isShowMessageWindow)
            {
                // In Normal mode the icon is also only shown while waitIconCoroutine is null.
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Normal)
                {
                    if (!StatusManager.isMessageShowing)
                    {
                        if (waitIconCoroutine == null)
                        {
                            if (!windowUI.waitImage.IsActive())
                            {
                                windowUI.waitImage.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        windowUI.waitImage.SetActive(false);
                    }
                }
                else
                {
                    windowUI.waitImage.SetActive(false);
                }
            }            
        }

        // メッセージウィンドウ開閉処理
        public void Show(DispValue dispValue, int fadeTime)
        {
            // The fade time is passed through Calculator.GetCalcMillisecond before it is used as
            // the DOTween duration.
            float time = Calculator.GetCalcMillisecond(fadeTime);

            this.dispValue = dispValue;

            // Opening and closing both clear the name plate. Update brings it back as soon as
            // nameFramText is set again.
            nameFramText = string.Empty;
            windowUI.nameText.text = string.Empty;
            windowUI.nameframe.SetActive(false);

            if (dispValue == DispValue.Open)
            {
                // Without a CanvasGroup (before setup) the method returns after recording
                // dispValue, so Update still treats the window as open or closed.
                if (canvasGroup == null)
                    return;

                // The returned tween is kept so that MessageTextController can obtain it through
                // the TweenEvent handler.
                fadeTween = DoTweenOperator.Instance.FadeIn(canvasGroup, time);

                // The handler is removed before it is added, so repeated calls keep a single
                // subscription.
                MessageTextController.TweenEvent -= GetMyTween;
                MessageTextController.TweenEvent += GetMyTween;

                mouseWaitFrame = 0;

                return;
            }

            if (canvasGroup == null)
                return;

            // Face panel parts are destroyed before the fade-out starts, so the character icon
            // empties at once rather than fading.
            SetFacePanel(false);
            fadeTween = DoTweenOperator.Instance.FadeOut(canvasGroup, time);
            MessageTextController.TweenEvent -= GetMyTween;
            MessageTextController.TweenEvent += GetMyTween;
        }

        // Tweenを取得
        public Tween GetMyTween()
        {
            return fadeTween;
        }

        /// <summary>
        /// Images are named by counters that start at 1, so the first body and the first face are
        /// both "Part1" under their own parents. An empty charaName falls back to
        /// ScriptParser.faceCharaName. The path list and the file-name list are read at the same
        /// index.
        /// </summary>
        public void SetFacePanelImage(List<string> bodyImagePathList, List<string> faceImagePathList, List<string> bodyFileNameList, List<string> faceFileNameList, string charaName = "")
        {
            // 立ち絵フラグ
            int body_token = 1;
            // The body and face counters run independently, each counting up from 1.
            int face_token = 1;

            string activecharaname = GameManager.Instance.AdvSystemCore.ScriptParser.faceCharaName;

            // 体の立ち絵の作成
            for (int i = 0; i < bodyImagePathList.Count; i++)
            {
                string path = bodyImagePathList[i];
                string bodyFileName = bodyFileNameList[i];
                string write_character_name = charaName;

                // キャラ名を指定していない場合は直近のやつを使う
                if (write_character_name == string.Empty)
                {
                    write_character_name = activecharaname;
                }

                CreateBodyPanel(path, body_token, bodyFileName, write_character_name);
                body_token++;
            }

            // 顔の立ち絵の作成
            for (int i = 0; i < faceImagePathList.Count; i++)
            {
                string path = faceImagePathList[i];
                string faceFileName = faceFileNameList[i];
                string write_character_name = charaName;

                // キャラ名を指定していない場合は直近のやつを使う
                if (write_character_name == string.Empty)
                {
                    write_character_name = activecharaname;
                }

                CreateFacePanel(path, face_token, faceFileName, write_character_name);

                face_token++;
            }
        }

        // 立ち絵の作成
        private void CreateBodyPanel(string fileName, int num, string bodyName, string charaName)
        {
            // The database key is the character name followed directly by the file name. The part
            // is positioned and shown only if SetupComponent produced a sprite; otherwise it stays
            // created but unpositioned.
            ImageController image = UIManager.Create<ImageController>(windowUI.bodyParts, "Part" + num);
            image.SetupComponent(fileName);

            if (image.isSprite == true)
            {
                string write_name = charaName + bodyName;
                // The record's facexpos and faceypos become the part's local position under
                // BodyParts.
                Body_parts body = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetBodyParts(write_name);
                int x_pos = body.facexpos;
                int y_pos = body.faceypos;
                image.transform.localPosition = new Vector3(x_pos, y_pos);
                image.SetActive(true);
            }
        }

        // 顔パーツの作成
        private void CreateFacePanel(string fileName, int num, string faceName, string charaName)
        {
            // Mirrors CreateBodyPanel but looks the key up in the face-parts table and parents the
            // image under FaceParts.
            ImageController image = UIManager.Create<ImageController>(windowUI.faceParts, "Part" + num);
            image.SetupComponent(fileName);

            if (image.isSprite == true)
            {
                string write_name = charaName + faceName;

                Face_parts faceParts = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetFaceParts(write_name);
                int x_pos = faceParts.facexpos;
                int y_pos = faceParts.faceypos;
                image.transform.localPosition = new Vector3(x_pos, y_pos);
                image.SetActive(true);
            }
        }

        // キャラクターパネル反映
        public void SetFacePanel(bool isDisp)
        {
            if (!isDisp)
            {
                // Only a false argument does anything: it gathers every ImageController under
                // BodyParts and FaceParts and destroys their objects. Passing true leaves the
                // parts as they are.
                ImageController[] parts = transform.Find("CharacterIcon/BodyParts").GetComponentsInChildren<ImageController>();
                ImageController[] faceParts = transform.Find("CharacterIcon/FaceParts").GetComponentsInChildren<ImageController>();

                if (parts.Length != 0)
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // Destroy takes effect at the end of the frame, so parts created in the
                        // same frame briefly sit next to the old ones.
                        Destroy(parts[i].gameObject);
                    }
                }

                if (faceParts.Length != 0)
                {
                    for (int i = 0; i < faceParts.Length; i++)
                    {
                        Destroy(faceParts[i].gameObject);
                    }
                }
            }
        }

        // メッセージウィンドウを閉じる
        public void CloseMessageWindow()
        {
            // Sets the flag WaitIconUpdate reads. It also deactivates UIObject, which
            // GetMessageWindowState reports, and the collider, so hover events stop too.
            StatusManager.isShowMessageWindow = false;

            if (UIObject == null)
            {
                UIObject = GameObject.Find("MessageWindowObject").transform.Find("UIObject").gameObject;
            }

            UIObject.SetActive(false);
            GameObject.Find("MessageWindowObject").transform.Find("Colider").gameObject.SetActive(false);
        }

        // メッセージウィンドウを開く
        public void OpenMessageWindow()
        {
            // isMouseOver is set to true so the next Update shows the button straight away,
            // without waiting for a pointer-enter event.
            StatusManager.isShowMessageWindow = true;

            if (UIObject == null)
            {
                UIObject = GameObject.Find("MessageWindowObject").transform.Find("UIObject").gameObject;
            }
            
            UIObject.SetActive(true);

            // UIが確実に表示されるはずなので表示念押しを一瞬だけローカルに持つ
            isMouseOver = true;

            GameObject.Find("MessageWindowObject").transform.Find("Colider").gameObject.SetActive(true);
        }

        // メッセージウィンドウを取得
        public DispValue GetMessageWindowState()
        {
            // The result reflects only UIObject's own active flag, not the fade alpha or
            // dispValue.
            if (UIObject == null)
            {
                UIObject = GameObject.Find("MessageWindowObject").transform.Find("UIObject").gameObject;
            }

            if (UIObject.activeSelf)
            {
                return DispValue.Open;
            }
            
            return DispValue.Close;
        }

        #region コライダーの処理

        private void Colider_Enter()
        {
            // The button is shown here only when it is not locked; the flag and the counter are
            // reset in either case.
            if (!messageWindowButton.isLock)
                messageWindowButton.gameObject.SetActive(true);

            isMouseOver = true;
            mouseWaitFrame = 0;
        }

        private void Colider_Exit()
        {
            // mouseWaitFrame is not reset here, so Update counts up from the value Colider_Enter
            // set.
            isMouseOver = false;
        }

        #endregion

        // メッセージウィンドウを透明度で表示
        public void OpenAlphaMessageWindow()
        {
            // This sets state and alpha at once, with no tween; fadeTween keeps whatever tween it
            // last held.
            dispValue = DispValue.Open;
            messageWindowButton.SetActive(true);
            canvasGroup.alpha = 1f;
        }

        // メッセージウィンドウを透明度で非表示
        public void CloseAlphaMessageWindow()
        {
            // Needs messageWindowButton and canvasGroup to be set, which SetupComponent ensures
            // before calling it.
            dispValue = DispValue.Close;
            messageWindowButton.SetActive(false);
            canvasGroup.alpha = 0f;
        }

        #region ロード用クラス

        // 待機アイコンのクラス
        private class WaitIcon
        {
            /// <summary>
            /// Pairs the wait animation's Animator with its SpriteRenderer; Update copies the
            /// renderer's sprite onto the window's wait image.
            /// </summary>
            public Animator controller;
            public SpriteRenderer sprite;

            public WaitIcon(Animator _controller, SpriteRenderer _sprite)
            {
                controller = _controller;
                sprite = _sprite;
            }
        }

        // メッセージウィンドウのUIクラス
        private class MessageWindowUI
        {
            /// <summary>
            /// Holds the references SetupComponent resolved, so that other methods reach the window
            /// parts without searching the scene again.
            /// </summary>
            public ImageController messagewindowBg;
            public GameObject charaIcon;
            public GameObject bodyParts;
            public GameObject faceParts;
            public WaitIcon waitIcon;
            public ImageController waitImage;
            public ImageController nameframe;
            public ImageController menuBar;

            public TextMeshProUGUI nameText;

            public MessageWindowUI(ImageController _bg, GameObject _charaIcon, GameObject _face, GameObject _body, WaitIcon _waitIcon, ImageController _waitImage, ImageController _nameframe, ImageController _menuBar, TextMeshProUGUI _nametext)
            {
                messagewindowBg = _bg;
                charaIcon = _charaIcon;
                faceParts = _face;
                bodyParts = _body;
                waitIcon = _waitIcon;
                waitImage = _waitImage;
                nameframe = _nameframe;
                menuBar = _menuBar;
                nameText = _nametext;
            }
        }
        #endregion

        #region 未使用宣言

        // 未使用宣言
        public void SetWindowFlame()
        {
        }
        #endregion
    }
}
