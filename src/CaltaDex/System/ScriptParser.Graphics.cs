using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CaltaDex.UI;

namespace CaltaDex.System
{
    // シナリオ解析パーサー（ムービー・背景ボイス・画像命令）
    public partial class ScriptParser : MonoBehaviour
    {
        /// <summary>
        /// ムービー再生命令です \MOVIE("name")
        /// </summary>
        private void Movie(int _nowViewLine)
        {
            // Only the text before the first line break is parsed.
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

            SubstitutionVariable();

            // This program has no movie player (PMovieController holds no members), so the movie
            // is not played and the script goes on with the next line.
        }

        /// <summary>
        /// 背景ボイス再生命令です \BGV(channel,"name",volume,fade,start)
        /// </summary>
        private void Bgv(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            int channel = 0;
            var voiceName = string.Empty;
            int percent = 100;
            int timer = 0;
            int timing = 0;
            int result = 0;

            // Arguments are channel, name, volume, fade and start time; the first two are needed.
            // A missing or non-numeric value keeps its default.
            if (int.TryParse(variableLine[0], out result))
            {
                channel = result;
            }
            if (length > 1)
            {
                voiceName = TextConversion.DoubleQuotationRemove(variableLine[1]);
            }
            if (length > 2 && int.TryParse(variableLine[2], out result))
            {
                percent = result;
            }
            if (length > 3 && int.TryParse(variableLine[3], out result))
            {
                timer = result;
            }
            if (length > 4 && int.TryParse(variableLine[4], out result))
            {
                timing = result;
            }

            // The channel's volume is kept with the command state, as \VO_PLAY keeps it.
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            manager.VoiceVolumeValue.RegisterVoiceVolumeValue(channel, percent, timer);

            GameManager.Instance.WrapperManager.SoundDataWrapper.PlayVoice(channel, voiceName, percent, timer, timing);
        }

        /// <summary>
        /// 背景ボイス待機命令です \BGV_WAIT(channel,"cancelType")
        /// </summary>
        private void BgvWait(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            int channel = 0;
            int result = 0;
            var cancelText = "AllTypeCancel";
            WaitScriptController.CancelType cancelType = WaitScriptController.CancelType.AllTypeCancel;

            if (int.TryParse(variableLine[0], out result))
            {
                channel = result;
            }
            if (length > 1)
            {
                cancelText = TextConversion.DoubleQuotationRemove(variableLine[1]);
            }

            // The same cancel names as \VO_WAIT; an unknown name is AllTypeCancel.
            switch (cancelText)
            {
                case "None":
                    cancelType = WaitScriptController.CancelType.None;
                    break;
                case "ClickCancel":
                    cancelType = WaitScriptController.CancelType.ClickCancel;
                    break;
                case "SkipCancel":
                    cancelType = WaitScriptController.CancelType.SkipCancel;
                    break;
                case "CtrlCancel":
                    cancelType = WaitScriptController.CancelType.CtrlCancel;
                    break;
                default:
                    cancelType = WaitScriptController.CancelType.AllTypeCancel;
                    break;
            }

            GameManager.Instance.WrapperManager.SoundDataWrapper.WaitVoice(channel, cancelType);
        }

        /// <summary>
        /// 背景ボイス停止命令です \BGV_STOP(channel,fade)
        /// </summary>
        private void BgvStop(int _nowViewLine)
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

            SubstitutionVariable();

            int channel = 0;
            int result = 0;

            if (int.TryParse(variableLine[0], out result))
            {
                channel = result;
            }

            SingletonMonoBehaviour<AudioManager>.Instance.StopVoice(channel);
        }

