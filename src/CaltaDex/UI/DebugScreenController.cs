/*
 * Debug screen for jumping into a scenario at a chosen label. Initialize lists one button per
 * script file known to GlobalManager. Pressing one fills a second scroll list with the global
 * labels whose script value equals that file. Pressing a label loads the scenario at that label
 * and switches to the adventure scene with a black fade.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Xml.Serialization;
using CaltaDex.System.Logger;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// デバッグ画面用クラス
    /// </summary>
    /// <remarks>デバッグ画面</remarks>
    public class DebugScreenController : UIBaseObjectController
    {
        GlobalManager globalMgr;//!<グローバルの情報をマネージャーから取得
		private const string DebugButtonPrefabPath = "Prefabs/UI/DebugSceneButton";// プレファブ格納先ファイルパス

		ResourceManager mgr;//!<リソースマネージャー

		List<GameObject> scriptNameList = new List<GameObject>();//!<スクリプト名のリスト
		List<GameObject> labelNameList = new List<GameObject>();//!<ラベル名のリスト
		/// <summary>
		/// Filled in Initialize from one label table: entry i of keysList is a label and entry i of
		/// valsList is the script it belongs to, and ShowLocalLabel relies on that pairing.
		/// </summary>
		List<string> keysList = new List<string>();//!<ラベル配列
		List<string> valsList = new List<string>();//!<スクリプト配列

		/// <summary>
		/// Initialize今からやるよ
		/// </summary>
		public void Initialize()
        {
			mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            //GlobalManagerの取得
            globalMgr = GlobalManager.Instance;
			var content = transform.Find("ScrollRect").Find("Content");
			
			List<string> keyList = new List<string>(globalMgr.GetAllGlobalLabel().Keys);
			List<string> valueList = new List<string>(globalMgr.GetAllGlobalLabel().Values);
			//ラベル配列を初期化
			keysList = keyList;
			//スクリプト配列を初期化
			valsList = valueList;
			//スクリプトファイル群で回る
			foreach (string file in globalMgr.scrFiles)
			{
				//スクリプト本体（xmlとかtxt）ファイルの名前取得
				var fileName = Path.GetFileName(file);
				//スクリプトファイルが置かれているディレクトリ取得
				var dirName = Path.GetFileName(Path.GetDirectoryName(file)) + "/";
				//ルートディレクトリに置いていた時の処理
				if (dirName == "scripts/")
				{
					// Files directly under scripts show only their name, while others keep their
					// folder. Example: scripts/ch1/a.xml shows as ch1/a.xml, and scripts/a.xml
					// shows as a.xml.
					dirName = string.Empty;
				}
				//ファイル名とディレクトリをくっつけて
				var picFileName = dirName + fileName;


				//プレファブ取得
				var prefabTxt = mgr.LoadResource<GameObject>(DebugButtonPrefabPath);

				//プレファブから生成
				var button = Instantiate(prefabTxt);
				button.transform.SetParent(content);

				//スクリプト名を描いて
				button.GetComponentInChildren<Text>().text = picFileName;

				//ボタンにイベントつける
				button.GetComponentInChildren<Button>().onClick.AddListener(() => ShowLocalLabel(file));

				//リストの末尾に詰め込む
				scriptNameList.Add(button);
			}		
        }

        /// <summary>
        /// シーンの内容を更新
        /// </summary>
        public void UpdateScene()
        {
            
        }

		/// <summary>
		/// ローカルラベル描写用のメソッド
		/// </summary>
		/// <param name="fileName">スクリプトファイル名</param>
		private void ShowLocalLabel(string fileName)
		{
			//もし生成済みのボタンがあるなら
			if (labelNameList.Count > 0)
			{
				//全部消す
				foreach (var item in labelNameList)
				{
					// Label buttons from the previous script are destroyed, so only the new
					// script's labels remain.
					Destroy(item);
				}
				//リスト空にする
				labelNameList.Clear();
			}

			//ラベルが描かれるとこ
			var content = transform.Find("ScrollRect2").Find("Content");

            //ふつうに数える
			var num = 0;

			// Holds only the matching labels, in the same order as the buttons created, so a
			// button's numeric name indexes it.
			List<string> temp = new List<string>();

			//ラベル配列
			for (int i = 0; i < valsList.Count; i++)
			{
				//ローカルラベルの値が同じ
				if (valsList[i] == fileName)
				{
					// 一時ラベルリストを作成
					temp.Add(keysList[i]);

					//プレファブの中身掴んで
					var prefabTxt = mgr.LoadResource<GameObject>(DebugButtonPrefabPath);

					//生成して
					var btn = Instantiate(prefabTxt);

					//番号付けて
					btn.name = num.ToString();
					btn.transform.SetParent(content);

					//テキストに描いて
					btn.GetComponentInChildren<Text>().text = keysList[i];


					// The closure parses the button's name at click time. Example: if matches sit
					// at i = 3 and i = 7, temp is [keysList[3], keysList[7]] and the buttons are
					// named 0 and 1.
					btn.GetComponentInChildren<Button>().onClick.AddListener(() => JumpLocalLabel(fileName, temp[int.Parse(btn.name)]));

					//ふつうに数えて
					num++;

					labelNameList.Add(btn);

				}
			}
		}

		/// <summary>
		/// ローカルラベル押せた時の処理
		/// </summary>
		/// <param name="scriptName">選択されたスクリプトファイル名</param>
		/// <param name="labelName">選択されたラベル名</param>
		private void JumpLocalLabel(string scriptName, string labelName)
		{
			// Only the file name is passed on, and any directory part of the path is dropped.
			string file = Path.GetFileName(scriptName);

			//パラメーターと一緒にシーンに渡す
			GameManager.Instance.AdvSystemCore.LoadScenarioFile(file, labelName, string.Empty, -1, true);

			//アドベンチャーに移る
			CaltaDex.AdvSystem.SceneManager.Instance.SetScene(new CaltaDex.AdvSystem.AdventureSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
		}
    }
}
