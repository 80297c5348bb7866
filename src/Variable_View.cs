/*
 * Shows the adventure system's variables as a debug list. Start writes a loading message to the
 * Text on textList. Two seconds later, view_variable lists every permanent, in-game and local
 * variable from the GlobalManager on the same GameObject as key : value lines.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Variable_View : MonoBehaviour {

    public GameObject textList;

    private GlobalManager globalManager;
    public Dictionary<string, string> VariableLists = null;
    /// <summary>
    /// Accumulates the text and is only ever extended, so the list begins with this heading; Start
    /// schedules view_variable once.
    /// </summary>
    private string variable_list_text = "variable_Lists";

	// Use this for initialization
	void Start () {

        AddGlobalMN();
        textList.GetComponent<Text>().text = "読み込み中です";
        Invoke("view_variable", 2);
	}
	
	// Update is called once per frame
	void Update () {
    }

    void view_variable()
    {
        //変数を画面のテキストに表示する（アドベンチャーシステム）

        // Dictionaryから取得する
        VariableLists = globalManager.GetAllPermans();
        variable_list_text = variable_list_text + "\nGlobal_Permans1\n";

        foreach (KeyValuePair<string, string> item in VariableLists)
        {
            // Key, Valueの順で格納されてる
            variable_list_text = variable_list_text + "\n" + item.Key + " : " + item.Value;
        }

        VariableLists = globalManager.GetAllIngames();
        // The newline is prepended to the whole text built so far, so the finished list starts
        // with two newline characters.
        variable_list_text = "\n" + variable_list_text + "\n\nGlobal_Ingames1\n";

        foreach (KeyValuePair<string, string> item in VariableLists)
        {
            // Key, Valueの順で格納されてる
            variable_list_text = variable_list_text + "\n" + item.Key + " : " + item.Value;
        }

        VariableLists = globalManager.GetAllLocalVariable();
        variable_list_text = "\n" + variable_list_text + "\n\nLOCAL\n";

        Debug.Log("variable local");

        foreach (KeyValuePair<string, string> item in VariableLists)
        {
            Debug.Log(item.Key + ":getalllocalvaroable:" + item.Value);
            variable_list_text = variable_list_text + "\n" + item.Key + " : " + item.Value;
        }

        textList.GetComponent<Text>().text = variable_list_text;

    }

    void AddGlobalMN()
    {
        // view_variable relies on a GlobalManager on this same GameObject.
        globalManager = GetComponent<GlobalManager>();
        if (VariableLists == null)
        {
            Debug.Log("null");
        }
    }
}
