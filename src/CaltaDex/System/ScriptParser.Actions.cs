/*
 * Handles scenario script commands. Each handler takes the script line at the given index, keeps
 * the text before the first splitLinefeedn character and then before the first splitLinefeedr
 * character, takes the text after "(", drops every ")" and splits the rest on commas into the
 * shared variableLine field. Move only reserves a move in the SetCommandManager's MoveParamValue
 * list; ActPlay later plays every reserved move, records the resulting positions and empties the
 * list. The replay, title and clear handlers pass their work to GameManager wrappers.
 * WaitDispAnimetion and AnimationComplete both end a wait by restoring StatusManager flags,
 * advancing nowViewLine and, outside Auto mode, calling GameManager.NextOrder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using CaltaDex.UI;

// ライブラリのインポート---------------------------------

namespace CaltaDex.System
{
    // シナリオ解析パーサー
    public partial class ScriptParser : MonoBehaviour
    {
        public enum ButtonType
        {
            DialogOk,
            DialogOkCan,
            DialogYesNo
        }
        public enum PositionType
        {
            IconCenter,
            IconLeft,
            IconTop
        }
        // 画面効果フラグ
        public enum AnimationType
        {
            FadeInNomal,
            FadeInLeft,
            FadeInRight,
            FadeInUp,
            FadeInDown
        }
        // 自動送りフラグ
        public enum AutoPlayFlag
        {
            ON,
            OFF
        }

        /// <summary>
        /// 位置情報設定命令です、処理はSetCommandManagerクラスの中で行っています
        /// </summary>

        private void Move(int _nowViewLine)
        {
            // Only the first line of the script entry is parsed, so trailing line-break characters
            // never reach the last argument.
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var oneComma = ',';
            // Without "(" the split is skipped, and variableLine keeps whatever the previous
            // handler stored in it.
            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                // Every ")" is removed before the comma split, so "(a,10,20,300,b)" becomes
                // "a,10,20,300,b", which gives five arguments.
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            // These defaults are what gets registered when the target names no known screen: a
            // whole-screen move with no sprite.
            DrawPriority.ScreenType drawScreenType = DrawPriority.ScreenType.PosAll;
            DrawPriority.SpType spType = DrawPriority.SpType.SpNon;

            var moveTargetScreen = string.Empty;
            var pointXX = 0;
            var pointYY = 0;
            var executionTime = 0;
            var easeType = string.Empty;

            //初期化
            var length = 0;
            // The count is taken before SubstitutionVariable, which rewrites arguments in place
            // without changing how many there are.
            length = variableLine.Length;
            SubstitutionVariable();

            int result = 0;

            // Any count other than exactly five leaves every value at its initial default above
            // (empty target and ease, zero offsets and time) instead of the per-field fallbacks
            // below.
            if (length != 5) { }
            else
            {
                if (variableLine[0] != string.Empty)
                {
                    moveTargetScreen = variableLine[0];
                }
                else
                {
                    // An empty first argument targets the PosSp screen with no particular sprite.
                    moveTargetScreen = "PosSp";
                }

                // An offset that is not an integer, such as an empty argument or "1.5", becomes 0.
                if (int.TryParse(variableLine[1], out result))
                {
                    pointXX = result;
                }
                else
                {
                    pointXX = 0;
                }

                if (int.TryParse(variableLine[2], out result))
                {
                    pointYY = result;
                }
                else
                {
                    pointYY = 0;
                }

                if (int.TryParse(variableLine[3], out result))
                {
                    executionTime = result;
                }
                else
                {
                    // A missing or non-integer time falls back to 100 rather than 0.
                    executionTime = 100;
                }

                if (variableLine[4] != string.Empty)
                {
                    easeType = variableLine[4];
                }
                else
                {
                    // An empty ease name becomes "LINEAR"; any other name is stored as written
                    // once its quotes are removed.
                    easeType = "LINEAR";
                }
            }

            // Quotes are stripped after the defaults are chosen, so a quoted target still matches
            // the "|", "Sp" and screen-name checks below.
            moveTargetScreen = TextConversion.DoubleQuotationRemove(moveTargetScreen);
            easeType = TextConversion.DoubleQuotationRemove(easeType);

            SetCommandManager cm = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // A "|"-separated target reserves one move per sprite, each with the same offset, time
            // and ease, and then returns. Parts that do not start with "Sp", such as "PosBg", are
            // skipped, so a whole screen cannot be combined here.
            if (moveTargetScreen.Contains("|"))
            {
                string[] target = null;
                var split = "|";
                target = moveTargetScreen.Split(split[0]);

                for (int i = 0; i < target.Length; i++)
                {
                    if (!target[i].StartsWith("Sp")) continue;
                    drawScreenType = DrawPriority.ScreenType.PosSp;
                    // Enum.Parse is case-sensitive here and throws ArgumentException when the name
                    // is not a DrawPriority.SpType member.
                    spType = (DrawPriority.SpType)global::System.Enum.Parse(typeof(DrawPriority.SpType), target[i]);

                    cm.MoveParamValue.RegisterMoveValue(drawScreenType.ToString(), spType.ToString(), pointXX, pointYY, executionTime, easeType);
                }
                return;
            }

            // A single "Sp" name selects that sprite on the PosSp screen; "SpNon" also passes this
            // test and parses to SpNon.
            if (moveTargetScreen.StartsWith("Sp"))
            {
                drawScreenType = DrawPriority.ScreenType.PosSp;
                spType = (DrawPriority.SpType)global::System.Enum.Parse(typeof(DrawPriority.SpType), moveTargetScreen);
            }
            // Screen names set only the screen and keep SpNon. A name that is neither a screen
            // name nor an "Sp" name keeps the PosAll default, so an unknown target moves the whole
            // screen.
            switch (moveTargetScreen)
            {
                case "PosAll": drawScreenType = DrawPriority.ScreenType.PosAll; break;
                case "PosBg": drawScreenType = DrawPriority.ScreenType.PosBg; break;
                case "PosSp": drawScreenType = DrawPriority.ScreenType.PosSp; break;
            }

            // The move is only recorded here; nothing on screen changes until ActPlay runs.
            cm.MoveParamValue.RegisterMoveValue(drawScreenType.ToString(), spType.ToString(), pointXX, pointYY, executionTime, easeType);
        }

        /// <summary>
        /// 位置情報実行処理です 処理はSetCommandManagerクラスの中で行っています
        /// </summary>

        private void ActPlay(int _nowViewLine)
        {
            // Plays every move that Move reserved, in list order, and then clears the
            // reservations. Unlike the other handlers it does not split on commas: everything
            // between "(" and the removed ")" is read as one flag.
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            // The line must contain "(". Without it the split yields one element, and reading
            // variableLine[1] throws IndexOutOfRangeException.
            variableLine = labelLine[0].Split(bracketStart);
            variableLine[1] = variableLine[1].Replace(")", "");

            DrawPriority.ScreenType drawScreenType = DrawPriority.ScreenType.PosAll;
            DrawPriority.SpType spType = DrawPriority.SpType.SpNon;

            //データコンテナ
            var xValueSum = 0;
            var yValueSum = 0;
            var moveTime = 0;
            var easingType = string.Empty;

            int bufferCheck = 0;
            bool booleanBuffer = false;

            // Only an argument that parses to 1 turns the delay flag on; "0", "2", text or an
            // empty argument all turn it off.
            if (int.TryParse(variableLine[1], out bufferCheck))
            {
                if (bufferCheck == 1) booleanBuffer = true;
                else booleanBuffer = false;
            }
            else booleanBuffer = false;

            // AnimationComplete returns early on an \ACTPLAY line while this flag is set, so the
            // moves are not completed ahead of time there.
            actPlayDelayFlag = booleanBuffer;

            // The message mode overrides the script's flag. Auto always delays and also sets
            // scriptDelayFlag, Skip never delays, and any other mode keeps the parsed value.
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                actPlayDelayFlag = true;
                scriptDelayFlag = true;
            }
            else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                actPlayDelayFlag = false;
            }

            //置き換え対象マネージャーのアクセサー
            SetCommandManager setCommandManager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            SetMoveParamValue setMoveParamValue = setCommandManager.MoveParamValue;
            SetCgCurrentValue setCgCurrentValue = setCommandManager.CgCurrentValue;

            //MoveValueListを一回バッファを取って置く
            List<MoveParamValue> moveCount = setCommandManager.MoveParamValue.MoveValueList;
            List<CgCurrentValue> cgCurrentCount = setCommandManager.CgCurrentValue.CgCurrentValueList;

            //移動以下略
            for (int i = 0; i < moveCount.Count; i++)
            {
                xValueSum = moveCount[i].XPos;
                yValueSum = moveCount[i].YPos;
                moveTime = moveCount[i].MoveTime;
                easingType = moveCount[i].EasingType;

                // A reservation that names a sprite always plays on the PosSp screen, whatever
                // screen was stored with it.
                if (moveCount[i].SpType != "SpNon")
                {
                    drawScreenType = DrawPriority.ScreenType.PosSp;
                    spType = (DrawPriority.SpType)global::System.Enum.Parse(typeof(DrawPriority.SpType), moveCount[i].SpType);
                }
                else
                {
                    // A whole-layer move keeps the screen it was reserved for: PosAll, PosBg or
                    // PosSp.
                    drawScreenType = (DrawPriority.ScreenType)global::System.Enum.Parse(typeof(DrawPriority.ScreenType), moveCount[i].ScreenType);
                    spType = DrawPriority.SpType.SpNon;
                }
                // Cgキャラクター配置命令からの位置移動命令に使用するSetCgCurrentValueクラスを相対指定に切替え
                setCgCurrentValue.SetCGPosRelative(drawScreenType.ToString(), spType.ToString(), xValueSum, yValueSum);
                // Skip mode still moves the layer, but with a move time of 0. The relative CG
                // position has already been recorded before this point.
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip) moveTime = 0;

                // Spを移動させる
                GameManager.Instance.WrapperManager.GraphicWrapper.SetMove(drawScreenType, spType, xValueSum, yValueSum, moveTime, easingType);

                // ここから次の移動予約に備えてcgPositionの位置を更新していく
                SetCgPositionValue setCgPosition = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetCgPositionValue;

                // A move of every screen shifts every stored position by its offset.
                if (drawScreenType == DrawPriority.ScreenType.PosAll)
                {
                    foreach (CgPositionValue position in setCgPosition.CgPositionValueList)
                    {
                        position.PosXValue += xValueSum;
                        position.PosYValue += yValueSum;
                    }
                    // A PosAll move never writes an entry of its own; it only shifts the entries
                    // that already exist.
                    continue;
                }

                // The stored position becomes the current position plus the reserved offset, so
                // later reservations build on it. Example: at (100, 50), a move of (10, -20)
                // stores (110, 30). A PosBg move builds on the background's entry.
                CgPositionValue currentPosition = drawScreenType == DrawPriority.ScreenType.PosSp
                    ? setCgPosition.GetCgPositionValue(spType.ToString())
                    : setCgPosition.CgPositionValueList.Find(x => x.CgPosition == DrawPriority.ScreenType.PosBg.ToString());
                xValueSum += currentPosition.PosXValue;
                yValueSum += currentPosition.PosYValue;

                // At this point xValueSum and yValueSum hold absolute coordinates rather than the
                // offset. The next iteration reloads them from its own reservation.
                setCgPosition.SetCgPosition(drawScreenType.ToString(), spType.ToString(), xValueSum, yValueSum);
            }
            //リストを初期化
            setMoveParamValue.RemoveMoveValue();
        }

        /// <summary>
        /// 変数名の置き換え処理
        /// </summary>
        private void SubstitutionVariable()
        {
            //変数リストを参照
            var globalValueDictionary = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
            //checkMacroNumListカウントがなければ飛ばす
            if (checkMacroNumLineList.Count > 0)
            {
                for (int i = 0; i < variableLine.Length; i++)
                {
                    var equalMark = "=";
                    // An argument such as "hp = 5" keeps only the part before "=", with
                    // splitHalfSpace removed, which gives "hp"; the value after "=" is dropped.
                    if (variableLine[i].Contains(equalMark))
                    {
                        var equalMarkCharlist = variableLine[i].Split(equalMark[0]);
                        equalMarkCharlist[0] = equalMarkCharlist[0].Replace(splitHalfSpace, "");
                        variableLine[i] = equalMarkCharlist[0];
                    }
                    //定義済みか照会
                    if (globalValueDictionary.ContainsKey(variableLine[i]))
                    {
                        // A defined name is replaced by its stored global value with
                        // splitHalfSpace removed. For example, if "hp" is stored as "1 0" and
                        // splitHalfSpace is a space, the argument becomes "10". Undefined names
                        // stay as written.
                        var buffer = globalValueDictionary[variableLine[i]];
                        buffer = buffer.Replace(splitHalfSpace, "");
                        variableLine[i] = buffer;
                    }
                    else
                    {
                        var buffer = variableLine[i];
                    }
                }
            }
        }

        /// <summary>
        /// リプレイ状態を取得する命令です
        /// </summary>
        public static bool GetReplayMode()
        {
            // Static, so callers can read the replay state without a parser instance; the value
            // comes straight from ReplayModeWrapper.
            bool buffer = GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode();
            return buffer;
        }

        /// <summary>
        /// リプレイ再生命令です
        /// </summary>
        private void RpSet(int _nowViewLine)
        {
            // 命令文字ごとに分解
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var bracketClose = ')';
            var oneComma = ',';
            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            var readingId = string.Empty;

            var length = 0;
            length = variableLine.Length;

            // Exactly one argument is expected. Any other count leaves readingId empty, and the
            // empty id is still passed to both calls below.
            if (length != 1) { }
            else
            {
                if (variableLine[0] != string.Empty)
                {
                    readingId = variableLine[0];
                }
            }

            if (readingId != string.Empty)
            {
                // Drops the first and last characters, which are the surrounding quotes: the
                // quoted argument "abc" becomes abc. A one-character argument gives a negative
                // length, and Substring throws.
                readingId = readingId.Substring(1, readingId.Length - 2);
            }

            // The gallery reading id is recorded before ReplaySet is called with the same id.
            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading.SetReadingId(readingId);
            GameManager.Instance.WrapperManager.ReplayModeWrapper.ReplaySet(readingId);
        }

        /// <summary>
        /// リプレイ完了命令です
        /// </summary>
        private void RpEnd(int _nowViewLine)
        {
            // 命令文字ごとに分解
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var oneComma = ',';
            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            var length = 0;
            length = variableLine.Length;

            // Teardown shared with JumpToTitle. It clears the pending message text, removes the
            // face panel, stops all sounds, returns the message mode to Normal so Auto or Skip
            // does not carry over, destroys the graphics and deletes any selection menu.
            messageViewText = string.Empty;
            MessageWindowController messageWindowController = AdventureController.GetMessageWindow();
            messageWindowController.FacePanelRemove();
            SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(false);
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
            GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();

            // The dialog is closed only when GetDialogClose reports false. ReplayEnd runs last,
            // after all of the teardown.
            if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose()) GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
            GameManager.Instance.WrapperManager.ReplayModeWrapper.ReplayEnd();
        }

        /// <summary>
        /// タイトル移行命令です
        /// </summary>
        private void JumpToTitle(int _nowViewLine)
        {
            // 命令文字ごとに分解
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var oneComma = ',';
            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            var length = 0;
            length = variableLine.Length;

            // Runs the same teardown as RpEnd but without the dialog check; JumpTitle is called
            // only after it.
            messageViewText = string.Empty;
            MessageWindowController messageWindowController = AdventureController.GetMessageWindow();
            messageWindowController.FacePanelRemove();
            SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(false);
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
            GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
            GameManager.Instance.WrapperManager.JumpToTitleWrapper.JumpTitle();
        }

        /// <summary>
        /// 関数処理命令です
        /// </summary>
        private void Func(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var oneComma = ',';
            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            var showText = string.Empty;
            var wait_ms = 100;
            var length = 0;
            var result = 0;
            length = variableLine.Length;

            // At least two arguments are required, because variableLine[1] is read
            // unconditionally. An empty first argument becomes "no showText", and a non-integer
            // second argument gives 100.
            if (variableLine[0] != string.Empty)
            {
                showText = variableLine[0];
            }
            else
            {
                showText = "no showText";
            }

            if (int.TryParse(variableLine[1], out result))
            {
                wait_ms = result;
            }
            else
            {
                wait_ms = 100;
            }
        }

        /// <summary>
        /// クリア命令です <-　立ち絵、背景以外もclear対象に入れる場合はここを使う
        /// </summary>
        private void TexClear(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            var bracketStart = '(';
            var oneComma = ',';

            if (labelLine[0].Contains(bracketStart.ToString()))
            {
                variableLine = labelLine[0].Split(bracketStart);
                variableLine[1] = variableLine[1].Replace(")", "");
                variableLine = variableLine[1].Split(oneComma);
            }

            Dictionary<string, ResourceManager.SpriteParam> SpriteDic = SingletonMonoBehaviour<ResourceManager>.Instance.GetSpriteList();

            // The clear is done entirely by CgCurrentValue.RemoveEndSpriteTexture; the parsed
            // arguments are not passed to it.
            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue.RemoveEndSpriteTexture();
        }

        /// <summary>
        /// コールバックをしたかどうかを判定するフラグ
        /// </summary>
        static bool callBackFlag = false;

        /// <summary>
        /// コールバック命令です
        /// </summary>
        public static int CallBackScript()
        {
            // callBackFlag is static, so every ScriptParser shares it. CallBackScript sets it and
            // always returns 1; CallbackEnd clears it.
            callBackFlag = true;
            return 1;
        }

        /// <summary>
        /// コールバック終了命令です
        /// </summary>
        public void CallbackEnd()
        {
            // The flag is cleared before ClearLocalALL drops the global variables and calls
            // SCRerrormn.ClearScript.
            callBackFlag = false;
            ClearLocalALL();
        }

        /// <summary>
        /// クリア処理
        /// </summary>
        public void ClearLocalALL()
        {
            SingletonMonoBehaviour<GlobalManager>.Instance.ClearGlobal();
            SCRerrormn.ClearScript();
        }

        /// <summary>
        /// ディレイ処理起動関数
        /// </summary>
        public void WaitDisAnimation()
        {
            // The handle is kept in waitDispAnimation so AnimationComplete can stop the wait.
            // delayTime is passed by value here, and the coroutine resets the field to 0 when it
            // finishes.
            waitDispAnimation = StartCoroutine(WaitDispAnimetion(delayTime));
        }

        /// <summary>
        /// フィルターのチェック用関数
        /// 基本１種類が殆どだろう
        /// ビフォーアフター演出でフィルターが重複する可能あり
        /// その場合要調整
        /// </summary>
        private void SetFilterDisp()
        {
            SetCommandManager cm = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            List<FilterValue> filterList = cm.FilterValue.FilterValueList;
            BackGround[] backGround = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadBackGround;
            List<CgCurrentValue> textParser = cm.CgCurrentValue.CgCurrentValueList;
            var bgName = string.Empty;
            var colorCode = string.Empty;

            // Only the first PosBg entry counts. Its name is looked up in the background database,
            // and the first match supplies colorCode, which stays empty if either lookup fails.
            foreach (var data in textParser)
            {
                if (data.CgPosition == "PosBg")
                {
                    bgName = data.CgName;
                    foreach (var data_bg in backGround)
                    {
                        if (data_bg.name == bgName)
                        {
                            colorCode = data_bg.color_filter;
                            break;
                        }
                    }
                    break;
                }
            }

            // With no filter reservations, the background colour alone is applied as a "Multiply"
            // filter at alpha 100 to the whole PosSp screen. When there is no background colour,
            // nothing is applied.
            if (filterList == null)
            {
                if (colorCode == string.Empty)
                {
                    return;
                }

                GameManager.Instance.WrapperManager.GraphicWrapper.SetFilter(DrawPriority.ScreenType.PosSp, DrawPriority.SpType.SpNon,"Multiply", colorCode, 100);
                return;
            }

            // An empty list is handled exactly like a null one.
            if (filterList.Count == 0)
            {
                if (colorCode == string.Empty)
                {
                    return;
                }
                GameManager.Instance.WrapperManager.GraphicWrapper.SetFilter(DrawPriority.ScreenType.PosSp, DrawPriority.SpType.SpNon, "Multiply", colorCode, 100);
                return;
            }

            if (filterList.Count > 0)
            {
                for (int i = 0; i < filterList.Count; i++)
                {
                    DrawPriority.ScreenType targetScreenType = DrawPriority.ScreenType.PosAll;
                    DrawPriority.SpType spType = DrawPriority.SpType.SpNon;

                    // A filter that names a real sprite (any "Sp" name other than "SpNon") targets
                    // that sprite. Otherwise its TargetScreen is used, so SpNon with TargetScreen
                    // "PosBg" filters the background.
                    var targetScreen = (filterList[i].SpType.StartsWith("Sp") && filterList[i].SpType != "SpNon") ? filterList[i].SpType : filterList[i].TargetScreen;
                    var filterName = filterList[i].FilterName;
                    colorCode = filterList[i].ColorCode;
                    var alphaValue = filterList[i].AlphaValue;

                    if (targetScreen.StartsWith("Sp"))
                    {
                        targetScreenType = DrawPriority.ScreenType.PosSp;
                        spType = (DrawPriority.SpType)global::System.Enum.Parse(typeof(DrawPriority.SpType), targetScreen);
                    }
                    // The same mapping as in Move: a name that is neither an "Sp" name nor a
                    // screen name keeps the PosAll default.
                    switch (targetScreen)
                    {
                        case "PosAll": targetScreenType = DrawPriority.ScreenType.PosAll; break;
                        case "PosBg": targetScreenType = DrawPriority.ScreenType.PosBg; break;
                        case "PosSp": targetScreenType = DrawPriority.ScreenType.PosSp; break;
                    }

                    // Only a PosSp filter with no colour inherits the background's color_filter.
                    // This loop has no break, so the last background with that name wins. Other
                    // targets keep the empty code.
                    if (colorCode == string.Empty)
                    {
                        if (targetScreen == "PosSp")
                        {
                            foreach (var data in backGround)
                            {
                                if (data.name == bgName)
                                {
                                    colorCode = data.color_filter;
                                }
                            }
                        }
                    }
                    GameManager.Instance.WrapperManager.GraphicWrapper.SetFilter(targetScreenType, spType, filterName, colorCode, alphaValue);
                }
            }
        }

        /// <summary>
        /// ディスプレイナウローディングするまで待機
        /// </summary>
        IEnumerator WaitDispAnimetion(float animeTime)
        {
            // These four flags are restored either at the end of this coroutine or by
            // AnimationComplete, which stops it early.
            StatusManager.isNextOrder = false;
            StatusManager.isClickNextOrder = false;
            StatusManager.isScriptWait = true;
            StatusManager.WaitCancelType = WaitScriptController.CancelType.None;

            // If the top screen's transition has started, the wait lasts until it ends. Otherwise,
            // or when there is no screen, it lasts animeTime seconds; for example, a delayTime of
            // 0.5 waits half a second.
            if (DrawPriority.Instance.GetLastScreenBase() != null)
            {
                var uiTransition = DrawPriority.Instance.GetLastScreenBase().uiTransition;
                if (uiTransition.StartFlag)
                    yield return new WaitUntil(() => uiTransition.EndFlag);
                else
                    yield return new WaitForSeconds(animeTime);
            }
            else
            {
                yield return new WaitForSeconds(animeTime);
            }

            // delayTime is reset to 0 once the wait is over.
            scriptDelayFlag = false;
            delayTime = 0;
            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;

            // nowViewLineを加算する
            nowViewLine++;

            // Polls once per frame until the message text controller exists, so the step below has
            // a controller to use.
            MessageTextController messageText = AdventureController.GetMessageText();
            while (true)
            {
                if (messageText == null)
                {
                    messageText = AdventureController.GetMessageText();
                }

                if (messageText != null)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            // When textParserFlag is set, the coroutine ends without calling NextOrder; Auto mode
            // also skips NextOrder.
            if (textParserFlag)
            {
                // 高度なシナリオ解析の場合はここで処理を抜ける
                yield return null;
            }
            else if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto && messageText != null)
            {
                GameManager.Instance.NextOrder();
                // nowViewLine - 1 is the line that was current before the increment. If it holds
                // "\endtext", the message text waits for the next message. The count check keeps
                // the index in range.
                if (activescriptLine.Count > nowViewLine - 1 && activescriptLine[nowViewLine - 1].Contains("\\endtext")) messageText.WaitNextMessage();
            }

            yield return null;
        }

        /// <summary>
        /// アニメーションを完了させる
        /// </summary>
        public void AnimationComplete()
        {
            if (nowViewLine == 0)
            {
                return;
            }
            if (nowViewLine > activescriptLine.Count - 1)
            {
                return;
            }
            // ACTPLAY, QUAKE and CLEAR lines return here while their delay flag is set, which
            // leaves their wait running and not completed early.
            if (activescriptLine[nowViewLine].Contains("\\ACTPLAY"))
            {
                if (actPlayDelayFlag)
                {
                    return;
                }
            }
            else if (activescriptLine[nowViewLine].Contains("\\QUAKE"))
            {
                if (quakeDelayFlag)
                {
                    return;
                }
            }
            else if (activescriptLine[nowViewLine].Contains("\\CLEAR"))
            {

                if (clearDelayFlag)
                {
                    return;
                }
            }

            // \\DISPによる各画像表示関連のアニメーションコントロールを中断時
            if (!activescriptLine[nowViewLine].Contains("\\DISP") && !activescriptLine[nowViewLine - 1].Contains("\\MSG"))
            {
                // On a line that is not DISP and does not follow a MSG line, every tween is killed
                // with completion, so each one ends at its final value.
                DOTween.KillAll(true);
            }
            else if (activescriptLine[nowViewLine - 1].Contains("\\MSG"))
            {
                //MessageWindowControllerを呼び出す
                MessageWindowController messageWindowController = AdventureController.GetMessageWindow();
                // After a MSG line only the message window's tween is completed; other tweens keep
                // running.
                DOTween.Complete(messageWindowController.GetMyTween());
            }
            else
            {
                // This branch covers a DISP line that does not follow MSG. Any running fade is
                // cancelled before all tweens are completed.
                UITransition uITransition = DrawPriority.Instance.GetLastScreenBase().uiTransition;
                //もしフェードを使用していたらユニークIDを使用してFadeoutCompleteCoroutine関数を止める
                if (uITransition.FadeTransition != null) uITransition.FadeoutCanselCoroutine();

                DOTween.CompleteAll();
            }

            // 各クラスのアニメーション完了コルーチンを停止
            if (waitDispAnimation != null)
            {
                // Stopping the coroutine keeps it from advancing nowViewLine a second time when
                // its wait would have ended.
                StopCoroutine(waitDispAnimation);
            }
            waitDispAnimation = null;

            MessageTextController messageText = AdventureController.GetMessageText();
            // Performs the same restore and advance as the end of WaitDispAnimetion, but without
            // waiting for the message text controller. messageText is used only when the line just
            // passed holds "\endtext".
            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;

            // nowViewLineを加算する
            nowViewLine++;

            // Auto mode does not call NextOrder here.
            if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto)
            {
                GameManager.Instance.NextOrder();
                if (activescriptLine[nowViewLine - 1].Contains("\\endtext")) messageText.WaitNextMessage();
            }
        }

        /// <summary>
        /// 行を1つ進める
        /// </summary>
        private void LineAdd()
        {
            // 自動進行実行行に加える
            nowViewLine++;
        }
    }
}
