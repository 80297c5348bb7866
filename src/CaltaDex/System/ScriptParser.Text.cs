/*
 * Turns one scripted message block into shown text and keeps the reading position in step with it.
 * TextWithStatus parses the speaker header in parentheses. It works out the standing picture and
 * face from the header or from the CGs now on screen, and passes them to SetFacePanel. It then
 * gathers the following lines up to an endtext line, records read state, back log and a packed
 * snapshot, plays or stops the voice, and pushes the message. The script lines, nowViewLine,
 * currentLine, the split buffers labelLine and variableLine, and the face panel lists are fields
 * these methods share, and TextWithStatus leaves nowViewLine on the closing endtext line for the
 * next call. GoAnotherSCR updates read records and currentLine around a ReadFile call for a label
 * jump, and ViewVariable with LoadValiable formats a variable's value for display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.UI;

namespace CaltaDex.System
{
    public partial class ScriptParser : MonoBehaviour
    {
        /// <summary>
        /// テキスト表示に関するスクリプト、
        /// CSVから配列に格納された文字を読み込んで、
        /// stringと指定されたキャラ名、メッセージを吐く。
        /// 最初に、スペース「 」があるかないかを確認する
        /// 特殊文字がある場合は、置き換えする
        /// </summary>
        public void TextWithStatus(int _nowViewLine)
        {
            // The line is cut at the first character of splitLinefeedn and then at the first of
            // splitLinefeedr, so only text before any line break is parsed. labelLine is a shared
            // field that the message loop below reuses.
            labelLine = activescriptLine[_nowViewLine].Split(new char[] { splitLinefeedn[0] });
            labelLine = labelLine[0].Split(new char[] { splitLinefeedr[0] });

            string SplitText = "(";
            string SplitComma = ",";

            string name1 = string.Empty;
            string bodynum = string.Empty;
            string facenum = string.Empty;
            string scenarioVoicenum = string.Empty;

            List<int> body_and_face_num_value = new List<int>();
            List<int> identity_value = new List<int>();

            string CharaBodyKey = string.Empty;

            #region 名前をはじめに設定しているならば
            // Without a "(" the name, body, face and voice all stay empty, and the speaker lookup
            // below runs with an empty name.
            if (labelLine[0].Contains("("))
            {
                //"(むくりと起き上がる、能動面（表：困惑）)の中身のスプリット
                variableLine = labelLine[0].Split(new char[] { SplitText[0] });

                // name
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                // Only the part after the first "(" is kept, with ")" and all spaces removed. For
                // example "(A, B, C)" becomes "A,B,C", and the split below gives ["A","B","C"].
                variableLine[1] = variableLine[1].Replace(" ", string.Empty); // 文中にスペースは入れない方向
                variableLine = variableLine[1].Split(new char[] { SplitComma[0] });


                // variableLine[1]から変数を出して下記へ
                int i = 1;
                i = variableLine.Length;
                // The number of comma fields decides how many of name, body, face and voice are
                // filled, in that order. Five or more fields fall to default and leave all four
                // empty.
                switch (i)
                {
                    // 無名キャラはscenarioと解釈する
                    case (1):
                        name1 = variableLine[0];
                        break;

                    // 名前とビジュアルのみ設定
                    case (2):
                        name1 = variableLine[0];
                        bodynum = variableLine[1];
                        break;

                    // 名前、ビジュアル、面を設定
                    case (3):
                        name1 = variableLine[0];
                        bodynum = variableLine[1];
                        facenum = variableLine[2];
                        break;

                    // 名前、ビジュアル、面、ボイスを設定
                    case (4):
                        name1 = variableLine[0];
                        bodynum = variableLine[1];
                        facenum = variableLine[2];
                        scenarioVoicenum = variableLine[3];
                        break;
                    default:
                        break;
                }
                // CSVで展開された文字列から「"」を除去

                if (name1 != string.Empty)
                {
                    if (name1.Contains("\""))
                    {
                        // A value holding a double quote anywhere loses its first and last
                        // characters, so "\"A\"" becomes "A".
                        name1 = name1.Substring(1, name1.Length - 2);
                    }
                }

                if (bodynum != string.Empty)
                {
                    if (bodynum.Contains("\""))
                    {
                        bodynum = bodynum.Substring(1, bodynum.Length - 2);
                    }
                }

                if (facenum != string.Empty)
                {
                    if (facenum.Contains("\""))
                    {
                        facenum = facenum.Substring(1, facenum.Length - 2);
                    }
                }

                if (scenarioVoicenum != string.Empty)
                {
                    if (scenarioVoicenum.Contains("\""))
                    {
                        scenarioVoicenum = TextConversion.DoubleQuotationRemove(scenarioVoicenum);
                    }
                }
            }
            #endregion

            // メッセージ行まで移動するための行チェック
            bool loopend = false;

            string message = string.Empty;

            int count = 0;
            int facecount = 0;

            int smallcount = 1;

            bool setchara = false;

            string kumichek = string.Empty;

            RootPathManager rootPassManager = GameManager.Instance.RootPathManager;

            // These are cleared for every message because SetFacePanel only appends to the two
            // file name lists; without this they would keep names from earlier messages.
            facePanelBodyFileName.Clear();
            facePanelFaceFileName.Clear();
            faceCharaName = string.Empty;

            #region 立ち絵の指定が無い場合は、現在表示中の立ち絵から設定する
            // With no body in the header, the speaker is first looked up in the Avgchar table. An
            // entry with stand_path 0 clears body and face. Otherwise body and face are taken from
            // the current CG whose CgName equals the stand_name of a CharaData row with the same
            // name.
            if (bodynum == string.Empty)
            {
                List<CgCurrentValue> cgvalueList = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue.CgCurrentValueList;
                CharaData[] charaData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData;
                Avgchar[] avgchar = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadAvgchar;

                foreach (Avgchar avgc in avgchar)
                {
                    if (name1 == avgc.name)
                    {
                        // kumichek keeps the header name whenever it matches an Avgchar entry, and
                        // it is written back into name1 when the message ends.
                        kumichek = name1;
                        if (avgc.stand_path == 0)
                        {
                            bodynum = string.Empty;
                            facenum = string.Empty;
                            break;
                        }
                        // The nested loops do not break, so if several current CGs match, the last
                        // one wins.
                        foreach (CgCurrentValue cgc in cgvalueList)
                        {
                            foreach (CharaData chad in charaData)
                            {
                                if (name1 == chad.name)
                                {
                                    if (cgc.CgName == chad.stand_name)
                                    {
                                        bodynum = cgc.CgName;
                                        facenum = cgc.FaceName;
                                        setchara = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // smallcount is the 1-based index of the Avgchar entry being checked. Body
                        // and face are cleared only at the last entry when nothing has matched
                        // yet; with three entries this happens when smallcount is 3.
                        if (smallcount == avgchar.Length && setchara == false)
                        {
                            bodynum = string.Empty;
                            facenum = string.Empty;
                        }
                    }
                    smallcount++;
                }

                if (setchara)
                {
                    CharaBodyKey = name1 + bodynum;
                    // Body set keys are name plus body plus a number from 1 to 15. Each key found
                    // adds its bodyFaceValue and its number to the two parallel lists, so keys
                    // "AB1" and "AB3" give identity_value [1, 3].
                    for (int i = 1; i <= 15; i++)
                    {
                        if (rootPassManager.BodySetRootPath.ContainsKey(CharaBodyKey + i.ToString()))
                        {
                            body_and_face_num_value.Add(rootPassManager.BodySetRootPath[(CharaBodyKey + i)].bodyFaceValue);
                            identity_value.Add(i);
                        }
                    }
                    if (body_and_face_num_value.Count == 0)
                    {
                        bodynum = string.Empty;
                        facenum = string.Empty;
                    }
                }

                // An empty current CG list clears body and face even when a header name was given.
                if (cgvalueList.Any() == false)
                {
                    bodynum = string.Empty;
                    facenum = string.Empty;
                }
                else
                {
                    // This fallback runs when the CharaData match set nothing, including after
                    // stand_path 0 cleared the body. It takes the first current CG whose CharaName
                    // equals the speaker and collects its body set values the same way. facecount
                    // is the 0-based index, so body and face are cleared when the last CG has been
                    // checked without a match.
                    if (setchara == false)
                    {
                        foreach (CgCurrentValue cgc in cgvalueList)
                        {
                            if (name1 == cgc.CharaName)
                            {
                                bodynum = cgc.CgName;
                                facenum = cgc.FaceName;
                                name1 = cgc.CharaName;

                                CharaBodyKey = name1 + bodynum;

                                LoadDatabase loadDataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
                                for (int i = 1; i <= 15; i++)
                                {
                                    if (rootPassManager.BodySetRootPath.ContainsKey(CharaBodyKey + i.ToString()))
                                    {
                                        body_and_face_num_value.Add(rootPassManager.BodySetRootPath[(CharaBodyKey + i)].bodyFaceValue);
                                        identity_value.Add(i);
                                    }
                                }
                                // この発声者は設定しないぬ
                                if (body_and_face_num_value.Count == 0)
                                {
                                    bodynum = string.Empty;
                                    facenum = string.Empty;
                                }
                                break;
                            }
                            else
                            {
                                if (facecount == cgvalueList.Count - 1)
                                {
                                    bodynum = string.Empty;
                                    facenum = string.Empty;
                                }
                            }
                            facecount++;
                        }
                    }
                }
            }
            else
            {
                // With a body in the header, the speaker is the CharaData row whose stand_name
                // equals it, and that row's name, not the header name, forms the body key. If no
                // body set key exists, or no row matches by the last row, name, face and body are
                // all cleared and nothing is shown for the speaker.
                CharaData[] charaData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData;
                foreach (CharaData chad in charaData)
                {
                    if (chad.stand_name == bodynum)
                    {
                        CharaBodyKey = chad.name + bodynum;
                        for (int i = 1; i <= 15; i++)
                        {
                            if (rootPassManager.BodySetRootPath.ContainsKey(CharaBodyKey + i.ToString()))
                            {
                                body_and_face_num_value.Add(rootPassManager.BodySetRootPath[(CharaBodyKey + i)].bodyFaceValue);
                                identity_value.Add(i);
                            }
                        }
                        // この発声者は設定しないぬ
                        if (body_and_face_num_value.Count == 0)
                        {
                            name1 = string.Empty;
                            facenum = string.Empty;
                            bodynum = string.Empty;
                        }
                        break;
                    }
                    else
                    {
                        if (facecount == charaData.Length - 1)
                        {
                            name1 = string.Empty;
                            facenum = string.Empty;
                            bodynum = string.Empty;
                        }
                    }
                    facecount++;
                }
            }
            #endregion

            #region メッセージ送り機能
            // ここから下がキモ
            SetTextCurrentValue textcurrentvalue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue;
            // 次の文を読み込もうとした時に初めてだけ、今読んでる部分（現在まで読み終えたものになる。
            // 1つ後のを読み込もうとしたときに、現在のトークを参照をしたら確認してからトークを進むのでこれでOK）
            if (onceFlag == false)
            {
                // On the first message after onceFlag was cleared, currentLine is rebuilt by
                // counting lines containing "\endtext" before nowViewLine. That count is this
                // message's 0-based ordinal in the file: two such lines above give currentLine 2.
                // Later messages only increment it at their endtext.
                oldReadFileName = nowReadFileName;
                currentLine = 0;

                // メッセージだけを参照位置が何個目のメッセージかを計算（return等の後に機能させたくないため
                int j = 0;
                foreach (string jif in activescriptLine)
                {
                    // 現在参照しているところ行番目までいったら、ブレーク
                    if (j == nowViewLine) { break; }

                    if (jif.Contains("\\endtext"))
                    {
                        currentLine++;
                    }

                    j++;
                }
            }
            onceFlag = true;

            // A pending return overrides the counted value with ReturnCurrentLine and consumes it,
            // resetting both the value and the flag.
            if (returnFlag == true)
            {
                currentLine = ReturnCurrentLine;
                ReturnCurrentLine = 0;
                returnFlag = false;
            }
            #endregion

            #region 既に読んだかをチェック
            ReadingLines[] readingCountFile = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile;
            ReadingLines readinglines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile[0];

            // elementNum becomes the index of the ScriptFileName entry whose last segment, split
            // on the first character of splitSlash, equals nowReadFileName. The last match wins,
            // and with no match elementNum keeps its old value.
            for (int i = 0; i < ScriptFileName.Length; i++)
            {
                string[] filenamecheck = ScriptFileName[i].Split(new char[] { splitSlash[0] });
                if (nowReadFileName == filenamecheck[filenamecheck.Length - 1])
                {
                    elementNum = i;
                    readinglines = readingCountFile[i];
                }
            }
            #endregion

            #region 立ち絵のロード
            // 名前だけ入っている => 立ち絵が見つからなかったため、名前だけ表示する
            if (name1 != string.Empty && bodynum == string.Empty && facenum == string.Empty)
            {
                // With only a name left, SetFacePanel just sets the name plate, so the list
                // arguments are not needed here.
                SetFacePanel(bodynum, facenum, name1, CharaBodyKey);
            }
            else
            {
                // The parameters are declared as _identity_value then _bodyFaceValue, but here the
                // bodyFaceValue list is passed first. SetFacePanel uses the first list to build
                // face keys and the second to build body keys. A body given without a face needs
                // the lists too.
                SetFacePanel(bodynum, facenum, name1, CharaBodyKey, body_and_face_num_value, identity_value);
            }
            #endregion
            // Lines are gathered starting from the one after nowViewLine until a line containing
            // "endtext". The loop has no other exit, so every message needs a closing endtext line
            // below it.
            while (loopend == false)
            {
                count++;

                int j = nowViewLine + count;
                string line = activescriptLine[j];

                // 一番最初に読みはじめの文字を記録する
                if (oldReadLine == string.Empty)
                {
                    // The first message line decides the indentation for the whole message.
                    // oldReadLine is reset after the loop so the next message sets it again.
                    oldReadLine = line;
                }

                labelLine = line.Split(new char[] { splitLinefeedn[0] });
                labelLine = labelLine[0].Split(new char[] { splitLinefeedr[0] });
                line = labelLine[0];

                // endtextが来たら
                if (line.Contains("endtext"))
                {
                    // 既読リストにも加えて
                    SetReadTextFile readTextFile = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadTextFile;
                    SetBackLogData loglist = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData;

                    // The message is marked read under its 0-based ordinal. nowCurrentNum keeps
                    // that ordinal while currentLine moves to the next message, and SetTextCurrent
                    // receives the advanced value.
                    readTextFile.SetReadText(nowReadFileName, currentLine);
                    nowCurrentNum = currentLine;
                    currentLine = currentLine + 1;

                    // 視点キャラを使った場合、設定されたキャラの名前が格納されているので、元に戻しておく
                    if (kumichek != string.Empty)
                    {
                        // Restores the name matched in the Avgchar table, since the speaker lookup
                        // above may have changed name1.
                        name1 = kumichek;
                    }
                    textcurrentvalue.SetTextCurrent(currentLine, nowReadFileName, message, name1, facenum, bodynum);

                    // バックログを記録しておく
                    loglist.SetBackLog(message, name1, scenarioVoicenum, nowReadFileName);
                    // この時点の状態をセーブと同じ形で残す (the log itself left out, so entries do not nest)
                    SetCommandManager commandManager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
                    // loglist must be put back after Pack. Otherwise the command manager would
                    // keep the empty log instead of the one just extended.
                    commandManager.BackLogData = new SetBackLogData();
                    loglist.GetNewBackLogData().SaveData = new DataEncrypt().Pack(new PackSaveData(commandManager, new SaveVariableData(), null, DateTime.Now, new SaveListManager()));
                    commandManager.BackLogData = loglist;

                    loopend = true;
                }
                else
                {
                    // 「」で始まる文章であるとき
                    if (oldReadLine.StartsWith("「") || oldReadLine.StartsWith("（"))
                    {
                        message = message + line + "\n" + "　";
                    }
                    else
                    {
                        message = message + line + "\n";
                    }
                }
            }
            // 最後の\n削除
            // 「」で始まる文章であるとき
            if (oldReadLine.StartsWith("「") || oldReadLine.StartsWith("（"))
            {
                if (((message.EndsWith("）" + "\n" + "　"))
                    || (message.EndsWith("」" + "\n" + "　"))) == false)
                {
                    message = message.Substring(0, message.Length - 1);
                }
                else
                {
                    message = message.Substring(0, message.Length - 1);
                }
            }
            else
            {
                message = message.Substring(0, message.Length - 1);
            }

            // 読み込みの際にはじめに記録し、戻し参照するので、ここで最初の読み込みだという目印を消しておく
            oldReadLine = string.Empty;

            #region  読まれた時のボイス再生
            // A voice plays only when the header gave one and the text mode is not Skip.
            if (scenarioVoicenum != string.Empty && StatusManager.messageTextMode != StatusManager.MessageTextMode.Skip)
            {
                // 1.播放语音
                {
                    if (AudioManager.Instance.PlayNonChannelVoiceFlag)
                    {
                        // With isClickStop set, a voice still playing from an earlier message is
                        // stopped before the new one starts.
                        if (UserSaveData.UserConfig.Sound.isClickStop)
                        {
                            AudioManager.Instance.StopVoice_NonChannel();
                        }
                    }

                    if (AudioManager.Instance.ScriptVoiceMuteCheck(scenarioVoicenum) == false)
                    {
                        VoiceEffectValue voiceEffectValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.VoiceEffectValue.VoiceEffectValue;
                        // The mixer is switched only for a real effect name (not empty, "NONE" or
                        // null) that differs from VoiceMixerName, so repeated lines with the same
                        // effect skip the switch.
                        if (voiceEffectValue.EffectType != string.Empty && voiceEffectValue.EffectType != "NONE" && voiceEffectValue.EffectType != null)
                        {
                            if (AudioManager.Instance.VoiceMixerName != voiceEffectValue.EffectType)
                            {
                                AudioManager.Instance.SetMixerVoice(voiceEffectValue.EffectType);
                            }
                        }

                        AudioManager.Instance.VoiceSetUp_NonChannel(scenarioVoicenum);
                        AudioManager.Instance.PlayVoice_NonChannel();
                    }
                }
            }
            else if (scenarioVoicenum == string.Empty && UserSaveData.UserConfig.Sound.isClickStop)
            {
                if (AudioManager.Instance.PlayNonChannelVoiceFlag)
                {
                    AudioManager.Instance.StopVoice_NonChannel();
                }
            }
            else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                // In Skip mode a playing voice is stopped whether or not this message names one.
                if (AudioManager.Instance.PlayNonChannelVoiceFlag)
                {
                    AudioManager.Instance.StopVoice_NonChannel();
                }
            }
            #endregion

            PushMessage(message, name1, bodynum, facenum, scenarioVoicenum);

            nowViewLine = nowViewLine + count;
        }

        private void SetNameAndVoice(string _name, string _body, string _face, string _voice)
        {
            // Nothing happens for an empty name.
            if (_name != string.Empty)
            {
                PushName(_name);
                LoadVoice(_voice);
            }
        }
        private void PushName(string _name)
        {
            nameViewArea.GetComponent<Text>().text = _name;
        }
        private string SetZero(int index)
        {
            string str = string.Empty;
            // Pads to two digits, so 3 gives "03" and 12 gives "12". Any value below 10, negatives
            // included, just gets a "0" prefix, so -1 gives "0-1".
            if (index < 10) { str = "0" + index.ToString(); }
            else { str = index.ToString(); }
            return str;
        }
        /// <summary>
        /// 立ち絵パネルをセット([_charaBodyを入力する際は、各キャラのスタンド名を入力する必要があり])
        /// </summary>
        private void SetFacePanel(string _charaBody, string _charaFace, string _charaName, string charaBodyKey, List<int> _identity_value = null, List<int> _bodyFaceValue = null)
        {
            MessageWindowController messageWindow = AdventureController.GetMessageWindow();
            if (messageWindow != null)
            {
                // The panel is hidden first, so every early return below leaves it hidden.
                messageWindow.SetFacePanel(false);
            }

            // 立ち絵ヘッダーがnullだったら、読む必要がない
            if (_charaBody == string.Empty && _charaFace == string.Empty && _charaName != string.Empty)
            {
                if (messageWindow != null)
                {
                    // In the name-only case only the name plate changes. facePanelBodyList and
                    // facePanelFaceList keep their previous contents, unlike the all-empty case
                    // below, which clears them.
                    messageWindow.SetNamePlate(_charaName);
                }
                return;
            }
            if (_charaBody == string.Empty && _charaFace == string.Empty && _charaName == string.Empty)
            {
                if (messageWindow != null)
                {
                    messageWindow.SetFacePanel(false);
                }
                facePanelBodyList.Clear();
                facePanelFaceList.Clear();
                return;
            }

            RootPathManager rootPassManager = GameManager.Instance.RootPathManager;

            // 立ち絵周りの処理
            string charaBody = charaBodyKey;

            // 必要な立ち絵を格納するリスト
            List<string> setcharaFacelist = new List<string>();

            List<string> setcharaBodyFilelist = new List<string>();
            List<string> setcharaFaceFilelist = new List<string>();
            string charaBodyFileName = string.Empty;
            string charaFaceFileName = string.Empty;

            string charaBodySourceFile = string.Empty;
            string charaFaceSourceFile = string.Empty;

            LoadSprites loadsprites = new LoadSprites();

            // When gis.bin exists in streaming assets, the per-file .png checks below always pass,
            // and every sprite load is attempted.
            string isExists = Application.streamingAssetsPath + "/" + "gis.bin";
            FileInfo fisExists = new FileInfo(isExists);

            #region キャラ立ち絵と面両方指定
            // 表情情報を取得し、指定立ち絵の通常画面か、野パターンの对应する各表情番号のみがあるのか
            // ex)小溝通常_01.png
            for (int i = 0; i < 15; i++)
            {
                int j = i + 1;
                // Face keys use only the first element of _identity_value: the face name, that
                // number padded by SetZero, then 1 to 15. Face "F" with 3 checks "F031" through
                // "F0315". A null or empty list makes this line throw.
                if (rootPassManager.FaceSetRootPath.ContainsKey(_charaFace + SetZero(_identity_value[0]) + j.ToString()))
                {
                    setcharaFacelist.Add(_charaFace + SetZero(_identity_value[0]) + j.ToString());
                }
            }

            for (int i = 0; i < _bodyFaceValue.Count; i++)
            {
                // キャラIDに付属している立ち絵ファイル名の名称
                // ex)彩华/彩华小溝51
                charaBodyFileName = rootPassManager.BodySetRootPath[(charaBody + _bodyFaceValue[i].ToString())].bodyFileName;
                // 立ち絵ファイルまでのパスとファイル名を組み合わせてファイルにアクセス
                charaBodySourceFile = Application.streamingAssetsPath + "/" + rootPassManager.FaceRootPath[charaBody].charaRootPath + "/" + charaBodyFileName;

                // Paths are kept without an extension; ".png" is added only for the existence
                // check.
                setcharaBodyFilelist.Add(charaBodySourceFile);

                int j = i + 1;
                // ロード用に保持しておく
                facePanelBodyRootPath = rootPassManager.FaceRootPath[charaBody].charaRootPath;
                facePanelBodyFileName.Add(charaBodyFileName);

                // 一番はじめの読み込みだったら
                if (onLoadFlag == 0)
                {
                    // With onLoadFlag 0, a missing .png while gis.bin is also absent ends the
                    // method at once. The panel stays hidden and the shared path lists keep their
                    // old values, but facePanelBodyFileName already holds the name just added.
                    FileInfo facefileInfo = new FileInfo(charaBodySourceFile + ".png");

                    if (fisExists.Exists == false && facefileInfo.Exists == false)
                    {
                        return;
                    }
                    else
                    {
                        loadsprites.StandCharFace(facePanelBodyRootPath, facePanelBodyFileName[facePanelBodyFileName.Count - 1]);
                    }
                }
            }

            List<CharaData> DataList = null;
            DataList = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData.ToList();
            // Find returns null when no CharaData row has this stand_name, and reading .name then
            // throws NullReferenceException.
            string charaName = DataList.Find(x => x.stand_name == _charaBody).name;

            for (int i = 0; i < setcharaFacelist.Count; i++)
            {
                // 立ち絵画像取得
                // DataListは全キャラ
                // 彼女の通常_01
                charaFaceFileName = rootPassManager.FaceSetRootPath[setcharaFacelist[i]].faceFileName;
                // 立ち絵ファイルまでのパスとファイル名を組み合わせてファイルにアクセス
                charaFaceSourceFile = Application.streamingAssetsPath + "/" + rootPassManager.FaceRootPath[charaBody].charaRootPath + "/" + charaFaceFileName;
                setcharaFaceFilelist.Add(charaFaceSourceFile);

                // ロード用に保持しておく
                facePanelFaceRootPath = rootPassManager.FaceRootPath[charaBody].charaRootPath;
                facePanelFaceFileName.Add(rootPassManager.FaceSetRootPath[setcharaFacelist[i]].faceFileName);

                // 一番はじめの読み込みだったら
                if (onLoadFlag == 0)
                {
                    FileInfo facefileInfo = new FileInfo(charaFaceSourceFile + ".png");

                    if (fisExists.Exists == false && facefileInfo.Exists == false)
                    {
                        return;
                    }
                    else
                    {
                        loadsprites.StandCharFace(facePanelFaceRootPath, facePanelFaceFileName[facePanelFaceFileName.Count - 1]);
                    }
                }
            }

            // The shared lists are replaced only after every file check passed, so an early return
            // above leaves them as they were.
            facePanelBodyList = setcharaBodyFilelist;
            facePanelFaceList = setcharaFaceFilelist;
            faceCharaName = charaName;

            // 一番はじめの読み込みだったら
            if (onLoadFlag == 0)
            {
                // When onLoadFlag is nonzero, the lists, names and faceCharaName are still
                // recorded, but nothing is loaded or shown here.
                messageWindow.SetFacePanelImage(setcharaBodyFilelist, setcharaFaceFilelist, facePanelBodyFileName, facePanelFaceFileName, charaName);
            }
            #endregion
        }

        /// <summary>
        /// voice情報読み取り⇒ボイスファイル読み込み
        /// 連番のフォルダを探しに行く、但し、ファイル名は適当推奨なのか（windowsとWEBGLは可変なので）
        /// 存在しない場合は、ボイス無しにする
        /// サウンドファイルは、参照しているスクリプトファイルの中に入れておくのか、任意のフォルダに入れるか
        /// </summary>
        /// <param name="_voicenum"></param>
        private void LoadVoice(string _voicenum)
        {
            string setVoiceFile = _voicenum;
        }

        /// <summary>
        /// 指定したスクリプトファイルのラベル位置へ移動する。
        /// 移動の前後で、ラベル位置までにあるメッセージの既読記録を更新し、
        /// 参照しているメッセージの行数を設定する
        /// </summary>
        public void GoAnotherSCR(string _nextURL, string _goLabel)
        {
            labelLine = activescriptLine[nowViewLine].Split(new char[] { splitLinefeedr[0] });
            variableLine = labelLine[0].Split(new char[] { splitHalfSpace[0] });

            // ~jmpからロードしたいファイル名を入手
            string nowScriptTextName = nowReadFileName;
            string nextScriptTextName = _nextURL;
            string goLabelNum = _goLabel;

            // Local copies of nowViewLine and currentLine are walked forward, so the fields change
            // only once the label is reached.
            int nowScriptLine = nowViewLine;
            int nowCurrentLine = currentLine;
            bool readingEndFlag = false;

            #region 特定の文章が表示される前の、既読記録を残しておく
            ReadingLines[] readingCountFile = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile;
            ReadingLines readinglines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines.ReadingCountFile[0];

            // readinglines becomes the read record of the current file, and stays the record at
            // index 0 if no name matches.
            for (int i = 0; i < ScriptFileName.Length; i++)
            {
                string[] filenamecheck = ScriptFileName[i].Split(new char[] { splitSlash[0] });
                if (nowReadFileName == filenamecheck[filenamecheck.Length - 1])
                {
                    elementNum = i;
                    readinglines = readingCountFile[i];
                }
            }
            #endregion

            #region ラベル位置まで進める
            // When macroFastenCheck is set, both passes are skipped, leaving read records and
            // currentLine unchanged.
            if (macroFastenCheck == false)
            {
                while (true)
                {
                    // For a jump inside the same file, the walk goes from the current line to the
                    // label's line. Each "\endtext" line on the way turns a record value of 2 into
                    // 1 (only where the record has that index) and is counted, so currentLine ends
                    // as the ordinal of the first message at or after the label. A label at or
                    // above the current line stops the walk at once, leaving currentLine
                    // unchanged.
                    if (nowReadFileName == _nextURL)
                    {
                        if (nowScriptLine < Label[goLabelNum])
                        {
                            if (activescriptLine[nowScriptLine].StartsWith("\\endtext") && readinglines != null)
                            {
                                if (readinglines.IsReading.Count > nowCurrentLine && readinglines.IsReading[nowCurrentLine] == 2)
                                {
                                    readinglines.IsReading[nowCurrentLine] = 1;
                                }

                                nowCurrentLine++;
                            }
                            nowScriptLine++;
                        }
                        else
                        {
                            currentLine = nowCurrentLine;
                            nowCurrentNum = currentLine;
                            break;
                        }
                    }
                    else
                    {
                        // A jump to another file only sets readingEndFlag here; that file's
                        // records are marked by the second pass after ReadFile.
                        readingEndFlag = true;
                        break;
                    }
                }
            }
            #endregion

            // 次のスクリプトファイルを呼ぶ
            // ジャンプ（jmp）の場合
            ReadFile(_nextURL, _goLabel);

            #region ラベル位置まで進める
            // This pass reads activescriptLine and Label again after ReadFile has run, so it sees
            // whatever that call left in them.
            if (macroFastenCheck == false)
            {
                // The second pass starts from the top of the new file. It uses the read
                // record of the new file.
                nowScriptLine = 0;
                nowCurrentLine = 0;
                if (readingEndFlag == true)
                {
                    // readinglines is reset to null so that no record is touched if no entry
                    // matches _nextURL.
                    readinglines = null;
                    for (int i = 0; i < ScriptFileName.Length; i++)
                    {
                        string[] filenamecheck = ScriptFileName[i].Split(new char[] { splitSlash[0] });
                        if (_nextURL == filenamecheck[filenamecheck.Length - 1])
                        {
                            readinglines = readingCountFile[i];
                        }
                    }
                }
                while (true)
                {
                    if (readingEndFlag == true)
                    {
                        if (Label.ContainsKey(goLabelNum) == false)
                        {
                            // マクロが呼ばれ、再帰しマクロのメソッドを参照しに行ったときに、参照位置番号が、Labelディクショナリーのkeyに無かった場合、エラーが起きてしまうため、
                            // それの対策。
                            break;
                        }

                        if (nowScriptLine < Label[goLabelNum])
                        {
                            if (activescriptLine[nowScriptLine].StartsWith("\\endtext") && readinglines != null)
                            {
                                if (readinglines.IsReading.Count > nowCurrentLine && readinglines.IsReading[nowCurrentLine] == 2)
                                {
                                    readinglines.IsReading[nowCurrentLine] = 1;
                                }

                                nowCurrentLine++;
                            }
                            nowScriptLine++;
                        }
                        else
                        {
                            currentLine = nowCurrentLine;
                            nowCurrentNum = currentLine;
                            break;
                        }
                    }
                    else
                    {
                        // For a same-file jump the first pass already set currentLine, so this
                        // loop exits at once.
                        break;
                    }
                }
            }
            #endregion
        }
        private string ViewVariable(int _nowViewLine)
        {
            labelLine = activescriptLine[nowViewLine].Split(new char[] { splitLinefeedr[0] });
            variableLine = labelLine[0].Split(new char[] { splitHalfSpace[0] });

            string SplitColon = " : ";

            // 配列化して代入
            variableLine = labelLine[0].Split(new char[] { SplitColon[0] });
            // SplitColon[0] is a single space, so the line is split on spaces and the last token
            // is the variable name. "score : points" gives "score", ":", "points", and the result
            // is "score : " plus the value of points.
            string SetVariable = variableLine[variableLine.Length - 1].ToString();

            // 代入したい値
            string LoadValue = string.Empty;

            // When no store holds the key, the text "error" is what gets displayed.
            LoadValue = string.Empty + LoadValiable(SetVariable);

            LoadValue = variableLine[0] + " : " + LoadValue;

            return LoadValue;
        }
        /// <summary>
        /// 変数の値を読み込んで、渡して帰ってくる
        /// </summary>
        private string LoadValiable(string _Key)
        {
            // Key値を代入
            string Key = _Key;
            int SetInt = 0;
            string SetString = string.Empty;

            #region 現在読み込んでいるファイル内だけ有効
            // Stores are checked in a fixed order and the first hit wins: file-local ints,
            // file-local strings, then permanent and in-game values, then the IF stores and
            // AssociateNameNum. An int is turned into text by concatenating it to an empty string.
            if (VariableLocal.ContainsKey(Key))
            {
                SetInt = VariableLocal[Key];
                string LoadValue = string.Empty + SetInt;
                return LoadValue.ToString();
            }

            // \\setvarで「__」なしのものはここに格納される
            // 文字列変数
            if (VariableLocalreplace.ContainsKey(Key))
            {
                SetString = VariableLocalreplace[Key];
                string LoadValue = string.Empty + SetString;
                return LoadValue;
            }
            #endregion

            #region 恒久保存
            // .permanの中にあったら
            if (SingletonMonoBehaviour<GlobalManager>.Instance.CheckExistingPerman(Key))
            {
                // A key the perman check accepts but Permans lacks skips every later store and
                // ends with "error"; the in-game branch behaves the same. A key known to
                // CheckExistingPerman but held only in VariableIFLocal therefore yields "error".
                if (Permans.ContainsKey(Key))
                {
                    SetString = Permans[Key];
                    return SetString;
                }
            }
            #endregion

            #region 指定状態のための保存（ゲーム中のイベントの履歴とか）
            // .iniの中にあったら
            else if (SingletonMonoBehaviour<GlobalManager>.Instance.CheckExistingIngame(Key))
            {
                if (Ingames.ContainsKey(Key))
                {
                    SetString = Ingames[Key];
                    return SetString;
                }
            }
            #endregion

            #region それ以外はIF文のために作った情報格納先から代入を取得する
            else
            {
                if (VariableIFLocal.ContainsKey(Key))
                {
                    SetInt = VariableIFLocal[Key];
                    return SetInt.ToString();
                }

                if (VariableIFLocalreplace.ContainsKey(Key))
                {
                    SetString = VariableIFLocalreplace[Key];
                    return SetString;
                }

                if (AssociateNameNum.ContainsKey(Key))
                {
                    SetString = AssociateNameNum[Key];
                    return SetString;
                }

                return "error";
            }
            #endregion

            // Reached only when the perman or in-game check passed but its dictionary lacked the
            // key.
            return "error";
        }
    }
}
