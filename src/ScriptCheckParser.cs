/*
 * Dry-runs the game's scripts from a global label to find out whether a \SCENE_START line is
 * reached, without running any game commands. Script text comes from the packed scripts.bin, found
 * through the scripts.idx entries the constructor loads, or from loose files in the streaming
 * assets scripts folder. ReadFile loads one file, and SplitScript reduces it to one entry per
 * source line, keeping only labels, jumps, conditions, $ assignments and braces.
 * AnalysisScriptLine then walks those entries from nowActiveLine. Jumps reload files through
 * ReadFile, GOSUB and RETURN use two parallel stacks, and $ assignments go to a temporary
 * dictionary.
 */
using CaltaDex.System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// スクリプトファイルの解析・分割クラス
/// </summary>
public class ScriptCheckParser
{
    //スクリプトファイル分割
    private GlobalManager globalManager;
    /// <summary>
    /// File list from the GlobalManager, filled in by CheckScriptParser.
    /// </summary>
    private string[] scriptAllFileName;
    /// <summary>
    /// Raw lines of the file being split, divided on '\n' only; any '\r' is removed later in
    /// SplitScript.
    /// </summary>
    private string[] scriptLine;
    /// <summary>
    /// Index into analysisScriptline of the entry being walked; label positions and return points
    /// use the same index.
    /// </summary>
    private int nowActiveLine;

    //if文用
    private bool ifFastenFlag;
    /// <summary>
    /// Number of taken if blocks whose closing } has not been seen yet; ifFastenFlag is true while
    /// this is above zero.
    /// </summary>
    private int ifFastenCount;
    /// <summary>
    /// ifFlag and elseIfFlag record whether the chain's if or an else if was taken, and a following
    /// else runs only when neither was.
    /// </summary>
    private bool ifFlag;
    private bool elseIfFlag;

    /// <summary>パック情報</summary>
    private List<PackInfo> packInfoList = new List<PackInfo>();

    /// <summary>改行 文字列(Window)</summary>
    private string splitLinefeedn = "\n";

    /// <summary>改行 文字列(Linux)</summary>
    private string splitLinefeedr = "\r";

    /// <summary>半角スペース文字列</summary>
    private string splitHalfSpace = " ";

    /// <summary>"[" 文字列</summary>
    private string splitPreParenthesis = "[";

    /// <summary>チルダ文字</summary>
    private string splitTilda = "~";

    /// <summary>"/"</summary>
    private string splitSlash = "/";

    /// <summary>スクリプトファイルを分割した情報</summary>
    private List<string> analysisScriptline = new List<string>();

    /// <summary>ラベル移動情報</summary>
    private Dictionary<string, int> Label = new Dictionary<string, int>();

    /// <summary>ラベルを作成したファイル名</summary>
    private string nowFileName = string.Empty;

    /// <summary>戻り先のスクリプトファイル名リスト;/// </summary>
    private List<string> returnScriptFileName = new List<string>();

    /// <summary>戻り先のスクリプト行数リスト;/// </summary>
    private List<int> returnScriptLineNum = new List<int>();

    /// <summary>一時変数リスト</summary>
    private Dictionary<string, string> oneTimeVariableDic = new Dictionary<string, string>();

    /// <summary>一時メソッドリスト</summary>
    private List<string> oneTimeMethodDic = new List<string>();

    /// <summary>
    /// The index is read only when scripts.bin exists; with scripts.bin present but scripts.idx
    /// absent, packInfoList stays empty and GetScriptFile loads nothing.
    /// </summary>
    public ScriptCheckParser()
    {
        // All label-to-file lookups and in-game variable reads go through this GlobalManager
        // instance.
        globalManager = SingletonMonoBehaviour<GlobalManager>.Instance;

        //bin有りの場合の読込み方を決める
        if (CheckScriptBinFile())
        {
            DataEncrypt dataEncrypt = new DataEncrypt();

            //インデックスファイルからファイルリストを取得
            string idxpath = Application.streamingAssetsPath + @"/scripts.idx";

            if (File.Exists(idxpath))
            {
                dataEncrypt.DecryptPackInfo(idxpath, out packInfoList);
            }
        }
    }

