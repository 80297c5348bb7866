/*
 * Keeps game-wide state in public static fields, so every script that touches StatusManager shares
 * one copy for the whole run without creating an instance. The flags cover message display,
 * dialogs and screens, where a scene transition came from, and waiting; the enums below name the
 * message mode, game mode and gallery view. Fields without an initialiser start at their type
 * default, which is false or the enum's zero member. Of the AdvPatam values, isNextOrder,
 * isClickNextOrder, isFirstStart and isShowMessageWindow start true, the panel, page and id
 * numbers start at -1, and the strings start empty.
 */
using UnityEngine;

namespace CaltaDex
{
    public class StatusManager
    {
        #region Parmeter
        
        /// <summary>
        /// Current message progression mode; it starts as Normal, the enum's first member, until
        /// something assigns Skip or Auto.
        /// </summary>
        public static MessageTextMode messageTextMode;
        /// <summary>
        /// It has the same enum type as messageTextMode, so a remembered mode can be restored by
        /// plain assignment.
        /// </summary>
        public static MessageTextMode messageContinuation;      // 以前の会話モードを記憶
        public static bool isCanNotClick;                       // クリック不可
        public static bool isMessageShowing;                    // 会話文を表示中
        public static bool isMessageShowAll;                    // 会話文を全て表示
        public static bool isScriptWait;
        public static bool isReplay;                            // リプレイフラグ
        public static bool isShowBacklog;                       // バックログ画面判定フラグ
        public static bool isShowHelp;                          // ヘルプ画面判定フラグ
        public static bool isShowPopupmenu;                     // ポップアップメニュー画面判定フラグ
        public static bool isSceneFromTitle;                    // タイトルから最初の呼び出しか
        public static bool isSceneGotoPopupMenu;
        public static bool isQuickSaveDelay;                     // クイックセーブ用ディレイ判定
        public static bool isSceneFromLoad;                     // ロードシーン確認フラグ
        public static bool isSceneFromQuickLoad;                // クイックロードシーン確認フラグ
        public static bool isSaveDataSwapFlag;                  // スワップシーン判定フラグ
        public static bool isSceneFromGame;                     // ゲーム画面個別呼出し判定
        public static bool isRightClickReturnScene;             // 右クリックシーン判定
        public static bool isStopSceneUpdate;                   // シーンの更新を止める
        public static bool isNotUserAction;    //     ユーザーアクションを止める
        public static bool isGameDisplay;     // ゲームがDisplayしているかどうか

        /// <summary>
        /// The wait type and cancel type are nested types of CaltaDex.System.WaitScriptController,
        /// and both start at their type's default value.
        /// </summary>
        public static CaltaDex.System.WaitScriptController.UserActionWaitType UserActionWait;
        public static CaltaDex.System.WaitScriptController.CancelType  WaitCancelType;
        /// <summary>
        /// Starts as None until something assigns Debug or Master.
        /// </summary>
        public static GameMode gameMode;                 // Gameの状態
        /// <summary>
        /// Starts as Main, the first member.
        /// </summary>
        public static CGGalleryState cgGalleryState;     // CGGalleryの表示状態

        #endregion Parmeter

        #region AdvPatam
        /// <summary>DB生成中 </summary>
        public static bool isNextOrder = true;
        /// <summary>DB生成中</summary>
        public static bool isClickNextOrder = true;
        /// <summary>アドベンチャーシーンの行って来い</summary>
        public static bool isNotAdvSceneBack;
        /// <summary>初回起動から行って来いしているか</summary>
        public static bool isFirstStart = true;
        /// <summary>メッセージウィンドウを表示するか</summary>
        public static bool isShowMessageWindow = true;
        /// <summary>セーブロードイベントパネル番号</summary>
        public static int isSceneEventPanelNumber = -1;
        /// <summary>データベースの直接の取得用パス</summary>
        public static string dbPath = string.Empty;
        /// <summary>示すセーブロードページ番号</summary>
        public static int isSaveLoadCurrentPageNum = -1;
        /// <summary>読み込みファイルの拡張子</summary>
        public static string falg = string.Empty;
        /// <summary>LoadFilePanelの種類(local or google)</summary>
        public static string loadFilePanelType = string.Empty;
        /// <summary>LoadFilePanelの種類(local or google)のID</summary>
        public static int loadFilePanelId = -1;
        /// <summary>ゲームがフォーカスされているかどうか</summary>
        public static bool isGameFocusFlag;
        
        /// <summary>
        /// Dialog関連フラグ
        /// </summary>
        /// <remarks>
        /// isShowDialog       = ウィンドウ
        /// isScriptShowDialog = ウィンドウ表示スクリプト
        /// isWaiting          = 待機中
        /// isTitleBackDialog  = タイトル画面に戻る際のダイアログ
        /// </remarks>
        public static bool isShowDialog;
        public static bool isScriptShowDialog;
        public static bool isWaiting;
        public static bool isTitleBackDialog;
        #endregion AdvPatam   
        #region Enum
#pragma warning disable
        /// <summary>
        /// Normal, Skip and Auto are the values messageTextMode and messageContinuation can hold;
        /// because those fields are static, a change is seen everywhere at once.
        /// </summary>
        public enum MessageTextMode
        {
            Normal,
            Skip,
            Auto
        }
        /// <summary>
        /// None is listed first, so it is the value of a gameMode that has never been assigned.
        /// </summary>
        public enum GameMode
        {
            None,
            Debug,
            Master,
        }

        // CGGalleryState状態識別用
        public enum CGGalleryState
        {
            Main,       // メインのCGGallery画面
            Preview,    // プレビューのCGGallery画面
        }

        #endregion Enum

        #region MyRegion

        /// <summary>
        /// シーンが変わった時の状態初期化
        /// </summary>
        public static void SceneInitialize()
        {
        }

        #endregion
    }
}
