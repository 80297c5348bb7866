/*
 * Drives screen flow on top of a persistent black fade panel. SceneBase is the contract each
 * screen implements, and SceneManager holds one current scene plus at most one overlaid sub scene,
 * updating whichever is on top each frame. Transitions play the panel, swap scenes in its
 * callback, play it back, then call FadeFinish, which sets the StatusManager input flags from
 * sceneCount. LoadScene instead frees resources and loads a Unity scene behind an opaque panel.
 * Setup builds the fade canvas, Init binds to it and resets state, and Initialize boots the first
 * scene once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using CaltaDex.System;
using CaltaDex.UI;
using CaltaDex.AdvSystem;

namespace CaltaDex.AdvSystem {
	/// <summary>
	/// SceneManager calls Create and then Initialize when a scene becomes current or sub scene,
	/// UpdateScene each frame while it is on top, and Destroy when it is replaced or removed.
	/// </summary>
	public abstract class SceneBase : UIBaseObjectController {
		public abstract void Create();
        public abstract void Initialize();
        public abstract void UpdateScene();
        public abstract void Destroy();
        public abstract Tweener Fade(float endValue, float duration);
        public abstract CanvasGroup GetCanvasGroup();
        public abstract void SetActive(bool flag);
        public abstract bool GetActive();
    }

    public class SceneManager : SingletonMonoBehaviour<SceneManager> {
        //--------------------------------------------------------------
		// 
		//--------------------------- field ------------------------------

        //--------------------------- public -----------------------------
        public FadePanel fadePanel;

        //--------------------------- enum -------------------------------

        public enum FadeType {
            None = 0,       // フェードなし
            Black,          // 黒
            Cross           // クロス
        }

        public enum TabType {
            None,
            Save,
            Load,
            Visual,
            Event,
            Music,
            Backlog,
            Popupmenu
        }

        //--------------------------- private ----------------------------

        private bool isNowSceneNotNull = false;                 // 現在シーンの存在フラグ
        /// <summary>
        /// Set by the first Initialize call; ChangeScene frees resources and destroys the outgoing
        /// scene only while it is true.
        /// </summary>
        private bool isStartUp      = false;                    // 起動チェック
        private FadeType fadeType   = FadeType.None;            // フェードタイプ
        /// <summary>
        /// Holds the Unity scene name between LoadScene and its fade callback, which takes no
        /// arguments.
        /// </summary>
        private string scenename = string.Empty;                // シーン動的変数

        //--------------------------------------------------------------
		// 
		//---------------------- public プロパティ -------------------------

        public SceneBase NowScene { get; private set; }         // 現在シーン
        public SceneBase SubScene { get; private set; }         // サブシーン
        public SceneBase OldScene { get; private set; }         // 前の画面

        /// <summary>
        /// SetScene, SubSceneDelete and LoadScene reset it to 1, and each faded AddScene adds one;
        /// FadeFinish enables right-click return only while it exceeds 1.
        /// </summary>
        public int sceneCount { get; private set; }             // サブシーンカウント

        public bool isSubScene { get; set; }                    // サブシーン存在チェック

        public bool isOldScene { get; private set; }            // 前の画面からの遷移かを判定する

        /// <summary>
        /// True while a fade tween runs and also while the panel is even slightly opaque, so a
        /// fade-out that ends on black still counts as fading.
        /// </summary>
        public bool IsFading {
            get {
                return fadePanel.IsFading || fadePanel.Alpha > 0f;
            }
        }

        public TabType SceneType { get; set; }                  // ステータス用で使用するもの Initialize()で初期化

        //--------------------------------------------------------------
		// 
		//--------------------------- method ------------------------------

		public void Setup() {
            // Builds the overlay canvas and black panel in code; the names FadeCanvas and
            // FadePanel must match the path Init looks up, so Setup has to run before Init.
            this.gameObject.name = "SceneManager";
            GameObject FadeCanvasObj = new GameObject("FadeCanvas");
            FadeCanvasObj.transform.SetParent(this.transform);
            Canvas canvas = FadeCanvasObj.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = 999;
            FadeCanvasObj.AddComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            FadeCanvasObj.AddComponent<GraphicRaycaster>();
            FadeCanvasObj.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
            FadeCanvasObj.GetComponent<Canvas>().additionalShaderChannels = (AdditionalCanvasShaderChannels.Normal);
            FadeCanvasObj.GetComponent<Canvas>().additionalShaderChannels = (AdditionalCanvasShaderChannels.TexCoord1);
            FadeCanvasObj.layer = 5;

            GameObject FadePanelObj = new GameObject("FadePanel");
            FadePanelObj.transform.SetParent(FadeCanvasObj.transform, false);
            FadePanelObj.AddComponent<Image>().color = Color.black;
            // The panel is anchored and pivoted at the top-left corner and sized to the 1280x720
            // reference resolution, so with ScaleWithScreenSize it covers the reference screen
            // area.
            FadePanelObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
            FadePanelObj.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            FadePanelObj.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            FadePanelObj.GetComponent<RectTransform>().pivot = new Vector2(0, 1);

            fadePanel = FadePanelObj.AddComponent<FadePanel>();
            fadePanel.Alpha = 0f;
        }

		public void Init() {
            NowScene = null;
            SubScene = null;
            OldScene = null;
            isNowSceneNotNull = false;
            isStartUp = false;
            isSubScene = false;
            SceneType = TabType.None;
            fadeType = FadeType.None;
            sceneCount = 1; // ロールバックは1

            StatusManager.isRightClickReturnScene = false;

            // Rebinds the panel from the hierarchy Setup created and keeps the manager alive
            // across Unity scene loads, which OnFadeOutFinish needs to fade back in after
            // LoadScene.
            fadePanel = this.transform.Find("FadeCanvas/FadePanel").GetComponent<FadePanel>();
            DontDestroyOnLoad(this.gameObject);
            fadePanel.Alpha = 0f;
            fadePanel.SetActive(false);
        }

        /// <summary>
        /// 起動後画面の指定
		/// Title以外のシーンからタイトルに行く際は不要
		/// ゲーム進行を行い、直接シーンを呼び出す際に使用
		/// </summary>
        public void Set(SceneBase firstScene) {
            NowScene = firstScene;
            NowScene.Create();
            NowScene.Initialize();
            isNowSceneNotNull = true;
        }

        /// <summary>
        /// リソース書き換え用にシーンを呼び出す
        /// </summary>
        /// <param name="scene">Scene.</param>
        public void LoadResourceScene(SceneBase scene) {
            // Clears every reference and flag so the given scene starts as if freshly booted. It
            // then builds the scene and plays the panel with true, the same call ChangeScene makes
            // once the new scene exists.
            NowScene = null;
            SubScene = null;
            OldScene = null;
            isNowSceneNotNull = false;
            isSubScene = false;
            isOldScene = false;
            SceneType = TabType.None;
            fadeType = FadeType.None;
            sceneCount = 1;
            StatusManager.isStopSceneUpdate = false;

            NowScene = scene;
            NowScene.Create();
            NowScene.Initialize();
            fadePanel.Play (true, Sysconf.Instance.SCENECHANGE_FADETIME, true, null);
            // 前の画面からの遷移かを判定する
            OldScene = NowScene;
            isNowSceneNotNull = true;
        }

        // Initializeは起動時に１度だけ行う
        public void Initialize() {
            // Runs only on the first call: boots BootSceneController through Set and plays the
            // panel. It also sets isStartUp, so later ChangeScene calls clean up before swapping.
            if (!isStartUp) {
                BootSceneController scene = new BootSceneController();
                Set(scene);
                fadePanel.Play (true, Sysconf.Instance.SCENECHANGE_FADETIME, true, null);
                isStartUp = true;

                // 前の画面からの遷移かを判定する
                OldScene = NowScene;
                isNowSceneNotNull = true;
                isOldScene = false;
            }
        }

        public void UpdateScene() {
            // Only one scene updates per frame: the sub scene while one is shown, otherwise the
            // current scene. The StatusManager flag pauses both.
            if (StatusManager.isStopSceneUpdate) {
                return;
            }
            if (isSubScene) {
                SubScene.UpdateScene();
            } else if (isNowSceneNotNull) {
                NowScene.UpdateScene();
            }
        }

        // シーンを呼び出す
        public void SetScene(SceneBase nextScene, FadeType fadetype) {
            // NowScene is activated before the swap because ChangeScene destroys and replaces the
            // current scene only when GetActive reports true.
            sceneCount = 1;
            NowScene.SetActive(true);
            switch (fadetype) {
                // FadeTypeがNoneの時はそのまま遷移
                case FadeType.None:
                    ChangeScene(nextScene, fadetype);
                    break;
                case FadeType.Black:
                    // Black and Cross take the same path here: the panel is played with false, and
                    // ChangeScene runs in its completion callback.
                    fadePanel.Play(false, Sysconf.Instance.SCENECHANGE_FADETIME, true, delegate() {
                        ChangeScene(nextScene, fadetype);
                    });
                    break;

                case FadeType.Cross:
                    fadePanel.Play(false, Sysconf.Instance.SCENECHANGE_FADETIME, true, delegate() {
                        ChangeScene(nextScene, fadetype);
                    });
                    break;
            }
            this.fadeType = fadetype;
        }

        private void ChangeScene(SceneBase nextScene, FadeType fadetype) {
            StatusManager.isRightClickReturnScene = false;

            // 起動時
            if (isStartUp) {
                // リソース削除  シーンタイプが操作不可なら削除しないので先に処理
                ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
                // Transitions from a loaded game call SpriteRemoveMoreThan(0) and others call
                // SpriteRemoveSetPriority(0); all audio clips are destroyed in either case.
                if(StatusManager.isSceneFromLoad) {
                    resourceManager.SpriteRemoveMoreThan(0);
                } else {
                    resourceManager.SpriteRemoveSetPriority(0);
                }
                GameManager.Instance.SoundResourceManager.DestroyAllAudioClip();
                // シーン破棄
                OldScene = NowScene;
                isOldScene = true;
		        if (NowScene.GetActive()) {
                    NowScene.Destroy();
                    Destroy(NowScene);
                    isNowSceneNotNull = false;
                }
            }

            if (NowScene.GetActive()) {
                //現在シーンを次シーンにあてる
                NowScene = nextScene;
                NowScene.Create();
                NowScene.Initialize();
                //現在シーンも生成
                isNowSceneNotNull = true;
            }

            // サブ画面時
            if (isSubScene) {
                // With a sub scene open, its removal takes over the fade back and FadeFinish, so
                // returning here keeps the panel from playing twice.
                DeleteSubSceneActiveNewScene(nextScene, fadetype);
                return;
            }

            // FadeTypeがNoneの時
            if (fadetype == FadeType.None) {
                FadeFinish();
            } else {
                fadePanel.Play(true, Sysconf.Instance.SCENECHANGE_FADETIME, true, FadeFinish);
            }
        }

        //サブシーンを消して新しいシーンを起動する
        //ただし、タイトルに戻る、ロードみたいな起動後にシーンを呼び出すと、現在シーンが消えるだけなのでその都度最適な呼び出し方を行うこと
        public void DeleteSubSceneActiveNewScene(SceneBase nextScene, FadeType fadetype) {
            // Blocks user actions until FadeFinish clears the flag at the end of SubSceneDelete_,
            // which runs with no callback and the caller's fade type.
            StatusManager.isNotUserAction = true;
            SubSceneDelete_(null, fadetype);
        }

        // シーンを上に被せていく
        public void AddScene(SceneBase addScene, bool isFade = true, bool nowSceneActive = false) {
            // Only faded overlays are counted: the first faded AddScene after SetScene makes
            // sceneCount 2, so FadeFinish enables right-click return. An unfaded AddScene leaves
            // the count unchanged.
            if (isFade) {
                sceneCount += 1;
            }
            if (isFade) {
                fadePanel.Play(false, Sysconf.Instance.SCENECHANGE_FADETIME, true, delegate() {
                    AddScene_Create(addScene, isFade, nowSceneActive);
                });
            } else {
                AddScene_Create(addScene, isFade, nowSceneActive);
            }
        }

        private void AddScene_Create(SceneBase addScene, bool isFade, bool nowSceneActive) {
            // With sceneCount above 1 and a sub scene already open, the previous overlay becomes
            // OldScene; otherwise the base scene does. Example: SetScene and then two faded
            // AddScene calls give 3, so the second call records the first overlay.
            if (sceneCount > 1 && isSubScene) {
                OldScene = SubScene;
                isOldScene = true;
            } else {
                OldScene = NowScene;
                isOldScene = true;
            }

            // 余分なシーンを削除
            if (isSubScene) {
                // Only one sub scene exists at a time, so any open one is destroyed before the new
                // one replaces it.
                SubScene.Destroy();
                Destroy(SubScene);
                isSubScene = false;
            }

            // シーンを追加する
            SubScene = addScene;
            isSubScene = true;
            SubScene.Create();
            SubScene.Initialize();

            // NowSceneがアクティブじゃないなら表示する
            if (nowSceneActive) {
                NowScene.SetActive(true);
            }

            if (isFade) {
                fadePanel.Play(true, Sysconf.Instance.SCENECHANGE_FADETIME, true, FadeFinish);
            } else {
                FadeFinish();
            }
        }

        /// <summary>
        /// Ends ChangeScene, AddScene_Create and SubSceneDelete_. It re-enables user actions and
        /// enables right-click return only while faded overlays remain, that is, while sceneCount
        /// is above 1.
        /// </summary>
        private void FadeFinish() {
            StatusManager.isNotUserAction = false;
            if (sceneCount > 1) {
                StatusManager.isRightClickReturnScene = true;
            } else {
                StatusManager.isRightClickReturnScene = false;
            }
        }

        // 上に被せていったシーンを削除して、戻る
        public void SubSceneDelete(UnityAction method, FadeType fadeType = FadeType.Cross) {
            // Resetting sceneCount first makes the later FadeFinish disable right-click return.
            // The default fade is Cross, and None removes the sub scene at once.
            sceneCount = 1;

            if (fadeType == FadeType.None) {
                SubSceneDelete_(method, fadeType);
            } else {
                fadePanel.Play(false, Sysconf.Instance.SCENECHANGE_FADETIME, true, delegate() {
                    SubSceneDelete_(method, fadeType);
                });
            }
        }

        private void SubSceneDelete_(UnityAction method, FadeType fadeType) {
            sceneCount = 1;

            // 余分なシーンを削除
            if (isSubScene) {
                SubScene.Destroy();
                Destroy(SubScene);
                isSubScene = false;
            } 
            // The callback runs after the sub scene is gone and before the panel plays back, so
            // with a fade the caller can change the visible scene while the panel covers it.
            if (method != null) {
                method.Invoke();
            }

            if (fadeType == FadeType.None) {
                FadeFinish();
            } else {
                fadePanel.Play(true, Sysconf.Instance.SCENECHANGE_FADETIME, true, FadeFinish);
            }
        }

        public void LoadScene(string sceneName) {
            scenename = sceneName;
            fadePanel.Play(false, Sysconf.Instance.SCENECHANGE_FADETIME, true, OnFadeOutFinish);
        }

        private void OnFadeOutFinish() {
            // 現在、使用しているシーンを削除
            if (isSubScene) {
                // The sub scene is destroyed through its own Destroy, and the current scene only
                // when the active Unity scene is TestMain.
                SubScene.Destroy();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "TestMain") {
                NowScene.Destroy();
            }
            
            if (GameManager.Instance.DialogManager.IsCreateDialog()) {
                GameManager.Instance.DialogManager.Destory();
            }
            
            // NowScene keeps its reference, but with isNowSceneNotNull false UpdateScene no longer
            // calls it.
            sceneCount = 1;
            isOldScene = false;
            isNowSceneNotNull = false;
            StatusManager.isNotUserAction = false; //メニュー出す条件に使用後、フラグを戻す
            StatusManager.isRightClickReturnScene = false;
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            isSubScene = false;

            // リソース削除
            SingletonMonoBehaviour<ResourceManager>.Instance.AllSpriteRemove();
            // 残りゴミ削除
            global::System.GC.Collect();
            // Sprites are released, and a collection plus UnloadUnusedAssets run before the load,
            // so the old screen's assets can be freed.
            Resources.UnloadUnusedAssets();
            UnityEngine.SceneManagement.SceneManager.LoadScene(scenename);
            // Unity completes LoadScene on a later frame, so the panel is forced fully opaque here
            // and fades in from black. The manager survives the load through DontDestroyOnLoad in
            // Init.
            fadePanel.gameObject.SetActive(true);
            fadePanel.Alpha = 1.0f;
            fadePanel.Play(true, Sysconf.Instance.SCENECHANGE_FADETIME, true, null);
        }

        public TabType GetSceneType() {
            return SceneType;
        }
    }
}
