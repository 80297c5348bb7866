/*
 * Turns script command lines for ambient sound, voice, the message window, choice menus, dialogs
 * and notices into calls on the game's wrapper managers. Each handler reads one line of
 * activescriptLine by index and cuts it at the first line-feed characters. It takes the text after
 * '(', removes every ')' and splits the rest on commas into the shared variableLine field. It
 * records the argument count before SubstitutionVariable runs, picks arguments by that count with
 * defaults for anything missing or non-numeric, strips surrounding quotes from string arguments
 * and forwards the values. Several sound handlers first register their values with the
 * SetCommandManager, and the message handlers also check StatusManager's auto and skip modes.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using CaltaDex.Utility;
using CaltaDex.Story;
using CaltaDex.UI;

namespace CaltaDex.System
{
    /// <summary>
    /// ADVENTURE ゲームマネージャー
    /// </summary>
    public partial class ScriptParser : MonoBehaviour
    {
        /// <summary>
        /// ENV_Volumeメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="_nowViewLine"></param>
        private void ENV_Volume(int _nowViewLine)
        {
            // Keeps only the text before the first splitLinefeedn character, then the text before
            // the first splitLinefeedr character, so a trailing line break does not reach the
            // argument parser. The result goes into the shared labelLine field, which every
            // handler in this class overwrites on each call.
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            // Splits on '(' and keeps element 1, so the line must contain '(' or the indexing
            // throws IndexOutOfRangeException. Every ')' is removed and the rest is split on
            // commas. ENV_Volume(50,1000) becomes ["50","1000"]. ENV_Volume() becomes a single
            // empty string, so the count is 1, not 0.
            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            // These defaults are used when an argument is missing or is not an integer: volume 100
            // and timer 0.
            int percent = 100;
            int timer = 0;
            int count = 1;
            int output = 0;

            // The count is taken before SubstitutionVariable runs, so the switch below is chosen
            // by the number of comma-separated arguments written on the line.
            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // One argument sets only the volume, and two set volume and timer. Any other count
            // keeps 100 and 0. ENV_Volume(40,500) gives percent 40 and timer 500. ENV_Volume(x)
            // fails TryParse and keeps 100.
            switch (count)
            {
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        percent = output;
                    }
                    break;

                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        percent = output;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        timer = output;
                    }
                    break;
                default:
                    // 何もしない
                    break;
            }

            // The same percent and timer go to playback here and to the command manager's EnvValue
            // record below.
            GameManager.Instance.WrapperManager.SoundDataWrapper.SetVolumeAmbSe(percent, timer);

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            manager.EnvValue.SetVolumeEnvValue(percent, timer);

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// ENV_Effectメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="_nowViewLine"></param>
        private void ENV_Effect(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            string effect = string.Empty;
            int count = 1;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // 文字列を取得
            if (variableLine.Length > 0)
            {
                effect = variableLine[0];
            }

            // Drops the first and last character, which removes the surrounding quotes: "Echo"
            // becomes Echo. The argument must be at least two characters long, or Substring throws
            // ArgumentOutOfRangeException.
            effect = effect.Substring(1, (effect.Length - 2));

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // The comparison is exact and case-sensitive. Only the literal NONE clears the
            // registered effect and sends ambient sound back to the AmbientSE mixer group.
            if (effect == "NONE")
            {
                manager.EnvEffectValue.ClearEnvEffectValue();
                SingletonMonoBehaviour<AudioManager>.Instance.SetMixerGroupAmbSE("AmbientSE");
            }else
            {
                // Any other name is registered with an empty second value and is also passed to
                // the audio manager as the mixer group name.
                manager.EnvEffectValue.ResisterEnvEffectValue(effect, string.Empty);
                SingletonMonoBehaviour<AudioManager>.Instance.SetMixerGroupAmbSE(effect);
            }

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// ENV_Autoメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="_nowViewLine"></param>
        private void ENV_Auto(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            string auto = string.Empty;
            int count = 1;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();
            // Quotes are stripped only from a non-empty first argument. The empty string produced
            // by ENV_Auto() is left alone, so Substring is never called on it.
            if (variableLine[0] != string.Empty)
            {
                variableLine[0] = variableLine[0].Substring(1, (variableLine[0].Length - 2));
            }

            // Only a single non-empty argument chooses the value, so ENV_Auto("OFF") gives OFF.
            // Empty parentheses, and any call with two or more arguments, fall back to ON.
            if (count == 1)
            {
                if (variableLine[0] != string.Empty)
                {
                    auto = variableLine[0];
                }else
                {
                    auto = "ON";
                }
            }else
            {
                auto = "ON";
            }

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // The chosen string is stored as given, so a name with different letter case is
            // registered unchanged.
            manager.EnvAutoValue.SetAutoValue(auto);

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// VO_Playメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void VO_Play(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            // Arguments in order are index, save tag, volume percent, timer and timing. A number
            // that is missing or not an integer keeps the default shown here.
            int index = 0;
            string saveTag = string.Empty;
            int percent = 100;
            int timer = 0;
            int timing = 0;

            int count = 2;
            int output = 0;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // Each case reads one more argument than the case before it. The default branch reads
            // variableLine[1], so at least two arguments are required. Counts above five read only
            // the index and tag. VO_Play(2,"a01",80,300) gives index 2, tag "a01" (still quoted at
            // this point), percent 80, timer 300 and timing 0.
            switch (count)
            {
                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    saveTag = variableLine[1];
                    break;

                case 3:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    saveTag = variableLine[1];
                    if (int.TryParse(variableLine[2], out output))
                    {
                        percent = output;
                    }
                    break;

                case 4:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }

                    saveTag = variableLine[1];
                    
                    if (int.TryParse(variableLine[2], out output))
                    {
                        percent = output;
                    }
                    if (int.TryParse(variableLine[3], out output))
                    {
                        timer = output;
                    }
                    break;

                case 5:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    saveTag = variableLine[1];

                    if (int.TryParse(variableLine[2], out output))
                    {
                        percent = output;
                    }
                    if (int.TryParse(variableLine[3], out output))
                    {
                        timer = output;
                    }
                    if (int.TryParse(variableLine[4], out output))
                    {
                        timing = output;
                    }
                    break;

            default:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    saveTag = variableLine[1];
                    break;
            }

            // Quotes are removed only when the tag contains a quote, so both "a01" and a01 end up
            // as a01.
            if (saveTag != string.Empty && saveTag.Contains("\""))
            {
                saveTag = saveTag.Substring(1, (saveTag.Length - 2));
            }

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // The voice volume is registered with the command manager before playback starts,
            // using the same index, percent and timer.
            manager.VoiceVolumeValue.RegisterVoiceVolumeValue(index, percent, timer);

            // PlayVoice receives the unquoted tag and the timing value, which stays 0 unless five
            // arguments were given.
            GameManager.Instance.WrapperManager.SoundDataWrapper.PlayVoice(index,saveTag,percent,timer, timing);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// VO_Stopメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void VO_Stop(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            // Arguments are index and timer. Each stays 0 when missing or not an integer.
            int index = 0;
            int timer = 0;
            int count = 1;
            int output = 0;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // One argument gives the index and two give index and timer. Any other count reads
            // only the index.
            switch (count)
            {
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    break;

                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        timer = output;
                    }
                    break;

                default:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    break;
            }

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// VO_Volumeメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void VO_Volume(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            // A call that gives only an index, such as VO_Volume(1), uses percent 100 and timer 0.
            int index = 0;
            int percent = 100;
            int timer = 0;
            int count = 1;
            int output = 0;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // Arguments are index, percent and timer. With more than three, only the index is
            // read. VO_Volume(1,60,300) sets index 1 to 60 percent with timer 300.
            switch (count)
            {
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    break;

                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        percent = output;
                    }
                    break;

                case 3:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        percent = output;
                    }
                    if (int.TryParse(variableLine[2], out output))
                    {
                        timer = output;
                    }
                    break;

                default:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    break;
            }

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // Registration with the command manager happens before SetVolumeVoice, and both
            // receive identical values.
            manager.VoiceVolumeValue.RegisterVoiceVolumeValue(index, percent, timer);
            GameManager.Instance.WrapperManager.SoundDataWrapper.SetVolumeVoice(index, percent, timer);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// VO_Waitメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void VO_Wait(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string CBRACKET = ")";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            // cancelType starts as AllTypeCancel and is replaced only in the two-argument form.
            string channel = "0";
            string cancelType = "AllTypeCancel";

            int index = 0;
            WaitScriptController.CancelType voiceCancelType;

            int count = 1;
            int output = 0;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // Only two arguments read a cancel type from the script. VO_Wait(0,"ClickCancel")
            // waits on index 0 with ClickCancel. VO_Wait(0,"Click") gets AllTypeCancel, because
            // matching is exact and case-sensitive and unknown names fall to the default.
            switch (count)
            {
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    // cancelType still holds its initial AllTypeCancel here, so this switch
                    // resolves to AllTypeCancel.
                    switch (cancelType)
                    {
                        case "None":
                            voiceCancelType = WaitScriptController.CancelType.None;
                            break;
                        case "ClickCancel":
                            voiceCancelType = WaitScriptController.CancelType.ClickCancel;
                            break;
                        case "SkipCancel":
                            voiceCancelType = WaitScriptController.CancelType.SkipCancel;
                            break;
                        case "CtrlCancel":
                            voiceCancelType = WaitScriptController.CancelType.CtrlCancel;
                            break;
                        case "AllTypeCancel":
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                        default:
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                    }
                    break;

                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    cancelType = variableLine[1];

                    // The type name is unquoted only when it contains a quote, so both quoted and
                    // bare names match the cases below.
                    if (cancelType != string.Empty && cancelType.Contains("\""))
                    {
                        cancelType = cancelType.Substring(1, (cancelType.Length - 2));
                    }

                    switch (cancelType)
                    {
                        case "None":
                            voiceCancelType = WaitScriptController.CancelType.None;
                            break;
                        case "ClickCancel":
                            voiceCancelType = WaitScriptController.CancelType.ClickCancel;
                            break;
                        case "SkipCancel":
                            voiceCancelType = WaitScriptController.CancelType.SkipCancel;
                            break;
                        case "CtrlCancel":
                            voiceCancelType = WaitScriptController.CancelType.CtrlCancel;
                            break;
                        case "AllTypeCancel":
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                        default:
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                    }
                    break;

                default:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        index = output;
                    }
                    switch (cancelType)
                    {
                        case "None":
                            voiceCancelType = WaitScriptController.CancelType.None;
                            break;
                        case "ClickCancel":
                            voiceCancelType = WaitScriptController.CancelType.ClickCancel;
                            break;
                        case "SkipCancel":
                            voiceCancelType = WaitScriptController.CancelType.SkipCancel;
                            break;
                        case "CtrlCancel":
                            voiceCancelType = WaitScriptController.CancelType.CtrlCancel;
                            break;
                        case "AllTypeCancel":
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                        default:
                            voiceCancelType = WaitScriptController.CancelType.AllTypeCancel;
                            break;
                    }
                    break;
            }

            // Every branch of the outer switch assigns voiceCancelType, which C# requires before
            // it can be passed here.
            GameManager.Instance.WrapperManager.SoundDataWrapper.WaitVoice(index, voiceCancelType);

        }

        private void VO_Effect(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            string channel = "0";
            string effect = string.Empty;
            int count = 1;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // The first argument is the effect name. Quotes are removed only when it contains one.
            effect = variableLine[0];

            if (effect != string.Empty && effect.Contains("\""))
            {
                effect = effect.Substring(1, (effect.Length - 2));
            }

            // SeCommand登録処理
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            // The name is registered before NONE is mapped, so the command manager stores NONE
            // itself while the mixer receives the Voice group.
            manager.VoiceEffectValue.RegisterVoiceEffectValue(effect, string.Empty);

            // NONE is replaced by Voice for the mixer call. Any other name is used directly as the
            // mixer target for all voices.
            if (effect == "NONE")
            {
                effect = "Voice";
            }
            SingletonMonoBehaviour<AudioManager>.Instance.SetMixerAllVoice(effect);

        }

        /// <summary>
        /// Msgメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="nowViewLine">現在の表示行</param>
        public void Msg(int nowViewLine)
        {
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            // Parentheses are optional here. Without them variableLine is not reassigned, so it
            // keeps the arguments left by the previous handler and the count below comes from that
            // earlier line.
            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            string saidText = string.Empty;
            int timer = 0;
            // Open is used unless a quoted display argument names another DispValue member.
            MessageWindowController.DispValue dispVal = MessageWindowController.DispValue.Open;

            int count = 0;
            count = (variableLine.Length);
            int output = 0;

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // One argument is the display value, and two add a timer in milliseconds. Any other
            // count keeps Open and 0.
            switch (count)
            {
                case 1:
                    saidText = variableLine[0];
                    break;

                case 2:
                    saidText = variableLine[0];
                    if (int.TryParse(variableLine[1], out output))
                    {
                        timer = output;
                    }
                    break;
            }

            // Outside skip mode the timer becomes the script delay in seconds, so 500 gives
            // delayTime 0.5. In skip mode delayTime is left unchanged and the timer is forced to
            // 0.
            if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Skip)
            {
                delayTime = timer / 1000F;
            }
            else
            {
                timer = 0;
            }

            // スキップ機能を読み取る際のフラグ
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                // Set only in auto mode. In other modes scriptDelayFlag keeps whatever value it
                // already had.
                scriptDelayFlag = true;
            }


            // Only a quoted argument selects the display value. The quotes are removed, the text
            // passes through TextConversion.ToTitleCase and the result is parsed as a DispValue
            // name. Enum.Parse is case-sensitive here and throws ArgumentException for a name that
            // is not a member. An unquoted argument leaves Open.
            if (saidText != string.Empty && saidText.Contains("\""))
            {
                saidText = saidText.Substring(1, (saidText.Length - 2));

                string tstr = TextConversion.ToTitleCase(saidText);
                dispVal = (MessageWindowController.DispValue)Enum.Parse(typeof(MessageWindowController.DispValue), tstr);

            }

            // ShowMessageWindow receives the timer after the skip-mode override, so in skip mode
            // it is always 0.
            GameManager.Instance.WrapperManager.TextWindowWrapper.ShowMessageWindow(dispVal, timer);

        }

        /// <summary>
        /// MsgChgメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="nowViewLine">現在の表示行</param>
        public void MsgChg(int nowViewLine)
        {
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            // As in Msg, a line without '(' leaves variableLine holding the previous handler's
            // arguments.
            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            string assignmentNo = string.Empty;
            string chgText = string.Empty;
            int timer = 0;
            MessageWindowController.DispValue dispVal = MessageWindowController.DispValue.Open;

            int count = 0;
            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            int output = 0;

            // The first argument is the assignment number, kept as text. The second is the display
            // value and the third a timer in integer form. Counts above three leave all three at
            // their defaults.
            switch (count)
            {
                case 1:
                    assignmentNo = variableLine[0];
                    break;

                case 2:
                    assignmentNo = variableLine[0];
                    chgText = variableLine[1];
                    break;
            
                case 3:
                    assignmentNo = variableLine[0];
                    chgText = variableLine[1];
                    if (int.TryParse(variableLine[2], out output))
                    {
                        timer = output;
                    }
                    break;
            }

            // The display value is unquoted, passed through TextConversion.ToTitleCase and parsed
            // with Enum.Parse, as in Msg. A name that is not a member throws ArgumentException.
            if (chgText != string.Empty && chgText.Contains("\""))
            {
                chgText = chgText.Substring(1, (chgText.Length - 2));

                string tstr = TextConversion.ToTitleCase(chgText);

                dispVal = (MessageWindowController.DispValue)Enum.Parse(typeof(MessageWindowController.DispValue), tstr);
            }
            // assignmentNo is passed as the raw string, including any quotes written in the
            // script.
            GameManager.Instance.WrapperManager.TextWindowWrapper.MessageChange(assignmentNo, dispVal, timer);

        }

        /// <summary>
        /// MsgClearメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="nowViewLine">現在の表示行</param>
        public void MsgClear(int nowViewLine)
        {
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            int timer = 0;

            int count = 0;
            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();
            int output = 0;

            // A single integer argument is the timer. Any other count, or a non-integer value,
            // clears with timer 0.
            switch (count)
            {
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        timer = output;
                    }
                    break;
            }

            // Auto and skip modes always clear with timer 0, whatever the script asked for.
            if ((StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto) || (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip))
            {
                timer = 0;
            }

            GameManager.Instance.WrapperManager.TextWindowWrapper.MessageClear(timer);

        }

        /// <summary>
        /// MsgPosメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        /// <param name="nowViewLine">現在の表示行</param>
        public void MsgPos(int nowViewLine)
        {
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            int posX = 0;
            int posY = 0;

            int count = 0;
            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();
            int output = 0;

            // One argument sets X only, and two set X and Y. Non-integer values leave 0.
            switch (count)
            { //MsgPos(0) = 0
                case 1:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        posX = output;
                    }
                    break;

                case 2:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        posX = output;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        posY = output;
                        // Y is negated before use, so MsgPos(100,50) sends X 100 and Y -50.
                        posY = -posY;
                    }
                    break;
            }

            GameManager.Instance.WrapperManager.TextWindowWrapper.MessagePosition(posX, posY);

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Menuメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void Menu(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string COMMA = ",";

            variableLine = labelLine[0].Split(PARENTHESIS[0]);
            variableLine[1] = variableLine[1].Replace(")", string.Empty);
            variableLine = variableLine[1].Split(COMMA[0]);

            int count = 3;
            int output = 0;

            // Arguments in order are assignment number, body text, label, menu value and voice
            // index. menuValue defaults to 1.
            int assignmentNo = 0;
            string bodyText = string.Empty;
            string label = string.Empty;
            int menuValue = 1;
            string voiceIndex = string.Empty;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // The default branch reads indexes 1 and 2, so at least three arguments are required.
            // More than five read only the first three.
            switch (count)
            {
                case 3:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        assignmentNo = output;
                    }
                    bodyText = variableLine[1];
                    label = variableLine[2];
                    break;

                case 4:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        assignmentNo = output;
                    }
                    bodyText = variableLine[1];
                    label = variableLine[2];
                    // A menu value that is not an integer literal is treated as a name, checked
                    // with GetArrayExists and read with GetArrayValue. If the name is unknown, the
                    // value is 1.
                    if (int.TryParse(variableLine[3], out output))
                    {
                        menuValue = output;
                    }else
                    {
                        if (GetArrayExists(variableLine[3]))
                        {
                            menuValue = GetArrayValue(variableLine[3]);
                        }
                        else
                        {
                            menuValue = 1;
                        }
                    }
                    break;

                case 5:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        assignmentNo = output;
                    }
                    bodyText = variableLine[1];
                    label = variableLine[2];
                    if (int.TryParse(variableLine[3], out output))
                    {
                        menuValue = output;
                    }else
                    {
                        if (GetArrayExists(variableLine[3]))
                        {
                            menuValue = GetArrayValue(variableLine[3]);
                        }
                        else
                        {
                            menuValue = 1;
                        }
                    }
                    // The voice index is passed as written, quotes included.
                    voiceIndex = variableLine[4];
                    break;

            default:
                    if (int.TryParse(variableLine[0], out output))
                    {
                        assignmentNo = output;
                    }
                    bodyText = variableLine[1];
                    label = variableLine[2];
                    break;
            }

            // Only the body text is unquoted. The label goes to SetMenu unchanged.
            if (bodyText != string.Empty && bodyText.Contains("\""))
            {
                bodyText = bodyText.Substring(1, (bodyText.Length - 2));
            }

            // assignmentNo is 0 when the first argument is not an integer.
            GameManager.Instance.WrapperManager.SelectWrapper.SetMenu(assignmentNo, bodyText, label, menuValue, voiceIndex);

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// MenuEndメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void MenuEnd(int _nowViewLine)
        {
          
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string CBRACKET = ")";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            bool isBackEnable = true;
            bool clickCanselEnable = true;
            int count = 0;
            int output = 0;

            count = (variableLine.Length);

            // 文字列を変数へ置換する
            SubstitutionVariable();

            // With one argument, exactly "false" or "0" disables click cancel. "true", "1", any
            // other text and every other argument count leave it enabled. Matching is exact, so
            // False keeps it enabled.
            if (count == 0)
            {
                clickCanselEnable = true;
            }
            else if (count == 1)
            {
                if (variableLine[0] == "true")
                {
                    clickCanselEnable = true;
                }
                else if (variableLine[0] == "false")
                {
                    clickCanselEnable = false;
                }
                else if (variableLine[0] == "1")
                {
                    clickCanselEnable = true;
                }
                else if (variableLine[0] == "0")
                {
                    clickCanselEnable = false;
                }else
                {
                    clickCanselEnable = true;
                }
            }
            else
            {
                clickCanselEnable = true;
            }

            // LeftControlキーで先送りしていた場合の処理
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                // menuSkipFlag is set from the user's isSkipContinue setting before skipping is
                // stopped.
                if (UserSaveData.UserConfig.Text.isSkipContinue)
                {
                    menuSkipFlag = true;
                }else
                {
                    menuSkipFlag = false;
                }

                // Skip is stopped on the message text before the menu is shown.
                AdventureController.GetMessageText().SkipStop();
            }

            // 先送りしていた場合の処理
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                if (UserSaveData.UserConfig.Text.isAutoContinue)
                {
                    // menuAutoFlag is set from the user's isAutoContinue setting before auto
                    // advance is stopped.
                    menuAutoFlag = true;
                }
                else
                {
                    menuAutoFlag = false;
                }

                // Auto advance is stopped on the message text before the menu is shown.
                AdventureController.GetMessageText().StopAutoMessage();
            }

            // Both mode checks run before ShowMenu, so any skip or auto run has already been
            // stopped when the menu appears.
            GameManager.Instance.WrapperManager.SelectWrapper.ShowMenu(clickCanselEnable);

        }

        /// <summary>
        /// Dialogメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void Dialog(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string CBRACKET = ")";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            string dialogName = string.Empty;
            string dialogType = "DialogOk";
            string okLabel = string.Empty;
            string okClick = string.Empty;
            string cancelLabel = string.Empty;
            string cancelClick = string.Empty;

            int count = 0;
            count = (variableLine.Length);

            // Unlike most handlers, this one strips the quotes from the first argument before
            // SubstitutionVariable runs. The argument must be at least two characters long,
            // normally a quoted name, or Substring throws ArgumentOutOfRangeException.
            if (count > 0)
            {
                variableLine[0] = variableLine[0].Substring(1, (variableLine[0].Length - 2));
            }
            
            // The second argument is unquoted only when it contains a quote, so the type name may
            // be written with or without quotes.
            if (count > 1)
            {
                if (variableLine[1].Contains("\""))
                {
                    variableLine[1] = variableLine[1].Substring(1, (variableLine[1].Length - 2));
                }
            }

            // 文字列を変数へ置換する
            SubstitutionVariable();


            // dialogType stays DialogOk unless the second argument exactly matches one of the
            // three names. Three arguments add the OK label and four add the cancel label. Five or
            // more reset everything to the empty defaults. Dialog("save","DialogYesNo",Yes,No)
            // shows dialog save of type DialogYesNo with labels Yes and No.
            switch (count)
            {
                case 0:
                    dialogName = string.Empty;
                    dialogType = "DialogOk";
                    okLabel = string.Empty;
                    cancelLabel = string.Empty;
                    break;

                case 1:
                    dialogName = variableLine[0];
                    dialogType = "DialogOk";
                    okLabel = string.Empty;
                    cancelLabel = string.Empty;
                    break;

                case 2:
                    dialogName = variableLine[0];
                    switch (variableLine[1])
                    {
                        case "DialogOk":
                            dialogType = "DialogOk";
                            break;
                        case "DialogOkCan":
                            dialogType = "DialogOkCan";
                            break;
                        case "DialogYesNo":
                            dialogType = "DialogYesNo";
                            break;
                    }
            
                    okLabel = string.Empty;
                    cancelLabel = string.Empty;
                    break;

                case 3:
                    dialogName = variableLine[0];
                    switch (variableLine[1])
                    {
                        case "DialogOk":
                            dialogType = "DialogOk";
                            break;
                        case "DialogOkCan":
                            dialogType = "DialogOkCan";
                            break;
                        case "DialogYesNo":
                            dialogType = "DialogYesNo";
                            break;
                    }

                    okLabel = variableLine[2];
                    cancelLabel = string.Empty;
                    break;

                case 4:
                    dialogName = variableLine[0];
                    switch (variableLine[1])
                    {
                        case "DialogOk":
                            dialogType = "DialogOk";
                            break;
                        case "DialogOkCan":
                            dialogType = "DialogOkCan";
                            break;
                        case "DialogYesNo":
                            dialogType = "DialogYesNo";
                            break;
                    }

                    okLabel = variableLine[2];
                    cancelLabel = variableLine[3];
                    break;

                default:
                    dialogName = string.Empty;
                    dialogType = "DialogOk";
                    okLabel = string.Empty;
                    cancelLabel = string.Empty;
                    break;

            }
            // Labels are passed as written. Only the name and the type argument had their quotes
            // removed above.
            GameManager.Instance.WrapperManager.DialogWrapper.ShowDialog(dialogName, dialogType, okLabel, cancelLabel);

        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Noticeactメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void Noticeact(int _nowViewLine)
        {
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string CBRACKET = ")";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            string animationMode = "FadeInNormal";
            string timer = "0";
            string hyouji = "false";

            int count = 0;
            int output = 0;
            NoticeWindowController.AnimationType animationType = NoticeWindowController.AnimationType.FadeInNormal;
            int animeTimer = 0;
            bool holdFlg = false;

            count = (variableLine.Length);

            // Quotes are stripped from the animation name before substitution. It must be at least
            // two characters long, or Substring throws.
            if (count > 0)
            {
                variableLine[0] = variableLine[0].Substring(1, (variableLine[0].Length - 2));
            }

            // 文字列を変数へ置換する
            SubstitutionVariable();


            // The animation name is matched exactly, and FadeInNomal and any unknown name both
            // give FadeInNormal. A second argument is the timer, and a third enables hold only
            // when it is exactly true. Noticeact("FadeInLeft",300,true) gives FadeInLeft, timer
            // 300 and hold on. Four or more arguments fall back to FadeInNormal, 0 and no hold.
            switch (count)
            {
                case 0:
                    animationType = NoticeWindowController.AnimationType.FadeInNormal;
                    animeTimer = 0;
                    holdFlg = false;
                    break;

                case 1:
                    switch (variableLine[0])
                    {
                        case "FadeInNomal":
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                        case "FadeInLeft":
                            animationType = NoticeWindowController.AnimationType.FadeInLeft;
                            break;
                        case "FadeInRight":
                            animationType = NoticeWindowController.AnimationType.FadeInRight;
                            break;
                        case "FadeInUp":
                            animationType = NoticeWindowController.AnimationType.FadeInUp;
                            break;
                        case "FadeInDown":
                            animationType = NoticeWindowController.AnimationType.FadeInDown;
                            break;
                        default:
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                    }
                    animeTimer = 0;
                    holdFlg = false;
                    break;

                case 2:
                    switch (variableLine[0])
                    {
                        case "FadeInNomal":
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                        case "FadeInLeft":
                            animationType = NoticeWindowController.AnimationType.FadeInLeft;
                            break;
                        case "FadeInRight":
                            animationType = NoticeWindowController.AnimationType.FadeInRight;
                            break;
                        case "FadeInUp":
                            animationType = NoticeWindowController.AnimationType.FadeInUp;
                            break;
                        case "FadeInDown":
                            animationType = NoticeWindowController.AnimationType.FadeInDown;
                            break;
                        default:
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        animeTimer = output;
                    }
                    holdFlg = false;
                    break;

                case 3:
                    switch (variableLine[0])
                    {
                        case "FadeInNomal":
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                        case "FadeInLeft":
                            animationType = NoticeWindowController.AnimationType.FadeInLeft;
                            break;
                        case "FadeInRight":
                            animationType = NoticeWindowController.AnimationType.FadeInRight;
                            break;
                        case "FadeInUp":
                            animationType = NoticeWindowController.AnimationType.FadeInUp;
                            break;
                        case "FadeInDown":
                            animationType = NoticeWindowController.AnimationType.FadeInDown;
                            break;
                        default:
                            animationType = NoticeWindowController.AnimationType.FadeInNormal;
                            break;
                    }
                    if (int.TryParse(variableLine[1], out output))
                    {
                        animeTimer = output;
                    }else
                    {
                        animeTimer = 0;
                    }
                    if (variableLine[2] == "true")
                    {
                        holdFlg = true;
                    }
                    else if (variableLine[2] == "false")
                    {
                        holdFlg = false;
                    }
                    else
                    {
                        holdFlg = false;
                    }
                    break;

                default:
                    animationType = NoticeWindowController.AnimationType.FadeInNormal;
                    animeTimer = 0;
                    holdFlg = false;
                    break;

            }

            // The chosen animation, timer and hold flag go straight to NoticeAct without
            // NoticeSet, so the notice content comes from whatever was set earlier.
            GameManager.Instance.WrapperManager.DialogWrapper.NoticeAct(animationType, animeTimer, holdFlg);

        }

        /// <summary>
        /// Noticeメソッド(イベントスクリプトの行内容を処理する)
        /// </summary>
        private void Notice(int _nowViewLine)
        {

            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            labelLine = labelLine[0].Split(splitLinefeedr[0]);

            const string PARENTHESIS = "(";
            const string CBRACKET = ")";
            const string COMMA = ",";

            if (labelLine[0].Contains(PARENTHESIS))
            {
                variableLine = labelLine[0].Split(PARENTHESIS[0]);
                variableLine[1] = variableLine[1].Replace(")", string.Empty);
                variableLine = variableLine[1].Split(COMMA[0]);
            }

            string title = string.Empty;
            string text = string.Empty;
            string positionMode = "IconLeft";
            string titleColor = "#FFFFFF";
            string commentPath = string.Empty;
            string iconPath = string.Empty;

            // positionType is IconLeft in every branch below.
            NoticeWindowController.PositionType positionType = NoticeWindowController.PositionType.IconLeft;
            string positionColor = "#FFFFFF";
            NoticeWindowController.AnimationType animationType = NoticeWindowController.AnimationType.FadeInNormal;
            int timer = 0;
            bool holdFlg = false;

            int count = 0;
            int output = 0;

            count = (variableLine.Length);

            // The first argument (title) and the third (colour) are unquoted when non-empty. Each
            // must then be at least two characters long.
            if (count > 0)
            {
                if (variableLine[0] != string.Empty)
                {
                    variableLine[0] = variableLine[0].Substring(1, (variableLine[0].Length - 2));
                }
            }

            if (count > 2)
            {
                if (variableLine[2] != string.Empty)
                {
                    variableLine[2] = variableLine[2].Substring(1, (variableLine[2].Length - 2));
                }
            }


            // 文字列を変数へ置換する
            SubstitutionVariable();


            // Only the five-argument form builds a notice: title, text, title colour, timer and
            // hold. An empty colour keeps #FFFFFF, and hold is on only for the integer 1.
            switch (count)
            {
                case 5:
                    title = variableLine[0];
                    text = variableLine[1];

                    if (variableLine[2] != string.Empty)
                    {
                        titleColor = variableLine[2];
                    }

                    if (int.TryParse(variableLine[3], out output))
                    {
                        timer = output;
                    }else
                    {
                        // A timer that is not an integer becomes 600. For example,
                        // Notice("T",body,"#FF0000",x,1) gives timer 600 with hold on.
                        timer = 600;
                    }
                    if (int.TryParse(variableLine[4], out output))
                    {
                        if (output == 1)
                        {
                            holdFlg = true;
                        }
                        else
                        {
                            holdFlg = false;
                        }
                    }else
                    {
                        holdFlg = false;
                    }
                    break;

                // Any other count leaves timer at 0, so the early return below skips both notice
                // calls.
                default:
                    title = string.Empty;
                    text = string.Empty;
                    positionType = NoticeWindowController.PositionType.IconLeft;
                    titleColor = "0xFFFFFF";
                    break;

            }

            // A zero timer, from the default branch or a literal 0 argument, ends the handler with
            // no notice set or shown.
            if (timer == 0)
            {
                return;
            }

            // NoticeSet fills in title, text, position and colour before NoticeAct starts the
            // animation with the timer and hold flag. animationType is always FadeInNormal in this
            // handler.
            GameManager.Instance.WrapperManager.DialogWrapper.NoticeSet(title, text, positionType, titleColor);
            GameManager.Instance.WrapperManager.DialogWrapper.NoticeAct(animationType, timer, holdFlg);

        }

    }

}