    /// <summary>
    /// スクリプトファイルの読込み
    /// </summary>
    /// <param name="labelName">移動予定のラベル名</param>
    public bool CheckScriptParser(string labelName)
    {
        //スクリプトファイル数分取得
        scriptAllFileName = globalManager.GetAllScriptFile();

        //スクリプトファイル読込み
        ReadFile(string.Empty, labelName);

        // True only when the walk reached a \SCENE_START line; an unknown start label loads
        // nothing, so a new parser has no lines and returns false.
        if (AnalysisScriptLine())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// スクリプトファイルのバイナリチェックを行う
    /// </summary>
    /// <returns>ファイルの有無</returns>
    private bool CheckScriptBinFile()
    {
        // This file test decides, on every load, whether packed or loose scripts are used.
        string path = Application.streamingAssetsPath + @"/scripts.bin";
        return File.Exists(path);
    }

    /// <summary>
    /// バイナリからスクリプトファイルを取得
    /// </summary>
    private void GetScriptFile(string fileName)
    {
        // Takes the first index entry whose name contains fileName; with no match the method
        // returns, and the lines of the previously loaded file stay in place.
        PackInfo packInfo = packInfoList.Find(x => x.fileName.Contains(fileName));

        if (packInfo == null)
        {
            return;
        }

        string binpath = Application.streamingAssetsPath + @"/scripts.bin";

        //バイナリファイルの中身を取り出す
        string scriptFile;
        DataEncrypt dataEncrypt = new DataEncrypt();
        // The index and size locate this script's bytes inside scripts.bin; the decrypted text is
        // then split the same way as a loose file.
        dataEncrypt.DecryptBinFile(binpath, packInfo.index, packInfo.size, out scriptFile);

        //文字を行ごとに分割する
        scriptLine = scriptFile.Split(splitLinefeedn[0]);

        //スクリプトを分類する
        SplitScript();

        scriptFile = null;
    }

    /// <summary>
    /// スクリプトファイルを読み込んで一行づつ処理を行う
    /// </summary>
    /// <param name="scriptName">スクリプト名</param>
    /// <param name="labelName">移動するラベル名</param>
    private void ReadFile(string scriptName, string labelName)
    {
        string fileName = string.Empty;

        // Label names may arrive with their colon, e.g. ":start" taken from a script, and are
        // looked up without it.
        if (labelName.Contains(":"))
        {
            labelName = labelName.Replace(":", string.Empty);
        }

        //この時点ではscriptの個別ファイル
        if (scriptName == string.Empty)
        {
            // An empty scriptName means the file is found through the global label table; a label
            // missing there stops the load and leaves nowActiveLine unchanged.
            if (globalManager.GetAllGlobalLabel().ContainsKey(labelName))
            {
                fileName = globalManager.GetAllGlobalLabel()[labelName];
            }
            else
            {
                return;
            }
        }
        else
        {
            fileName = scriptName;
        }

        // Recorded so that a GOSUB can push the file it must return to.
        nowFileName = fileName;

        //スクリプトファイルを取得
        if (CheckScriptBinFile())
        {
            GetScriptFile(fileName);
        }
        else
        {
            string[] filename = fileName.Split(splitSlash[0]);
            string name = filename[filename.Length - 1];
            FileInfo fi = new FileInfo(Application.streamingAssetsPath + @"/scripts/" + name);
            using (StreamReader reader = new StreamReader(fi.OpenRead(), Encoding.UTF8))
            {
                // ReadToEnd consumes the whole file, so this body runs once for a nonempty file
                // and not at all for an empty one.
                while (reader.Peek() > -1)
                {
                    string line = reader.ReadToEnd();
                    scriptLine = line.Split(splitLinefeedn[0]);
                    SplitScript();
                }
            }
        }

        // Label holds the index of the label's line, set by SplitScript, and an unknown label
        // makes the indexer throw KeyNotFoundException. An empty labelName leaves nowActiveLine
        // for the caller to set, as ReturnMethodAnalysis does.
        if (labelName != string.Empty)
        {
            //スクリプトファイル分割
            nowActiveLine = Label[labelName];
        }
    }

    /// <summary>
    /// スクリプトを必要な行だけに分解する
    /// </summary>
    private void SplitScript()
    {
        //複数行のコメント
        bool comment = false;
        // Both are rebuilt for each file, so after a load all positions and labels refer to the
        // newly loaded file only.
        analysisScriptline.Clear();
        Label.Clear();

        // Every branch adds exactly one entry, which keeps analysisScriptline indices equal to
        // source line numbers, the values that Label and the return stack store.
        for (int i = 0; i < scriptLine.Length; i++)
        {
            string line = scriptLine[i];
            //改行のみの時
            if (line == string.Empty)
            {
                analysisScriptline.Add(string.Empty);
            }
            //改行のみの時
            else if (line.StartsWith("\n"))
            {
                analysisScriptline.Add(string.Empty);
            }
            //Linux用改行のみの時
            else if (line.StartsWith("\r"))
            {
                analysisScriptline.Add(string.Empty);
            }
            //コメント行
            else if (line.StartsWith("//"))
            {
                analysisScriptline.Add(string.Empty);
            }
            //開始コメント文
            else if (line.StartsWith("/*"))
            {
                comment = line.IndexOf("*/", 2) < 0;
                analysisScriptline.Add(string.Empty);
            }
            //終了コメント文
            else if (line.Contains("*/"))
            {
                comment = false;
                analysisScriptline.Add(string.Empty);
            }
            //コメント文
            else if (comment)
            {
                analysisScriptline.Add(string.Empty);
            }
            else
            {
                const string dir = @"(";
                const string splitParenthesis = dir;

                //指定行にタブがついていた場合は削除しておく
                if (line.StartsWith("\t"))
                {
                    // Only lines that start with a tab are stripped, and then every tab in the
                    // line is removed, including ones inside the text.
                    line = line.Replace("\t", string.Empty);
                }

                //\rを削除しておく
                //XP用の処理
                if (line.Contains(splitLinefeedr))
                {
                    line = line.Replace(splitLinefeedr, string.Empty);
                }

                // The first word is the text before the first '(', e.g. \GO("label") gives \GO; a
                // line without '(' keeps its whole text.
                string[] firstWord = line.Split(splitParenthesis[0]);
                //ラベル作成の文
                if (firstWord[0].StartsWith(":"))
                {
                    // The label is stored with index i, the source line number, which equals the
                    // position of the entry added for it.
                    CreateLocalLabel(firstWord[0], i);
                }
                //シーン開始コメント文
                else if (firstWord[0].StartsWith(@"\SCENE_START"))
                {
                    analysisScriptline.Add(line);
                }
                //ゲームの命令文(READING_AUTO等)
                else if (CheckGameOrder(firstWord[0], line))
                {
                    analysisScriptline.Add(line);
                }
                //\GOの文
                else if (firstWord[0].StartsWith(@"\GO"))
                {
                    analysisScriptline.Add(line);
                }
                //\GOSUBの文
                else if (firstWord[0].StartsWith(@"\GOSUB"))
                {
                    analysisScriptline.Add(line);
                }
                //\RETURNの文
                else if (firstWord[0].StartsWith(@"\RETURN"))
                {
                    analysisScriptline.Add(line);
                }
                //変数代入の文($で始まる)
                else if (firstWord[0].StartsWith("$"))
                {
                    analysisScriptline.Add(line);
                }
                //if文の文
                else if (firstWord[0].StartsWith(@"if") || firstWord[0].StartsWith(@"else if") || firstWord[0].StartsWith(@"else"))
                {
                    // if, else if and else lines, and lines holding braces, are kept so the walk
                    // can track blocks, e.g. "if $a == 1 {".
                    analysisScriptline.Add(line);
                }
                //if文で実行される文
                else if (firstWord[0].Contains("{"))
                {
                    analysisScriptline.Add(line);
                }
                //if文の終端文
                else if (firstWord[0].Contains("}"))
                {
                    analysisScriptline.Add(line);
                }
                //何もつかない文はとりあえず空白で登録しておく
                else
                {
                    // Unrecognized lines become empty placeholders so later indices stay aligned.
                    analysisScriptline.Add(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// ラベル移動情報の作成
    /// </summary>
    /// <param name="scriptLine">スクリプト文字列</param>
    /// <param name="num">行数</param>
    private void CreateLocalLabel(string scriptLine, int num)
    {
        if (scriptLine.StartsWith(":"))
        {
            // Every colon is removed, not only the leading one, e.g. ":a:b" is stored as "ab";
            // Label.Add throws ArgumentException when the same label appears twice in one file.
            string label = scriptLine.Replace(":", string.Empty);

            //\rを削除しておく
            //XP用の処理
            label = label.Replace(splitLinefeedr, string.Empty);
            Label.Add(label, num);
            analysisScriptline.Add(":" + label);
        }
        // A label line is registered once, even when its name contains GOSUB.
        else if (scriptLine.Contains("GOSUB"))
        {
            string label = scriptLine.Replace(":", string.Empty);

            //\rを削除しておく
            //XP用の処理
            label = label.Replace(splitLinefeedr, string.Empty);
            Label.Add(label, num);
            analysisScriptline.Add(":" + label);
        }
    }

    private bool CheckGameOrder(string nowLine, string word)
    {
        //ゲームメソッドじゃなくなったので探索処理は削除
        return false;
    }

    private bool AnalysisScriptLine()
    {
        //終了フラグ
        bool isEndFlag = false;
        //タイトルに戻るフラグ
        bool isTitleBackFlag = false;
        // When nothing is loaded, for instance because the start label was not found, the result
        // counts as no scene start reached.
        if (analysisScriptline.Count == 0)
        {
            return false;
        }

        while (nowActiveLine < analysisScriptline.Count)
        {
            // A script without \SCENE_START stops at the end of the loaded lines and returns false.
            string nowViewLine = analysisScriptline[nowActiveLine];
            //何故か次行の文字列にタブがついていたら削除する
            if (nowViewLine.StartsWith("\t"))
            {
                nowViewLine = nowViewLine.Replace("\t", string.Empty);
            }

            // \GOSUB also starts with \GO, so both go to GoMethodAnalysis, which tells them apart.
            // The jump target becomes nowActiveLine, and the ++ below moves to the line after the
            // label.
            if (nowViewLine.StartsWith(@"\GO") || nowViewLine.StartsWith(@"\GOSUB"))
            {
                GoMethodAnalysis(nowViewLine);
            }
            else if (nowViewLine.StartsWith(@"\RETURN"))
            {
                // Restores the GOSUB line as nowActiveLine; the ++ below then resumes right after
                // it.
                ReturnMethodAnalysis();
            }
            else if (nowViewLine.StartsWith(@"if") || nowViewLine.StartsWith(@"else if") || nowViewLine.StartsWith(@"else"))
            {
                IfStatementAnalysis(nowViewLine);
            }
            //終了フラグだけ立ててスキップフラグ起動
            else if (nowViewLine.StartsWith(@"\SCENE_START"))
            {
                // Reaching a scene start ends the walk and makes the result true.
                isEndFlag = true;
                isTitleBackFlag = true;
            }
            //変数代入判定
            else if (nowViewLine.StartsWith(@"$"))
            {
                VariableCalculationAnalysis(nowViewLine);
            }
            //if{} 文終了処理
            else if (ifFastenFlag && nowViewLine.Contains("}"))
            {
                // A } met while a taken block is open closes one block; blocks that are not taken
                // are consumed inside IfStatementAnalysis instead.
                ifFastenCount--;

                //全て抜けたらfalseにしておく
                if (ifFastenCount == 0)
                {
                    ifFastenFlag = false;
                }
            }

            //終了フラグが立っていたら終了する
            if (isTitleBackFlag)
            {
                break;
            }

            ++nowActiveLine;
        }


        if (isEndFlag)
        {
            return true;
        }

        return false;
    }

    private void GoMethodAnalysis(string nowViewLine)
    {
        //\GOSUB();から括弧内のラベルをを取得する
        const string dir = @"(";

        // Takes the text after the first '(' and strips ')' and quotes, e.g. \GOSUB("sub1") gives
        // sub1; a line with no '(' makes Methodline[1] throw IndexOutOfRangeException.
        string[] Methodline = nowViewLine.Split(dir[0]);
        string jumplabel = Methodline[1].Replace(")", string.Empty);
        jumplabel = jumplabel.Replace("\"", string.Empty);
        // GOSUB is tested first because a \GO test would also match it.
        if (nowViewLine.StartsWith(@"\GOSUB"))
        {
            // The caller's file and line are pushed before the jump, because ReadFile replaces
            // nowFileName and nowActiveLine.
            returnScriptFileName.Add(nowFileName);
            returnScriptLineNum.Add(nowActiveLine);

            //ラベルがファイルと紐づいているかチェックする
            Dictionary<string, string> allGlobalLabel = globalManager.GetAllGlobalLabel();
            // A globally registered label is loaded from its file, which also sets nowActiveLine;
            // any other label is looked up in the current file, and an unknown one throws
            // KeyNotFoundException.
            if (allGlobalLabel.ContainsKey(jumplabel))
            {
                string readfilename = globalManager.GetAllGlobalLabel()[jumplabel];
                ReadFile(readfilename, jumplabel);
            }
            else
            {
                nowActiveLine = Label[jumplabel];
            }
        }
        else if (nowViewLine.StartsWith(@"\GO"))
        {
            //ラベルがファイルと紐づいているかチェックする
            Dictionary<string, string> allGlobalLabel = globalManager.GetAllGlobalLabel();
            // Same lookup as for GOSUB, with no return point pushed.
            if (allGlobalLabel.ContainsKey(jumplabel))
            {
                string readfilename = globalManager.GetAllGlobalLabel()[jumplabel];
                ReadFile(readfilename, jumplabel);
            }
            else
            {
                nowActiveLine = Label[jumplabel];
            }
        }
    }

    private void ReturnMethodAnalysis()
    {
        // Pops the newest GOSUB entry from both parallel stacks; a \RETURN with no pending GOSUB
        // indexes -1 and throws ArgumentOutOfRangeException.
        int lastnum = returnScriptLineNum[returnScriptLineNum.Count - 1];
        string filename = returnScriptFileName[returnScriptFileName.Count - 1];

        // An empty label leaves nowActiveLine alone; it is set from the popped value right after
        // the reload.
        ReadFile(filename, string.Empty);

        //一つ戻ってnextする
        nowActiveLine = lastnum;

        returnScriptLineNum.RemoveAt(returnScriptLineNum.Count - 1);
        returnScriptFileName.RemoveAt(returnScriptFileName.Count - 1);
    }

    private void IfStatementAnalysis(string nowViewLine)
    {
        // flag becomes false when the branch is not taken, and a false flag at the end skips the
        // block.
        bool flag = true;
        if (nowViewLine.StartsWith(@"if") || nowViewLine.StartsWith(@"else if"))
        {
            if (nowViewLine.StartsWith(@"if"))
            {
                // A new if starts a new chain and clears both taken marks; an else if keeps them.
                ifFlag = false;
                elseIfFlag = false;
            }

            //識別をチェックする
            string[] line = nowViewLine.Split(splitLinefeedn[0]);
            string words = line[0];
            words = words.TrimStart();

            // Conditions are space-separated tokens: "if $x == 3 {" gives if, $x, ==, 3 and {,
            // hence the minimum of five tokens below.
            string[] script = words.Split(splitHalfSpace[0]);
            //&&のみの処理
            if (nowViewLine.Contains("&&") || nowViewLine.Contains("||"))
            {
                string variablename = string.Empty;
                string symbol = string.Empty;
                string comparisonValue = string.Empty;
                int trueCount = 0;

                //最低9個単語が入っている
                if (script.Length >= 9)
                {
                    // Two-part form: "if $a == 1 && $b > 2 {" gives nine tokens, with the left
                    // test at 1 to 3 and the right test at 5 to 7; each true test adds one to
                    // trueCount.
                    variablename = script[1];
                    symbol = script[2];
                    comparisonValue = script[3];

                    if (variablename.StartsWith(@"$"))
                    {
                        // A temporary variable takes precedence over the in-game value.
                        string nowValue = oneTimeVariableDic.ContainsKey(variablename) ? oneTimeVariableDic[variablename] : globalManager.GetAllIngames()[variablename];
                        // Both sides are parsed as integers, so a non-numeric variable or
                        // comparison value throws FormatException.
                        int nowIntValue = int.Parse(nowValue);
                        int compar4 = int.Parse(comparisonValue);
                        if (CheckComparisonValue(nowIntValue, symbol, compar4))
                        {
                            trueCount++;
                        }
                    }
                    //ゲームメソッドの場合
                    else
                    {
                        int compar4 = int.Parse(comparisonValue);
                        //メソッド処理チェック用メソッド＆メソッド取得用
                        int methodNum = 0;
                        // Any other operand is treated as a game method on the whole line; when
                        // ScriptGameOrder does not recognize it, 0 is compared instead.
                        if (ScriptGameOrder.Instance.CheckGameMethod(nowViewLine))
                        {
                            methodNum = ScriptGameOrder.Instance.ScriptGetMethodList(nowViewLine);
                        }

                        if (CheckComparisonValue(methodNum, symbol, compar4))
                        {
                            trueCount++;
                        }
                    }
                    variablename = script[5];
                    symbol = script[6];
                    comparisonValue = script[7];

                    if (variablename.StartsWith(@"$"))
                    {
                        string nowValue = oneTimeVariableDic.ContainsKey(variablename) ? oneTimeVariableDic[variablename] : globalManager.GetAllIngames()[variablename];
                        int nowIntValue = int.Parse(nowValue);
                        int comNum = int.Parse(comparisonValue);
                        if (CheckComparisonValue(nowIntValue, symbol, comNum))
                        {
                            trueCount++;
                        }
                    }
                    //ゲームメソッドの場合
                    else
                    {
                        int comNum = int.Parse(comparisonValue);
                        int methodNum = 0;
                        //メソッド処理チェック用メソッド＆メソッド取得用
                        if (ScriptGameOrder.Instance.CheckGameMethod(nowViewLine))
                        {
                            methodNum = ScriptGameOrder.Instance.ScriptGetMethodList(nowViewLine);
                        }

                        if (CheckComparisonValue(methodNum, symbol, comNum))
                        {
                            trueCount++;
                        }
                    }

                    //&&だったら
                    if (nowViewLine.Contains("&&"))
                    {
                        // && needs both tests true, e.g. 1 == 1 with 2 > 2 gives trueCount 1, so
                        // the block is skipped.
                        if (trueCount == 2)
                        {
                            ifFastenCount++;
                            ifFastenFlag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }

                    //||だったら
                    if (nowViewLine.Contains("||"))
                    {
                        // || needs at least one true test.
                        if (trueCount >= 1)
                        {
                            ifFastenCount++;
                            ifFastenFlag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }
            }
            else
            {
                if (script.Length >= 5)
                {
                    // Single test: tokens 1 to 3 are operand, operator and integer; a line with
                    // fewer than five tokens leaves flag true.
                    string variablename = script[1];
                    string symbol = script[2];
                    string comparisonValue = script[3];
                    if (variablename.StartsWith(@"$"))
                    {
                        string nowValue = oneTimeVariableDic.ContainsKey(variablename) ? oneTimeVariableDic[variablename] : globalManager.GetAllIngames()[variablename];
                        int nowIntValue = int.Parse(nowValue);
                        int comparisonIntvalue = int.Parse(comparisonValue);
                        if (CheckComparisonValue(nowIntValue, symbol, comparisonIntvalue))
                        {
                            // A true condition opens a block: the count rises and the walk
                            // continues into the block, and its } lowers the count again.
                            ifFastenCount++;
                            ifFastenFlag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    else
                    {
                        int compar4 = int.Parse(comparisonValue);
                        //メソッド処理チェック用メソッド＆メソッド取得用
                        int methodNum = 0;
                        if (ScriptGameOrder.Instance.CheckGameMethod(nowViewLine))
                        {
                            methodNum = ScriptGameOrder.Instance.ScriptGetMethodList(nowViewLine);
                        }

                        //ゲームメソッドの場合
                        if (CheckComparisonValue(methodNum, symbol, compar4))
                        {
                            ifFastenCount++;
                            ifFastenFlag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }
            }

            // Only a taken if or else if marks the chain, and these marks decide whether a later
            // else runs.
            if (flag && nowViewLine.StartsWith(@"if"))
            {
                ifFlag = true;
            }

            if (flag && nowViewLine.StartsWith(@"else if"))
            {
                elseIfFlag = true;
            }
        }
        else
        {
            // else is taken only when no earlier if or else if ran; both flags are reset
            // here so the next chain starts clear.
            if (!ifFlag && !elseIfFlag)
            {
                ifFastenCount++;
                ifFastenFlag = true;
            }
            else
            {
                flag = false;
            }

            ifFlag = false;
            elseIfFlag = false;
        }

        //条件に合わなかったらif文の最後まで飛ばす
        if (!flag)
        {
            // The count starts at 0 when the block's own "{" is on the condition line, or at -1
            // when it is on the next line (a bare else); the matching "}" brings it below 0.
            int bracecount = nowViewLine.Contains("{") ? 0 : -1;
            // Scans forward from the next entry, counting braces. Example: for a false "if $x == 1
            // {", the entries "A" then "}" take bracecount from 0 to -1 at the }, so nowActiveLine
            // lands on it and the walk's ++ continues after the block.
            for (int i = nowActiveLine + 1; i < analysisScriptline.Count; i++)
            {
                string nextLine = analysisScriptline[i];
                //まだ接続中
                if (nextLine.Contains("{"))
                {
                    bracecount++;
                }
                if (nextLine.Contains("}"))
                {
                    bracecount--;
                }

                //切れたら終了
                if (bracecount < 0)
                {
                    nowActiveLine = i;
                    //elseif等で「{}」が空行だった場合計算が合わないので減算しておく
                    ifFastenCount--;

                    // ifFastenFlag is cleared once no taken block remains open, the same rule
                    // AnalysisScriptLine uses.
                    if (ifFastenCount == 0)
                    {
                        ifFastenFlag = false;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Operators are matched with Contains in a fixed order, so the two-character ones come before
    /// &gt; and &lt;: "&gt;=" with 3 and 3 hits the &gt;= test and gives true before the &gt; test
    /// could give false. An unknown operator gives false.
    /// </summary>
    private bool CheckComparisonValue(int variableValue, string symbol, int comparisonValue)
    {
        //それぞれの場合分けを行う
        if (symbol.Contains("=="))
        {
            if (variableValue == comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (symbol.Contains("!="))
        {
            if (variableValue != comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (symbol.Contains(">="))
        {
            if (variableValue >= comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (symbol.Contains("<="))
        {
            if (variableValue <= comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (symbol.Contains(">"))
        {
            if (variableValue > comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (symbol.Contains("<"))
        {
            if (variableValue < comparisonValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies a $ line to the temporary dictionary only: "$x = 5" stores "5", and "$x + 2" adds 2
    /// to the current value. Tokens are split on single spaces and only the first three are read;
    /// any other operator leaves the dictionary unchanged.
    /// </summary>
    private void VariableCalculationAnalysis(string nowViewLine)
    {
        string[] line = nowViewLine.Split(splitLinefeedn[0]);
        string words = line[0];
        words = words.TrimStart();

        //識別をチェックする
        string[] script = words.Split(splitHalfSpace[0]);
        //0:変数名 1:記号 2:加える(減算する)数 to_sの場合はcheckImage
        if (script.Length >= 3)
        {
            string variablename = script[0];
            string addValue = script[2];

            //=なら代入処理する
            if (script[1] == "=")
            {
                // = stores the token as text with no numeric check; it is parsed only when a
                // condition compares it.
                if (!oneTimeVariableDic.ContainsKey(variablename))
                {
                    oneTimeVariableDic.Add(variablename, addValue);
                }
                else
                {
                    oneTimeVariableDic[variablename] = addValue;
                }
            }

            //+なら足す
            if (script[1] == "+")
            {
                if (!oneTimeVariableDic.ContainsKey(variablename))
                {
                    // The first + on a name starts from the in-game value if one exists, e.g.
                    // in-game "3" plus 2 stores "5"; otherwise the added number itself is stored,
                    // as if counting from 0.
                    if (globalManager.GetAllIngames().ContainsKey(variablename))
                    {
                        string value = globalManager.GetAllIngames()[variablename];

                        int toIntValue = int.Parse(value);
                        int addValueint = int.Parse(addValue);

                        addValue = (toIntValue + addValueint).ToString();
                    }

                    oneTimeVariableDic.Add(variablename, addValue);
                }
                else
                {
                    int nowIntValue;
                    int addIntValue;
                    // Later + lines sum both values as integers; if either is not numeric, the
                    // added token replaces the value instead.
                    if (int.TryParse(oneTimeVariableDic[variablename], out nowIntValue) && int.TryParse(addValue, out addIntValue))
                    {
                        addValue = (nowIntValue + addIntValue).ToString();
                    }

                    oneTimeVariableDic[variablename] = addValue;
                }
            }
        }
    }

    /// <summary>
    /// 変数情報を実ファイルのGlobalManagerに計算変数を登録する
    /// </summary>
    private void SetVariableCalculation()
    {
        // Copies temporary values into the in-game table only for names it already contains; names
        // created during the walk are not added.
        foreach (var calValue in oneTimeVariableDic)
        {
            if (globalManager.GetAllIngames().ContainsKey(calValue.Key))
            {
                SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames()[calValue.Key] = calValue.Value;
            }
        }
    }

    /// <summary>
    /// メソッド情報を実ファイルのGlobalManagerに計算変数を登録する
    /// </summary>
    private void SetMethodCalculation()
    {
    }
}
