/*
 * Holds one GameManager, built when the type is first used, and through it the game's shared
 * subsystems. Init must run before any property is read, since every property stays null until
 * then. Init creates the canvas manager before reading the sound resource manager and system core
 * off that canvas, and it initializes the adventure core right after creating it. ClickNextOrder
 * turns a click into one of three outcomes: marking the message window as shown, cancelling the
 * wait and advancing the script, or finishing the running text animation.
 */
using UnityEngine;

using CaltaDex;
using CaltaDex.System;
using CaltaDex.UI;
using CaltaDex.AdvSystem;

namespace CaltaDex
{
	/// <summary>
	/// ゲームマネージャクラス
	/// </summary>
	public class GameManager
	{
		#region getter/setter

		/// <summary>
		/// シングルトンパターンインスタンス取得
		/// </summary>
		/// <value>シングルトンパターンインスタンス</value>
		public static GameManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// システムコアを取得
		/// </summary>
		/// <value>アドベンチャー統合のシステムコア</value>
		public SystemCore SystemCore { get; private set; }
	    /// <summary>
	    /// アドベンチャー統合のシステムコアを取得
	    /// </summary>
	    public CaltaDex.AdvSystem.AdvSystemCore AdvSystemCore { get; private set; }
		/// <summary>
		/// キャンバスマネージャを取得
		/// </summary>
		/// <value>キャンバスマネージャ</value>
		public CanvasManager CanvasManager { get; private set; }

		/// <summary>
		/// セーブデータマネージャを取得
		/// </summary>
		/// <value>セーブデータマネージャ</value>
		public SaveDataManager SaveDataManager { get; private set; }

		/// <summary>
		/// バックログマネージャを取得
		/// </summary>
		/// <value>バックログマネージャ</value>
		public BacklogManager BacklogManager { get; private set; }

	    /// <summary>
	    /// ダイアログマネージャを取得
	    /// </summary>
	    /// <value>ダイアログマネージャ</value>
	    public DialogManager DialogManager { get; private set; }

	    /// <summary>
	    /// サウンドリソースマネージャを取得
	    /// </summary>
	    /// <value>サウンドリソースマネージャ</value>
	    public SoundResourceManager SoundResourceManager { get; private set; }

		public MouseCursorManager MouseCursorManager { get; private set; }

	    public WrapperManager WrapperManager { get; private set; }

	    public RootPathManager RootPathManager { get; private set; }
		#endregion

		/// <summary>
		/// シングルトンパターンインスタンス
		/// </summary>
		private static GameManager instance = new GameManager();

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			SaveDataManager = new SaveDataManager();
	        CanvasManager = new CanvasManager();
	        // Reads a component from the canvas that CanvasManager, built on the line above,
	        // provides, so these two lines must stay after it.
	        SoundResourceManager = CanvasManager.GetCanvas().GetComponent<SoundResourceManager>();
			SystemCore = CanvasManager.GetCanvas().GetComponent<SystemCore>();
	        AdvSystemCore = new CaltaDex.AdvSystem.AdvSystemCore();
	        // Runs once per GameManager.Init; GameViewController calls AdvSystemCore.Init again
	        // when the scene reloads.
	        AdvSystemCore.Init();
			BacklogManager = new CaltaDex.UI.BacklogManager();
	        DialogManager = new CaltaDex.UI.DialogManager();
	        WrapperManager = new WrapperManager();
	        RootPathManager = new RootPathManager();
	        MouseCursorManager = new MouseCursorManager();
	    }

	    #region アドベンチャースキップ&クリック処理
	    /// <summary>
	    /// スクリプトを次へ進める
	    /// </summary>
	    public void NextOrder()
	    {
	        // While a message is still being shown, a request to advance is ignored, not queued.
	        if (StatusManager.isMessageShowing)
	        {
	            return;
	        }

	        //コマンド命令プロセスへ
	        AdvSystemCore.ScriptProgress();
	    }

	    /// <summary>
	    /// 画面サイクルプロセス
	    /// </summary>
	    public void ClickNextOrder()
	    {
	        //初回チェック
	        if (!StatusManager.isShowMessageWindow)
	        {
	            // The first click while isShowMessageWindow is false only sets it and does not
	            // advance the script.
	            StatusManager.isShowMessageWindow = true;
	            return;
	        }

	        //次かける
	        if (StatusManager.isClickNextOrder && StatusManager.isNextOrder)
	        {
	            // The pending wait is cancelled before advancing; NextOrder may still do nothing
	            // if a message is showing.
	            WrapperManager.WaitWrapper.WaitCancel();
	            NextOrder();
	        }
	        //テキストアニメーション待ちくりっく
	        else
	        {
	            if (StatusManager.WaitCancelType == CaltaDex.System.WaitScriptController.CancelType.ClickCancel
	                || StatusManager.WaitCancelType == CaltaDex.System.WaitScriptController.CancelType.AllTypeCancel)
	            {
	                // Otherwise a click during a click-cancelable wait (AllTypeCancel is one too)
	                // finishes the text animation instead of advancing.
	                AdvSystemCore.ScriptParser.AnimationComplete();
	            }
	        }
	    }
	    #endregion
	}
}
