/*
 * Runs the script one line at a time from activescriptLine, starting at nowViewLine. Each line is
 * sorted into one case: blank line, label, variable declaration, backslash command, if/else,
 * brace, define, variable operation or message text. Each case either advances nowViewLine or
 * moves it elsewhere, and the pass stops at message text, at a terminal command, at a script wait
 * or at the end of the lines. Commands go to selectSCRinstruction, which also handles label jumps,
 * GOSUB frames and macro calls into macro.snr. labelLine and variableLine are shared scratch
 * fields that every helper overwrites, so a caller must not rely on their contents after calling
 * another helper.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using CaltaDex.Module;
using CaltaDex.AdvSystem;
using CaltaDex.UI;

using ADVEngine;
using CaltaDex.ADVEngine.Layer;
using CaltaDex.GameDataStore;

namespace CaltaDex.System
{
    public partial class ScriptParser : MonoBehaviour
    {
        //DispatchScript()から始める
        public void DispatchScript()
        {

          UiEventList[] _uiEventLists = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUiEvent();
            
            // Ends the loop once set. The loop can also end through the return on a script wait or
            // the break when the lines run out.
            bool isTernimal = false;

            while (!isTernimal)
            {

                // While a wait is pending, each call returns at once and leaves nowViewLine where
                // it is, so a later call resumes on the same line. For a dialog wait, the current
                // file name goes to the wait wrapper before returning.
                if (StatusManager.isScriptWait)
                {

                    if (StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.Dialog)
                    {

                        GameManager.Instance.WrapperManager.WaitWrapper.UserActionWait(nowReadFileName);

                    }
                    return;
                }

                // Menu-requested skip and auto are one-shot: each starts once on the message text
                // and its flag is cleared, so the start is not repeated on every pass of the loop.
                if (menuSkipFlag)
                {

                    AdventureController.GetMessageText().SkipStart();
                    menuSkipFlag = false;

                }

                if (menuAutoFlag)
                {

                    AdventureController.GetMessageText().AutoStart();
                    menuAutoFlag = false;

                }

                // Running past the last line leaves the loop with nothing pushed and isTernimal
                // still false.
                if (activescriptLine.Count <= nowViewLine)
                {
                    break;
                }

                string getScript = activescriptLine[nowViewLine];

                //一行分のスクリプトを格納

                if (getScript.StartsWith("\t"))
                {
                    // A line that begins with a tab loses every tab, not only the leading ones.
                    // For example, "\t\tA\tB" becomes "AB".
                    getScript = getScript.Replace("\t", string.Empty);
                }

                string setNostTrmLine = nowReadFileName;

                // isStart is true inside an if block or while a GOSUB is running. It turns on
                // leading-whitespace trimming and the "{" and "//" branches below.
                bool isStart = IfStartCheck;

                if (RunGosub)
                {
                    isStart = true;
                }

                if (isStart || IfStartCheck)
                {
                    // Indented lines inside an if or a subroutine are trimmed so that the
                    // StartsWith tests below can match them.
                    getScript = getScript.TrimStart();
                }

                // The branch order is significant. The prefix tests come first. Any line holding a
                // backslash then counts as a command before the if/else test. Because the if/else
                // test uses Contains, a remaining line with "if" or "else" anywhere in it takes
                // that branch rather than the message branch.
                if (getScript == string.Empty)
                {

                    nowViewLine++;

                }
                else if (getScript.StartsWith(":"))
                {
                    // Label lines are only stepped over here. Jumps find their positions through
                    // Label.
                    nowViewLine++;
                }
                else if (getScript.StartsWith("LOCAL "))
                {

                    CreateLocalVariable(nowViewLine);
                    nowViewLine++;

                }
                else if (getScript.StartsWith("EXTERN PERMAN"))
                {

                    // The second argument tells the two global kinds apart: 0 for PERMAN and 1 for
                    // INGAME.
                    CreateGlobalVariable(nowViewLine, 0);
                    nowViewLine++;

                }
                else if (getScript.StartsWith("EXTERN INGAME"))
                {

                    CreateGlobalVariable(nowViewLine, 1);
                    nowViewLine++;

                }
                else if (getScript.Contains("\\"))
                {

                    // macroFastenCheck is set when a macro call is dispatched. While it is set,
                    // checkMacroNumLineList works as a stack of positions, one per active macro,
                    // with the innermost on top.
                    if (macroFastenCheck)
                    {
                        // Tabs are removed if the name has any. Spaces are removed only when the
                        // name has no tab.
                        if (macroOrderName.Contains("\t"))
                        {
                            macroOrderName = macroOrderName.Replace("\t", string.Empty);
                        }
                        else if (macroOrderName.Contains(" "))
                        {
                            macroOrderName = macroOrderName.Replace(" ", string.Empty);
                        }

                        // The first command after a macro call jumps to the line stored for the
                        // macro's name and pushes that line. macroOrderName is then cleared, so
                        // later commands fall to the else branch instead.
                        if (checkMacroNameDictionary.ContainsKey(macroOrderName))
                        {

                            nowViewLine = checkMacroNameDictionary[macroOrderName];
                            checkMacroNumLineList.Add(nowViewLine);
                            macroOrderName = string.Empty;
                            doubleFastenCount++;

                        }
                        else
                        {
                            if (!getScript.Contains("\\ENDMACRO"))
                            {
                                // On every other command line except \ENDMACRO, the top entry is
                                // incremented so that it follows the current position inside the
                                // macro.
                                checkMacroNumLineList[(checkMacroNumLineList.Count - 1)]++;
                            }
                        }

                        if (doubleFastenCount >= 2)
                        {

                            // With two or more nested macro calls counted, the top entry is
                            // lowered by one after the step above. In the non-jump case this
                            // cancels that increment.
                            checkMacroNumLineList[(checkMacroNumLineList.Count - 1)]--;

                        }

                    }

                    // The handler may move nowViewLine anywhere, through a jump, a return or a
                    // macro, so the loop's next read follows whatever it sets.
                    selectSCRinstruction(nowViewLine);

                    // These commands end the pass after they run. The test uses Contains, so the
                    // name may appear anywhere on the line.
                    if (getScript.Contains("\\text") || getScript.Contains("\\JUMPTOTITLE") || getScript.Contains("\\RPEND"))
                    {
                        isTernimal = true;
                    }

                    // The scene-change request is consumed here. The pass ends, the pending
                    // message text is emptied, and the flag is reset so the next dispatch does not
                    // stop at once.
                    if (ScriptGameOrder.Instance.SceneChangeFlag)
                    {
                        isTernimal = true;
                        messageViewText = string.Empty;
                        ScriptGameOrder.Instance.SceneChangeFlag = false;
                    }

                    // This is written on every command line, so a command that does not end the
                    // pass sets textParserFlag back to false.
                    textParserFlag = isTernimal;

                }
                else if (getScript.Contains("if") || getScript.Contains("else"))
                {

                    // Starting an if outside an existing if block or subroutine first drops the
                    // IF-local variables from earlier blocks.
                    if (!isStart)
                    {
                        ClearIFLocal();
                    }

                    runingIfscript = true;
                    //pif位置取得

                    if (getScript.Contains("if"))
                    {
                        // "if" anywhere, including "else if", resets the end-of-if state. Only a
                        // line that starts with "if" resets elStopSE.
                        checkIfEndProcess = false;
                    }

                    if (getScript.StartsWith("if"))
                    {

                        elStopSE = false;

                    }
                    // This branch does not advance nowViewLine itself. GetIfRange has to move it,
                    // or the loop reads the same line again.
                    GetIfRange(nowViewLine);

                }
                else if (getScript.StartsWith("}"))
                {
                    // A closing brace records GetEndIf's result and moves on to the next line.
                    checkIfEndProcess = GetEndIf(nowViewLine);
                    nowViewLine++;

                }
                else if (isStart && getScript.Contains("{"))
                {
                    // A lone "{" is skipped only inside an if or a subroutine. Elsewhere it falls
                    // through to the tests below.
                    nowViewLine++;
                }
                else if (getScript.StartsWith("define "))
                {

                    // Define lines are stepped over during dispatch. SetDefine, which records
                    // them, is not called from here.
                    nowViewLine++;

                }
 
                else if (getScript.Contains(" : $"))
                {
                    
                    // With " = " the line is an assignment; without it, the variable's value is
                    // shown as a message. Either way the pass ends, so the result appears before
                    // the next line runs.
                    if (getScript.Contains(" = "))
                    {

                        SelectVariableControl(nowViewLine);
                        nowViewLine++;
                        isTernimal = true;

                    }
                    else
                    {

                        PushMessage(ViewVariable(nowViewLine), string.Empty, string.Empty, string.Empty, string.Empty);
                        nowViewLine++;
                        isTernimal = true;

                    }

                }
                else if (getScript.Contains("$"))
                {
                    // Other "$" lines are variable operations that do not end the pass.
                    SelectVariableControl(nowViewLine);
                    nowViewLine++;

                }

                //●isStartがtrueだとスクリプトの読み込みされない
                else if (isStart && getScript.StartsWith("//"))
                {
                    // Outside an if block or subroutine, a "//" line does not match here and falls
                    // through to the message branch below.
                    nowViewLine++;

                }
                else
                {

                    // Any remaining line is message text. The pass ends right after pushing it, so
                    // each text line is shown before the script continues.
                    PushMessage(getScript, string.Empty, string.Empty, string.Empty, string.Empty);
                    nowViewLine++;
                    isTernimal = true;

                }

            }

        }


        //ローカルラベル
        private void createLocalLabel(int _nowViewLine)
        {
            // Cuts the line at the first character of splitLinefeedr and stores the line number
            // under a name in Label. If the name already exists, its entry is overwritten.
            int getLinenum = _nowViewLine;
            labelLine = activescriptLine[getLinenum].Split(splitLinefeedr[0]);

            string labelString = string.Empty;
            if (labelLine[0].StartsWith(":"))
            {

                // For a label line, every colon is removed, so ":start" becomes "start". For a
                // GOSUB line, every backslash is removed instead, so the GOSUB line itself is
                // registered under that text.
                labelString = labelLine[0].Replace(":", string.Empty);

            }
            else if (labelLine[0].Contains("GOSUB"))
            {
                labelString = labelLine[0].Replace("\\", string.Empty);

            }

            Label[labelString] = getLinenum;

        }


        private void CreateLocalVariable(int _nowViewLine)
        {

            // Reads the line at nowViewLine; the dispatcher passes that same value. Tokens are
            // split on the first character of splitHalfSpace. Token 1 is the name and token 3 is
            // the optional value. For tokens LOCAL, n, =, 5, n gets 5.
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);

            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            string variableString = "" + variableLine[1];

            if (!IfStartCheck)
            {

                // A last token ending in "]" declares an array, which CreateArray builds instead
                // of a scalar.
                if (variableLine[(variableLine.Length - 1)].EndsWith("]"))
                {
                    CreateArray(_nowViewLine, -1);
                }
                else
                {

                    // Fewer than four tokens means no value was given, and the variable starts at
                    // 0. A value that parses as int goes to the numeric table; any other value is
                    // kept as text in the replace table.
                    if (variableLine.Length > 3)
                    {
                        string value = "" + variableLine[3];
                        int num;
                        if (int.TryParse(value, out num))
                        {
                            VariableLocal[variableString] = num;

                        }
                        else
                        {
                            VariableLocalreplace[variableString] = "" + value;
                        }
                    }
                    else
                    {
                        VariableLocal[variableString] = 0;
                    }
                }
            }
            else
            {
                // Inside an if block, the same rules write to the IF-local tables, which
                // ClearIFLocal empties when a new top-level if starts.
                if (variableLine[(variableLine.Length - 1)].EndsWith("]"))
                {
                    CreateArray(_nowViewLine, -1);

                }
                else
                {
                    if (variableLine.Length > 3)
                    {
                        string value = "" + variableLine[3];
                        int num;
                        if (int.TryParse(value, out num))
                        {
                            VariableIFLocal[variableString] = num;

                        }
                        else
                        {
                            VariableIFLocalreplace[variableString] = "" + value;
                        }
                    }
                    else
                    {
                        VariableIFLocal[variableString] = 0;
                    }
                }

            }
        }

        private void CreateGlobalVariable(int _nowViewLine, int _setExtern)
        {

            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);
            VariableGlobalLine = labelLine[0].Split(splitHalfSpace[0]);
            // Token 2 holds the name after the two keywords, so the line needs at least three
            // tokens.
            string globalSting = "" + VariableGlobalLine[2];

        }

        private void SetDefine(int _nowViewLine)
        {

            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedr[0]);

            // Token 1 is the key and token 2 the value. A later define of the same key replaces
            // the earlier value.
            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            string keyString = variableLine[1];
            string valueString = variableLine[2];

            definescriptLine[keyString] = valueString;

        }

        private void SetMacro(int _nowViewLine)
        {

            // The line is cut at splitLinefeedn, then at splitLinefeedr, then before the first
            // "(". The second space-separated token of what remains is the macro name.
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);

            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            variableLine = labelLine[0].Split("(" [0]);

            variableLine = variableLine[0].Split(splitHalfSpace[0]);

            string name = string.Empty;

            name = variableLine[1];

            // Maps the macro name to the line of its definition. Redefining a name keeps only the
            // last line.
            MacroDictionary[name] = _nowViewLine;


        }
        private void CreateArray(int _nowViewLine, int _setVariable)
        {

            #region  配列システム部分

            // Only the last token is read, such as "arr[3]". The array name is the text before the
            // first splitPreParenthesis character.
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);

            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            string[] devideString
                = variableLine[(variableLine.Length - 1)].Split(splitPreParenthesis[0]);

            //文字→数値　配列数を取得

            int com = variableLine[(variableLine.Length - 1)].LastIndexOf('[');
            char[] chars = variableLine[(variableLine.Length - 1)].ToCharArray();
            string conString = string.Empty;
            // Collects the characters after the last '[' and before the final character. For
            // "arr[3]" that gives "3".
            for (int i = com + 1; variableLine[(variableLine.Length - 1)].Length - 1 > i; i++)
            {
                conString = conString + chars[i];
            }

            int intValue;
            //比較

            string name = "" + devideString[0];

            // For size 3, the keys "arr[0]", "arr[1]" and "arr[2]" are added with value "0". Keys
            // that already exist keep their values. A size that does not parse as int creates
            // nothing.
            if (int.TryParse(conString, out intValue))
            {

                for (int i = 0; i < intValue; i++)
                {

                    string name1 = string.Empty + name + "[" + i.ToString() + "]";

                    //unKeyListに名前と数値のセットを保存
                    if (!AssociateNameNum.ContainsKey(name1))
                    {
                        AssociateNameNum.Add(name1, "0");
                    }

                }

                // The array name is registered once. A second declaration does not replace its
                // entry.
                if (!AssociateNameKey.ContainsKey(name))
                {
                    AssociateNameKey.Add(name, AssociateNameNum);
                }

            }
            #endregion
        }

        private void SelectVariableControl(int _nowViewLine)
        {

            bool plusMinusFlag = false;


            string leftVariable = string.Empty;
            string rightVariable = string.Empty;

            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedr[0]);

            // With fewer than four tokens, token 1 is the operator and token 2 the right side.
            // With more, token 3 is treated as the operator and plusMinusFlag is set.
            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            if (variableLine.Length < 4)
            {
                plusMinusFlag = false;
                leftVariable = variableLine[1];
                rightVariable = variableLine[2];

            }
            else
            {
                plusMinusFlag = true;
                leftVariable = variableLine[3];

            }

            // The first match wins, so order matters. "+=" is handled as "+". "&&" and "&=" are
            // tested before "&", "||" and "|=" before "|", and "^=" before "^". Plain "=" is
            // tested last.
            if (leftVariable.Contains("+"))
            {
                ValueControl(_nowViewLine, plusMinusFlag, "+");
            }
            else if (leftVariable.Contains("-"))
            {
                ValueControl(_nowViewLine, plusMinusFlag, "-");
            }
            else if (leftVariable.Contains("*"))
            {
                ValueControl(_nowViewLine, plusMinusFlag, "*");
            }
            else if (leftVariable.Contains("/"))
            {
                ValueControl(_nowViewLine, plusMinusFlag, "/");
            }
            else if (leftVariable.Contains("%"))
            {
                ValueControl(_nowViewLine, plusMinusFlag, "%");//%
            }
            else if (leftVariable.Contains(":"))
            {
                StringControl(_nowViewLine, plusMinusFlag, ":");
            }
            else if (leftVariable.Contains("~"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "~");
            }
            else if (leftVariable.Contains("<<"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "<<");

            }
            else if (leftVariable.Contains(">>"))
            {
                BitControl(_nowViewLine, plusMinusFlag, ">>");

            }
            else if (leftVariable.Contains("&&"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "&&");

            }
            else if (leftVariable.Contains("&="))
            {

                BitControl(_nowViewLine, plusMinusFlag, "&=");
            }
            else if (leftVariable.Contains("&"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "&");

            }
            else if (leftVariable.Contains("||"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "||");

            }
            else if (leftVariable.Contains("|="))
            {
                BitControl(_nowViewLine, plusMinusFlag, "|=");

            }
            else if (leftVariable.Contains("|"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "|");

            }
            else if (leftVariable.Contains("^="))
            {
                BitControl(_nowViewLine, plusMinusFlag, "^=");

            }
            else if (leftVariable.Contains("^"))
            {
                BitControl(_nowViewLine, plusMinusFlag, "^");

            }
            else if (leftVariable.Contains("="))
            {
                // An assignment whose right side holds "~" is sent to BitControl as a bitwise not.
                // For tokens x, =, ~y, the operator passed is "~".
                if (rightVariable.Contains("~"))
                {
                    BitControl(_nowViewLine, plusMinusFlag, "~");

                }
                else
                {
                    UpdateVariable(_nowViewLine);
                }

            }

        }

        private void UpdateVariable(int _nowViewLine)
        {

            // Token 0 is the target and token 2 the value. Tabs and spaces are stripped from both
            // copies.
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);

            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            string getKey = "" + variableLine[0];
            string getValue = "" + variableLine[2];

            if (getKey.Contains("\t"))
            {
                getKey = getKey.Replace("\t", string.Empty);
            }

            if (getKey.Contains(" "))
            {
                getKey = getKey.Replace(" ", string.Empty);
            }

            if (getValue.Contains("\t"))
            {
                getValue = getValue.Replace("\t", string.Empty);
            }

            if (getValue.Contains(" "))
            {
                getValue = getValue.Replace(" ", string.Empty);
            }

            // The numeric value is parsed from the raw token, and text that does not parse becomes
            // 0.
            int valueNum = transNum(variableLine[2]);

            // Tables are tried in a fixed order: local numeric, local text, Ingames, Permans,
            // IF-local numeric, IF-local text, then array elements. A name present in several
            // tables is only updated in the first one.
            if (VariableLocal.ContainsKey(getKey))
            {

                VariableLocal[getKey] = valueNum;

            }
            else if (VariableLocalreplace.ContainsKey(getKey))
            {

                // Text tables store token 2 as written, not the stripped copy.
                VariableLocalreplace[getKey] = variableLine[2];

            }
            else if (Ingames.ContainsKey(getKey))
            {

                // If the value names another Ingame variable, that variable's stored value is sent
                // to GlobalManager. In that case only GlobalManager is updated, and the local
                // Ingames entry keeps its old value.
                if (!(Ingames.ContainsKey(getValue)))
                {

                    Ingames[getKey] = variableLine[2];
                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(getKey, variableLine[2]);

                }
                else
                {

                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(getKey, Ingames[getValue]);

                }

            }
            else if (Permans.ContainsKey(getKey))
            {

                Permans[getKey] = variableLine[2];
                SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(getKey, "" + variableLine[2]);

            }
            else if (VariableIFLocal.ContainsKey(getKey))
            {

                VariableIFLocal[getKey] = valueNum;

            }
            else if (VariableIFLocalreplace.ContainsKey(getKey))
            {

                VariableIFLocalreplace[getKey] = variableLine[2];

            }
            else if (getKey.Contains("]"))
            {

                // An element such as "arr[2]" is looked up by its array name. Ingame and Perman
                // arrays are updated through GlobalManager under the full element key. Local
                // arrays set the element in AssociateNameNum, adding it if absent.
                string[] devideString;
                devideString = getKey.Split(splitPreParenthesis[0]);
                string name = devideString[0];
                if (Ingames.ContainsKey(name))
                {
                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(getKey, "" + variableLine[2]);

                }
                else if (Permans.ContainsKey(name))
                {

                    SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(getKey, "" + variableLine[2]);

                }
                else if (AssociateNameKey.ContainsKey(name))
                {

                    if (AssociateNameNum.ContainsKey(getKey))
                    {
                        AssociateNameNum[getKey] = "" + variableLine[2];
                    }
                    else
                    {
                        AssociateNameNum.Add(getKey, "" + variableLine[2]);
                    }

                }
            }
        }

        int transNum(string _Value)
        {

            int value = 0;

            // Both paths return the same variable, so text that does not parse yields 0. For
            // example, "12" gives 12 and "abc" gives 0.
            if (int.TryParse(_Value, out value))
            {

                return value;

            }

            return value;

        }

        string transWord(string _Word)
        {

            int value = 0;

            // Normalises a number through int parsing: "012" gives "12", and "abc" gives null.
            if (int.TryParse(_Word, out value))
            {
                return value.ToString();

            }

            return null;

        }

        //コマンド列挙
        private void selectSCRinstruction(int _nowViewLine)
        {

            // Inside an if block, the line is trimmed first. Either way, variableLine ends up as
            // the line split at "(", so "\GO(label)" gives "\GO" and "label)".
            if (IfStartCheck)
            {

                labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);

                labelLine[0] = labelLine[0].TrimStart();


                variableLine = labelLine[0].Split(splitHalfSpace[0]);


                const string splitLeftBrace = "(";
                variableLine = labelLine[0].Split(splitLeftBrace[0]);

            }
            else
            {

                labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);

                variableLine = labelLine[0].Split(splitHalfSpace[0]);

                const string splitLeftBrace = "(";
                variableLine = labelLine[0].Split(splitLeftBrace[0]);
            }

            // The command name loses every space and tab, so indentation and spaces before "(" do
            // not affect matching.
            variableLine[0] = variableLine[0].Replace(" ", string.Empty);
            variableLine[0] = variableLine[0].Replace("\t", string.Empty);


            const string splitRightBrace = ")";

            // goSubValue holds the stack of GOSUB return frames, with the newest frame last.
            SetGoSubValue goSubValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GoSubValue;

            int _setReturnLine = _nowViewLine - 1;
            int _oldReturnline = _nowViewLine + 1;
            // Game orders are checked first. The whole line goes to ScriptGameOrder, and if it
            // requests a jump, its script and label are loaded.
            if (ScriptGameOrder.Instance.CheckGameOrder(variableLine[0]))
            {

                ScriptGameOrder.Instance.ScriptSetGameList(activescriptLine[nowViewLine]);

                if (ScriptGameOrder.Instance.JumpLabelFlag)
                {

                    checkLabelMovementFlag = true;

                    string scriptName = ScriptGameOrder.Instance.JumpScriptName;
                    string labelName = ScriptGameOrder.Instance.JumpLabelName;

                    GoAnotherSCR(scriptName, labelName);


                }

            }
            else if (variableLine[0] == "\\GO" && !isEndtext)
            {

                // Strips the closing parenthesis and then every double quote, so "\GO(\"end\")"
                // yields end.
                string moveLabel = variableLine[1].Replace(splitRightBrace, string.Empty);

                if (moveLabel.Contains("\""))
                {
                    moveLabel = moveLabel.Replace("\"", string.Empty);

                }


                // A label known to GlobalManager is resolved to a path, and only its file name is
                // used.
                if (SingletonMonoBehaviour<GlobalManager>.Instance.CheckExistingLabel(moveLabel))
                {


                    string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(moveLabel);
                    string fileName = Path.GetFileName(path);

                    checkLabelMovementFlag = true;

                    if (nowReadFileName != fileName)
                    {
                        // In debug mode with debugModeFlag set, a jump into another file returns
                        // to the debug screen with a black fade instead of loading the file.
                        if (StatusManager.gameMode == StatusManager.GameMode.Debug
                 && debugModeFlag)
                        {

                            nowCurrentNum = 0;
                            MessageWindowController advWindow
                                = AdventureController.GetMessageWindow();

                            advWindow.FacePanelRemove();


                            CaltaDex.AdvSystem.SceneManager.Instance.SetScene
                   (new DebugScreenSceneController(),
                    CaltaDex.AdvSystem.SceneManager.FadeType.Black);

                        }
                        else
                        {

                            GoAnotherSCR(fileName, moveLabel);

                        }

                    }
                    else
                    {
                        GoAnotherSCR(fileName, moveLabel);
                    }



                }
                else
                {

                    int nowViewLinecount = nowViewLine;
                    int extractEndText = currentLine;

                    // A label in the current file moves nowViewLine directly to the label's line.
                    int moveLine = Label[moveLabel];//現在のラベル行数取得

                    nowViewLine = moveLine;

                    //terxtend　調整部分
                    ReadingLines[] reading
                        = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile;

                    ReadingLines returnRead
                        = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile[0];


                    // Finds the ReadingLines entry at the same index as the current file in
                    // ScriptFileName, comparing the last path segment. The entry at index 0 is
                    // used when no file matches.
                    for (int numCheck = 0; numCheck < ScriptFileName.Length; numCheck++)
                    {

                        string[] GetFile = ScriptFileName[numCheck].Split(splitSlash[0]);

                        if (nowReadFileName == GetFile[(GetFile.Length - 1)])
                        {

                            elementNum = numCheck;
                            returnRead = reading[numCheck];
                        }
                    }

                    //goした時にMessageTopがするので調整が必要


                    while (true)
                    {

                        if (nowViewLinecount < Label[moveLabel])
                        {

                            if (activescriptLine[nowViewLinecount].StartsWith("\\endtext"))
                            {
                                if (returnRead.IsReading.Count > extractEndText
                                    && returnRead.IsReading[extractEndText] == 2)
                                {
                                    returnRead.IsReading[extractEndText] = 1;
                                }

                                extractEndText++;
                            }

                            nowViewLinecount++;

                        }
                        else
                        {

                            currentLine = extractEndText;
                            nowCurrentNum = currentLine;


                            break;
                        }


                    }

                }
            }
            else if (variableLine[0] == "\\GOSUB" && !isEndtext)
            {

                // Stores the GOSUB line itself in Label, then clears the if state before jumping.
                createLocalLabel(_nowViewLine);

                // Unlike \GO, this does not strip quotes from the label.
                string moveLabel = variableLine[1].Replace(splitRightBrace, string.Empty);

                resetIF();

                returnFlag = false;

                if (SingletonMonoBehaviour<GlobalManager>.Instance.CheckExistingLabel(moveLabel))
                {

                    // For a subroutine in another file, the caller's message count is saved in the
                    // frame and the count restarts at 0. The file, line and count are pushed, so
                    // \RETURN can restore them.
                    int callerCurrentLine = currentLine;
                    currentLine = 0;//GOSUBを起こすと行数0

                    returnURL = nowReadFileName;
                    returnNum = _nowViewLine;//戻る場所を保存

                    string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(moveLabel);

                    RunGosub = true;

                    //但し時にfileNameにフルパスが入ってるのでファイル名だけ取得するように調整

                    string[] fileName = path.Split(splitSlash[0]);
                    // Only the last segment after the splitSlash character is kept as the file
                    // name to load.
                    path = fileName[(fileName.Length - 1)];

                    checkLabelMovementFlag = true;

                    goSubValue.SetGoSub(moveLabel, returnURL, returnNum, path, callerCurrentLine);


                    GoAnotherSCR(path, moveLabel);

                }
                else
                {



                    // A local subroutine pushes a return frame in this file, so \RETURN comes
                    // back to the line after the call with the caller's message count.
                    int moveLine = Label[moveLabel];//現在のラベル行数取得

                    returnNum = _nowViewLine + 1;
                    returnURL = nowReadFileName;
                    // For a subroutine in the same file, both file fields of the frame name the
                    // current file.
                    goSubValue.SetGoSub(moveLabel, returnURL, _nowViewLine, returnURL, currentLine);

                    nowViewLine = moveLine;




                }


            }
            else if (variableLine[0] == "\\RETURN" && !isEndtext && goSubValue.GoSubValueList.Count != 0)
            {

                // \RETURN does nothing in this chain when no frame is on the stack. Otherwise it
                // uses the newest frame.
                GoSubValue fastGoSubValue
                    = goSubValue.GoSubValueList[goSubValue.GoSubValueList.Count - 1];

                //nestnumが1以上の場合GOSUBの階層が変わる

                if (fastGoSubValue.NestNumber > 1)
                {

                    returnURL = fastGoSubValue.NowFileName;


                    restartIf();


                    // Both cases restore the caller's file, line and message count from the frame.
                    // They differ only in RunGosub and returnNum: an inner return keeps RunGosub
                    // set, and the outermost return clears it.
                    checkLabelMovementFlag = false;
                    // The caller's file is reloaded first, because loading it would otherwise
                    // overwrite nowViewLine and currentLine set below. A call within one file
                    // returns without a reload.
                    if (returnURL != nowReadFileName) GoAnotherSCR(returnURL, string.Empty);

                    nowViewLine = fastGoSubValue.ReturnLine;

                    RunGosub = true;
                    returnNum = fastGoSubValue.ReturnLine;
                    ReturnCurrentLine = fastGoSubValue.NowCurrentLine;
                    currentLine = ReturnCurrentLine;
                }
                else
                {

                    returnURL = fastGoSubValue.NowFileName;

                    restartIf();

                    checkLabelMovementFlag = false;
                    if (returnURL != nowReadFileName) GoAnotherSCR(returnURL, string.Empty);

                    // This line is not final. The backslash branch further down advances it by one
                    // before the loop reads again.
                    nowViewLine = fastGoSubValue.ReturnLine;


                    RunGosub = false;
                    returnNum = 0;

                    ReturnCurrentLine = fastGoSubValue.NowCurrentLine;
                    currentLine = ReturnCurrentLine;


                }

                // The frame is popped only after its values have been restored, so each \RETURN
                // consumes exactly one frame.
                returnFlag = true;


                //不要な配列を削除してやる

                goSubValue.GoSubValueList.RemoveAt(goSubValue.GoSubValueList.Count - 1);

            }



            // This chain is separate from the one above, so every command is tested here as well.
            // \GO, \GOSUB and \RETURN match no named branch here and reach the generic backslash
            // branch, which adds one to the line they set unless the name is a macro.
            if (variableLine[0].Contains("\\MACRO") && !isTexts)
            {
                //読み込む最初の行に指定行数に戻るという文章が入ってないと戻らない

                const string splitComma1 = ",";
                // Drops the last character, the closing parenthesis, and splits the definition on
                // commas into name=default pairs.
                variableLine[1] = variableLine[1].Substring(0, variableLine[1].Length - 1);
                intoMacroDefine = variableLine[1].Split(splitComma1[0]);//macro.snr⇒$1を$2にのパターン



                const string splitEqual = "=";

                // intoMacro holds the arguments from the most recent macro call written with
                // parentheses. Only while fewer than two macro positions are tracked do empty
                // arguments take the default. With "\MACRO(a=1,b=2)" and a call with "(5,)", a
                // becomes 5 and b becomes 2. The loop runs over intoMacro, so the definition needs
                // at least as many pairs as the call has arguments.
                if (intoMacro.Length > 0)
                {

                    if (checkMacroNumLineList.Count < 2)
                    {

                        for (int paramIndex = 0; intoMacro.Length > paramIndex; paramIndex++)
                        {

                            intoMacroDefineSet = intoMacroDefine[paramIndex].Split(splitEqual[0]);

                            if (intoMacroDefineSet[0].Contains(" "))
                            {
                                intoMacroDefineSet[0] = intoMacroDefineSet[0].Replace(" ", string.Empty);
                            }

                            string ingame = intoMacroDefineSet[0];
                            string number = null;


                            if (intoMacro[paramIndex] != string.Empty)
                            {

                                number = intoMacro[paramIndex];

                            }
                            else
                            {
                                number = intoMacroDefineSet[1];
                            }

                            //変数設定

                            SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(ingame, number);

                        }

                    }

                }
                else
                {

                    // Without call arguments, each default is written only when the argument text
                    // is not empty. Spaces are stripped from both the name and the value.
                    for (int paramIndex = 0; intoMacroDefine.Length > paramIndex; paramIndex++)
                    {

                        intoMacroDefineSet = intoMacroDefine[paramIndex].Split(splitEqual[0]);

                        if (intoMacroDefineSet[0].Contains(" "))
                        {
                            intoMacroDefineSet[0] = intoMacroDefineSet[0].Replace(" ", string.Empty);
                        }

                        if (intoMacroDefineSet.Length > 1 && intoMacroDefineSet[1].Contains(" "))
                        {
                            intoMacroDefineSet[1] = intoMacroDefineSet[1].Replace(" ", string.Empty);
                        }

                        if (variableLine[1] != string.Empty)
                        {

                            string ingame = intoMacroDefineSet[0];
                            string number = intoMacroDefineSet[1];

                            //変数設定

                            SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(ingame, number);

                        }

                    }

                }
                // The \MACRO line itself always moves on to the next line.
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\WAIT_ACT"))
            {

                // \WAIT_ACT is tested before \WAIT because StartsWith would also match it there.
                // The same holds for \MSGCHG, \MSGCLEAR and \MSGPOS before \MSG, \MENUEND before
                // \MENU, \NOTICEACT before \NOTICE, and \BGV_WAIT and \BGV_STOP before \BGV.
                WaitSCR_ACT(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\WAIT"))
            {
                // Sets the wait flag so the next dispatch pass returns at its top. In auto or skip
                // mode the line advances now; otherwise nowViewLine stays on \WAIT.
                StatusManager.isScriptWait = true;

                WaitSCR(nowViewLine);

                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto
                    || StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
                {
                    nowViewLine++;
                }


            }
            else if (variableLine[0].StartsWith("\\BGM_PLAY"))
            {

                BGM_Play(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\BGM_STOP"))
            {

                BGM_Stop(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\BGM_PAUSE"))
            {

                BGM_Pause(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\BGM_VOLUME"))
            {

                BGM_Volume(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\SE_PLAY"))
            {

                SE_Play(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\SE_STOP"))
            {

                SE_Stop(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\SE_VOLUME"))
            {

                SE_Volume(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\SE_WAIT"))
            {

                SE_Wait(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\SE_EFFECT"))
            {

                SE_Effect(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ENV_PLAY"))
            {

                ENV_Play(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ENV_STOP"))
            {

                ENV_Stop(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ENV_VOLUME"))
            {

                ENV_Volume(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ENV_EFFECT"))
            {

                ENV_Effect(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ENV_AUTO"))
            {
                ENV_Auto(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\VO_PLAY"))
            {

                VO_Play(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\VO_STOP"))
            {

                VO_Stop(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\VO_VOLUME"))
            {

                VO_Volume(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\VO_WAIT"))
            {

                VO_Wait(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\VO_EFFECT"))
            {

                VO_Effect(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\MSGCHG"))
            {

                MsgChg(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\MSGCLEAR"))
            {


                // In normal mode \MSGCLEAR does not advance the line here; its wait advances it.
                // In auto and skip mode that wait does not, so the line advances here, as for \WAIT.
                MsgClear(nowViewLine);
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto
                    || StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
                {
                    nowViewLine++;
                }

            }
            else if (variableLine[0].StartsWith("\\MSGPOS"))
            {


                MsgPos(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\MSG"))
            {


                // \MSG leaves nowViewLine on the command and waits for its animation. \CLEAR,
                // \QUAKE, \ACTPLAY and a delayed \DISP do the same.
                Msg(nowViewLine);

                WaitDisAnimation();

            }
            else if (variableLine[0].StartsWith("\\MENUEND"))
            {

                MenuEnd(nowViewLine);

                nowViewLine++;

                // Advances first and then sets a menu wait, so the dispatch loop stops at its next
                // check and later resumes on the following line.
                StatusManager.UserActionWait = WaitScriptController.UserActionWaitType.Menu;

                StatusManager.isScriptWait = true;
                //MENUEND⇒次のスクリプトまで行ってる


            }
            else if (variableLine[0].StartsWith("\\MENU"))
            {

                Menu(nowViewLine);

                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\DIALOG"))
            {

                // The wait flags are set before the handler runs. On the loop's next check, the
                // dialog wait passes the file name to the wait wrapper and returns.
                StatusManager.UserActionWait = WaitScriptController.UserActionWaitType.Dialog;

                StatusManager.isScriptWait = true;
                Dialog(nowViewLine);

                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\NOTICEACT"))
            {

                Noticeact(nowViewLine);

                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\NOTICE"))
            {

                Notice(nowViewLine);

                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\MOVIE"))
            {
                Movie(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\BGV_WAIT"))
            {

                BgvWait(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\BGV_STOP"))
            {

                BgvStop(nowViewLine);
                nowViewLine++;

            }

            else if (variableLine[0].StartsWith("\\BGV"))
            {

                Bgv(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\CG"))
            {

                Cg(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\POS"))
            {

                Pos(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\DISP"))
            {
                Disp(nowViewLine);

                if (dispDelayFlag)
                {
                    WaitDisAnimation();
                }
                else
                {
                    nowViewLine++;

                }
            }
            else if (variableLine[0].StartsWith("\\CLEAR"))
            {

                Clear(nowViewLine);

                WaitDisAnimation();

            }
            else if (variableLine[0].StartsWith("\\QUAKE"))
            {

                Quake(nowViewLine);

                WaitDisAnimation();
            }
            else if (variableLine[0].StartsWith("\\FILTER"))
            {
                Filter(nowViewLine);
                nowViewLine++;


            }
            else if (variableLine[0].StartsWith("\\FLASH"))
            {

                // \FLASH and \TRANS are only stepped over.
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\TRANS"))
            {
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\SYNCRO"))
            {

                Syncro(nowViewLine);
                nowViewLine++;
            }
            else if (variableLine[0].StartsWith("\\MOVE"))
            {

                Move(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\ACTPLAY"))
            {

                ActPlay(nowViewLine);

                WaitDisAnimation();

            }
            else if (variableLine[0].StartsWith("\\RPSET"))
            {

                RpSet(nowViewLine);

                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\RPEND"))
            {

                RpEnd(nowViewLine);

                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\JUMPTOTITLE"))
            {

                JumpToTitle(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\FUNC"))
            {

                Func(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0].StartsWith("\\TEXCLEAR"))
            {

                TexClear(nowViewLine);
                nowViewLine++;

            }
            else if (variableLine[0] == "\\text")
            {

                // An exact match is needed here, so only a bare "\text" reaches this branch.
                TextWithStatus(nowViewLine);
                nowViewLine++;
            }
            else if ((variableLine[0]).Contains("\\ENDMACRO") && startMacro)
            {



                // Pops the finished macro's position and lowers the nesting count.
                checkMacroNumLineList.RemoveAt(checkMacroNumLineList.Count - 1);
                doubleFastenCount--;

                if (checkMacroNumLineList.Count != 0)
                {


                    // Resumes the outer macro at its saved position, stepping one line past it
                    // unless that line is itself an \ENDMACRO.
                    int takeOutNum = checkMacroNumLineList[(checkMacroNumLineList.Count - 1)];
                    //ネストした場合に利用する
                    if (!activescriptLine[takeOutNum].Contains("\\ENDMACRO"))
                    {
                        checkMacroNumLineList[(checkMacroNumLineList.Count - 1)]++;
                    }

                    nowViewLine = checkMacroNumLineList[(checkMacroNumLineList.Count - 1)];

                }


                // When the last macro ends, macro mode is left, the caller's file is reloaded, and
                // the script resumes at the saved line after the outermost call.
                if (checkMacroNumLineList.Count == 0)
                {
                    macroFastenCheck = false;

                    GoAnotherSCR(returnMacroURL, string.Empty);
                    nowViewLine = returnMacroNum;
                    returnMacroNum = 0;
                    returnMacroURL = string.Empty;

                    startMacro = false;

                }


            }
            else if ((variableLine[0]).Contains("\\"))
            {

                // A backslash command that matches no named branch is treated as a macro call if
                // its name, with backslashes removed, is a known macro.
                string macroLabelName = variableLine[0];
                macroLabelName = macroLabelName.Replace("\\", string.Empty);

                //---マクロ部分

                if (MacroDictionary.ContainsKey(macroLabelName))
                {

                    macroFastenCheck = true;
                    macroOrderName = variableLine[0].Replace("\\", string.Empty);

                    const string subMacroScriptName = "macro.snr";

                    startMacro = true;

                    // The return point is recorded only when the caller is outside macro.snr. A
                    // nested call inside macro.snr keeps the outermost caller's return point.
                    if (!nowReadFileName.Contains("macro.snr"))
                    {

                        returnMacroURL = nowReadFileName;
                        returnMacroNum = _nowViewLine + 1;

                    }

                    //戻る場所を保存　これはマクロ用の戻す場所と戻すスクリプトネームを取得


                    //intoMacro に挿入してやる

                    if (activescriptLine[nowViewLine].Contains("("))
                    {
                        // As in \MACRO, the trailing parenthesis is dropped and the arguments are
                        // split on commas. "(5,)" gives "5" and an empty string.
                        const string splitComma1 = ",";
                        variableLine[1] = variableLine[1].Substring(0, variableLine[1].Length - 1);

                        intoMacro = variableLine[1].Split(splitComma1[0]);//macro.snr⇒$1を$2にのパターン
                    }




                    // Loads macro.snr at the macro's label, then sets nowViewLine from the line
                    // stored for the macro's name.
                    GoAnotherSCR(subMacroScriptName, macroLabelName);

                    if (macroFastenCheck)
                    {
                        nowViewLine = checkMacroNameDictionary[macroOrderName];
                    }
                    else
                    {
                        nowViewLine++;
                    }

                }
                else
                {
                    // A backslash command that is neither a named branch nor a macro is stepped
                    // over.
                    nowViewLine++;
                }


                //---マクロ部分終わり


            }
            else
            {

                // A command name without a backslash, such as a game order handled above, only
                // advances the line here.
                nowViewLine++;

            }

        }
    }
}