        /// <summary>
        /// 画像登録命令です \CG(target,"name","face",zAxis,standDelete,options...)
        /// The picture is only registered; \DISP puts it on screen.
        /// </summary>
        private void Cg(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var targetScreen = TextConversion.DoubleQuotationRemove(variableLine[0]);
            var cgName = string.Empty;
            var faceName = string.Empty;
            int zAxis = 0;
            bool isStandDelete = false;
            int result = 0;
            List<object> options = new List<object>();

            // Arguments are target (PosBg or a sprite slot such as Sp1), picture name ("OFF"
            // empties the target), face, stacking order and whether the stand stays when the
            // background changes (1 or true). Anything after them is kept as options.
            if (length > 1)
            {
                cgName = TextConversion.DoubleQuotationRemove(variableLine[1]);
            }
            if (length > 2)
            {
                faceName = TextConversion.DoubleQuotationRemove(variableLine[2]);
            }
            if (length > 3 && int.TryParse(variableLine[3], out result))
            {
                zAxis = result;
            }
            if (length > 4)
            {
                isStandDelete = (variableLine[4] == "1" || variableLine[4] == "true");
            }
            for (int i = 5; i < length; i++)
            {
                options.Add(variableLine[i]);
            }

            SetCommandManager cm = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            SetCgCurrentValue setCgCurrentValue = cm.CgCurrentValue;

            // A stand decides by $MULTIDISP whether one character may stand in two slots.
            setCgCurrentValue.IngamesDictionary = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
            setCgCurrentValue.SetCGCurrent(targetScreen, cgName, faceName, zAxis, isStandDelete, options.ToArray());

            if (targetScreen != "PosBg")
            {
                return;
            }

            // As SetLoadScreen restores them: the save thumbnail follows the background (an event
            // picture gives its thumbnail, anything else none), and with \ENV_AUTO("ON") the
            // ambient sound follows the background's sound.
            LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
            if (loadDatabase.cgModeTable.ContainsKey(cgName))
            {
                cm.ThumbFile.SetThumbFileName(loadDatabase.cgModeTable[cgName].thumbnail_image);
            }
            else
            {
                cm.ThumbFile.SetThumbFileName(string.Empty);
            }

            if (cm.EnvAutoValue.EnvAutoValue == null || cm.EnvAutoValue.EnvAutoValue.AutoPlayFlag != "ON")
            {
                return;
            }
            if (!loadDatabase.backGroundTable.ContainsKey(cgName))
            {
                return;
            }

            AudioManager audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
            BackGround backGroundInfo = loadDatabase.backGroundTable[cgName];
            if (backGroundInfo.envsound_name == string.Empty)
            {
                if (audioManager.AmbSePlayFlag)
                {
                    audioManager.StopAmbSE();
                }
            }
            else if (backGroundInfo.envsound_name != audioManager.SoundNameAmbSE)
            {
                if (audioManager.AmbSePlayFlag)
                {
                    audioManager.StopAmbSE();
                }
                audioManager.AmbSeSetUp_ForGame(backGroundInfo.envsound_name);
                audioManager.PlayAmbSE();
            }
        }

        /// <summary>
        /// 位置指定命令です \POS(target,x,y)
        /// The position is kept for the pictures that \DISP puts on the target.
        /// </summary>
        private void Pos(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var targetScreen = TextConversion.DoubleQuotationRemove(variableLine[0]);
            int pointXX = 0;
            int pointYY = 0;
            int result = 0;

            if (length > 1 && int.TryParse(variableLine[1], out result))
            {
                pointXX = result;
            }
            if (length > 2 && int.TryParse(variableLine[2], out result))
            {
                pointYY = result;
            }

            // PosAll, PosBg, PosSp (several may be joined with '|') keep a layer position; a
            // sprite slot keeps its own position on the PosSp layer.
            SetCgPositionValue setCgPosition = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetCgPositionValue;
            if (targetScreen.StartsWith("Sp"))
            {
                setCgPosition.SetCgPosition(DrawPriority.ScreenType.PosSp.ToString(), targetScreen, pointXX, pointYY);
            }
            else
            {
                setCgPosition.SetCgPosition(targetScreen, DrawPriority.SpType.SpNon.ToString(), pointXX, pointYY);
            }
        }

        /// <summary>
        /// 画面表示命令です \DISP("effect",time,"easing",delay)
        /// Puts the registered pictures on screen.
        /// </summary>
        private void Disp(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var effectName = "NORMAL";
            int dispTime = 0;
            var easeType = "LINEAR";
            int result = 0;

            // Arguments are the effect (NORMAL/FADE or a wipe mask name), the time in ms, the
            // easing and the delay flag; only a bare 1 as the last turns the delay on.
            if (variableLine[0] != string.Empty)
            {
                effectName = TextConversion.DoubleQuotationRemove(variableLine[0]);
            }
            if (length > 1 && int.TryParse(variableLine[1], out result))
            {
                dispTime = result;
            }
            if (length > 2 && variableLine[2] != string.Empty)
            {
                easeType = TextConversion.DoubleQuotationRemove(variableLine[2]);
            }
            dispDelayFlag = (length > 3 && int.TryParse(variableLine[3], out result) && result == 1);

            // As for \ACTPLAY: auto mode always waits for the display, skip mode never waits and
            // shows it at once.
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                dispDelayFlag = true;
                scriptDelayFlag = true;
            }
            else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                dispDelayFlag = false;
                dispTime = 0;
            }

            // A delayed \DISP stays on its line until WaitDisAnimation has waited this long.
            if (dispDelayFlag)
            {
                delayTime = dispTime / 1000F;
            }

            GameManager.Instance.WrapperManager.GraphicWrapper.SetDisplay(effectName, dispTime, easeType);

            // As SetLoadScreen does: the pictures just put up take the kept filters, or the
            // background's colour filter over the stands.
            SetFilterDisp();
        }

        /// <summary>
        /// 画像消去命令です \CLEAR(target,time,delay)
        /// The target's pictures fade out over the time; the line then waits that long.
        /// </summary>
        private void Clear(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var targetScreen = "PosAll";
            int clearTime = 0;
            int result = 0;

            // Arguments are the target (PosAll, PosBg, PosSp or a sprite slot, several joined
            // with '|'), the fade time in ms and the delay flag.
            if (variableLine[0] != string.Empty)
            {
                targetScreen = TextConversion.DoubleQuotationRemove(variableLine[0]);
            }
            if (length > 1 && int.TryParse(variableLine[1], out result))
            {
                clearTime = result;
            }
            clearDelayFlag = (length > 2 && int.TryParse(variableLine[2], out result) && result == 1);

            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                clearDelayFlag = true;
                scriptDelayFlag = true;
            }
            else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                clearDelayFlag = false;
                clearTime = 0;
            }
            delayTime = clearTime / 1000F;

            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue.SetClearCurrent(targetScreen);
            GameManager.Instance.WrapperManager.GraphicWrapper.SetDisplay("FADE", clearTime, "LINEAR");
        }

        /// <summary>
        /// 画面振動命令です \QUAKE(target,rolling,pitching,time,delay)
        /// </summary>
        private void Quake(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var targetScreen = "PosAll";
            int rollingValue = 0;
            int pitchingValue = 0;
            int quakeTime = 0;
            int result = 0;

            // Arguments are the target, the side and up-down strengths, the time in ms and the
            // delay flag.
            if (variableLine[0] != string.Empty)
            {
                targetScreen = TextConversion.DoubleQuotationRemove(variableLine[0]);
            }
            if (length > 1 && int.TryParse(variableLine[1], out result))
            {
                rollingValue = result;
            }
            if (length > 2 && int.TryParse(variableLine[2], out result))
            {
                pitchingValue = result;
            }
            if (length > 3 && int.TryParse(variableLine[3], out result))
            {
                quakeTime = result;
            }
            quakeDelayFlag = (length > 4 && int.TryParse(variableLine[4], out result) && result == 1);

            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                quakeDelayFlag = true;
                scriptDelayFlag = true;
            }
            else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                // Skip mode does not shake at all.
                quakeDelayFlag = false;
                delayTime = 0;
                return;
            }
            delayTime = quakeTime / 1000F;

            GameManager.Instance.WrapperManager.GraphicWrapper.Initialize();
            GraphicObjectManager manager = GameManager.Instance.WrapperManager.GraphicWrapper.graphicController.GraphicManager;

            // PosAll shakes every picture and the message window; PosBg the background; PosSp
            // every stand; a slot name that stand only.
            if (targetScreen == "PosAll")
            {
                manager.SetAllQuake(rollingValue, pitchingValue, quakeTime);
                return;
            }
            for (int i = 0; i < manager.GetObjectListCount(); i++)
            {
                GraphicObjectController graphicObj = manager.GetGraphicObject(i);
                string spName = graphicObj.Data.ObjSpType.ToString();
                bool isBg = graphicObj.Data.ObjSpType == DrawPriority.SpType.SpNon;
                if ((targetScreen == "PosBg" && isBg)
                    || (targetScreen == "PosSp" && !isBg && spName != "SpTrans" && spName != "SPtIME")
                    || targetScreen == spName)
                {
                    graphicObj.SetQuake(rollingValue, pitchingValue, quakeTime);
                }
            }
        }

        /// <summary>
        /// フィルター命令です \FILTER(target,"filter","#color",alpha)
        /// </summary>
        private void Filter(int _nowViewLine)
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

            var length = variableLine.Length;
            SubstitutionVariable();

            var targetScreen = "PosAll";
            var filterName = string.Empty;
            var colorCode = string.Empty;
            int alphaValue = 100;
            int result = 0;

            // Arguments are the target, the filter name ("NONE" takes it off), the colour and its
            // strength in percent (default 100).
            if (variableLine[0] != string.Empty)
            {
                targetScreen = TextConversion.DoubleQuotationRemove(variableLine[0]);
            }
            if (length > 1)
            {
                filterName = TextConversion.DoubleQuotationRemove(variableLine[1]);
            }
            if (length > 2)
            {
                colorCode = TextConversion.DoubleQuotationRemove(variableLine[2]);
            }
            if (length > 3 && int.TryParse(variableLine[3], out result))
            {
                alphaValue = result;
            }

            // The filter is kept with the command state and the kept filters are applied again, as
            // a load applies them.
            GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.FilterValue.RegisterFilterValue(targetScreen, filterName, colorCode, alphaValue);
            SetFilterDisp();
        }

        /// <summary>
        /// 同期命令です \SYNCRO()
        /// The script waits until the displays and moves started since the last message have run
        /// their time.
        /// </summary>
        private void Syncro(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            float waitTime = GraphicActionHandler.GetInstance().GetWaitTime();

            // Skip mode never waits.
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip || waitTime <= 0)
            {
                return;
            }
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                scriptDelayFlag = true;
            }
            StartCoroutine(WaitSyncro(waitTime));
        }

        /// <summary>
        /// Holds the script for waitTime seconds. The line has already been passed, so, unlike
        /// WaitDispAnimetion, it does not move nowViewLine.
        /// </summary>
        IEnumerator WaitSyncro(float waitTime)
        {
            StatusManager.isNextOrder = false;
            StatusManager.isClickNextOrder = false;
            StatusManager.isScriptWait = true;
            StatusManager.WaitCancelType = WaitScriptController.CancelType.None;

            yield return new WaitForSeconds(waitTime);

            scriptDelayFlag = false;
            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;

            // Auto mode advances by itself. Otherwise the script goes on, and a message it reaches
            // is shown.
            if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto)
            {
                GameManager.Instance.NextOrder();
                MessageTextController messageText = AdventureController.GetMessageText();
                if (messageText != null && activescriptLine.Count > nowViewLine - 1 && activescriptLine[nowViewLine - 1].Contains("\\endtext"))
                {
                    messageText.WaitNextMessage();
                }
            }
        }
    }
}
