/*
 * Evaluates script `if`/`else` condition lines and runs the wait, BGM, SE and ambient (ENV) sound
 * commands for the ScriptParser. A condition line is trimmed and split on half spaces. Its
 * operands are resolved through the variable dictionaries with GetArrayValue or GetArrayString and
 * tested by ReturnIfMethod or ReturnIfBoolMethod. The outcome lands in the shared IfStartCheck
 * flag, which GetEndIf later reads and clears, and resetIF/restartIf save and restore it around a
 * nested call. Every command method parses the same way: it cuts the line at the first line break,
 * splits on "(", drops ")", splits the arguments on commas into the shared variableLine field,
 * calls SubstitutionVariable, and then fills in defaults according to the argument count. Most
 * commands first record their values in a SetCommandManager holder and then call SoundDataWrapper
 * or WaitWrapper, so the stored state matches what is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaDex.System;
using CaltaDex.UI;
using CaltaDex.Variable;
using UnityEngine;

namespace CaltaDex.System
{
	public partial class ScriptParser : MonoBehaviour
	{
		/// <summary>
		/// ‘If’文が成立したかをチェック
		/// </summary>
		private void RunIfMethod(int _nowViewLine, int _ifRange)
        {
            {
                // The condition text comes from the first line of ifscriptLine[0], while the
                // game-method check below reads activescriptLine at _nowViewLine instead, so both
                // must describe the same statement.
                labelLine = ifscriptLine[0].Split(splitLinefeedn[0]); //ifしか入ってない
                var _GetIfString = labelLine[0];

                // Trimming leading whitespace lets indented lines still match StartsWith("if") or
                // StartsWith("else") and makes the keyword the first token after the split.
                _GetIfString = _GetIfString.TrimStart();

                // For "if hoge >= fuga" the split gives ["if","hoge",">=","fuga"], so index 1 is
                // the left operand, 2 the operator and 3 the right operand; the branches below
                // rely on these positions.
                variableLine = _GetIfString.Split(splitHalfSpace[0]);


                // comparison1 and comparison2 hold the integer operands and comparison3 holds the
                // operator or a "!" negation marker; singleIf, multipleIf and singleCheck pick
                // which of the final evaluation steps runs at the end of the method.
                var comparison1 = 0;
                var comparison2 = 0;
                var singleIf = false;
                var singleCheck = false;
                var multipleIf = false;
                var _ifmethodString = string.Empty;
                var comparison3 = string.Empty;
                var comparison4 = string.Empty;


                // When ScriptGameOrder recognises the current line as a game method, the condition
                // is decided here and the method returns before any keyword parsing or final
                // evaluation.
                if (ScriptGameOrder.Instance.CheckGameMethod(activescriptLine[_nowViewLine]))
                {
                    //Method
                    if (variableLine.Length >= 3)
                    {
                        // The right operand is the fourth token cut at its first ')', so a token
                        // "5)" gives 5; int.Parse throws when what remains is not an integer.
                        var _splitMethodString = variableLine[3].Split(')');
                        // The left operand is whatever ScriptGetMethodList returns for the whole
                        // active line, and the third token is passed as the operator.
                        var ope1 = ScriptGameOrder.Instance.ScriptGetMethodList(activescriptLine[_nowViewLine]);
                        var ope2 = int.Parse(_splitMethodString[0]);
                        IfStartCheck = ReturnIfMethod(ope1, ope2, variableLine[2]);
                    }

                    // Returning here skips the final block, so when there are too few tokens
                    // IfStartCheck keeps the value it had before this call.
                    return;
                }

                if (variableLine.Length > 1)
                {
                    // A second token that contains "()" is remembered so that the reflection
                    // branch below can run, but only when the line matches none of the &&, || or
                    // four-token forms first.
                    if (variableLine[1].Contains("()"))
                    {
                        comparison4 = variableLine[1];
                    }
                }

                if (_GetIfString.StartsWith("if"))
                {
                    // An && condition is handled as a list of sub-conditions, each evaluated on
                    // its own and recorded as "X" (met) or "Y" (not met).
                    if (_GetIfString.Contains("&&"))
                    {
                        var _splitIfAnd = "&&";
                        // Removing "if(" and every ")" leaves only the sub-conditions, for example
                        // "if( a == 1 && b == 2)" becomes " a == 1 && b == 2".
                        var __GetIfAndString = _GetIfString.Replace("if(", string.Empty);
                        __GetIfAndString = __GetIfAndString.Replace(")", string.Empty);
						if(__GetIfAndString.Contains("else　")){__GetIfAndString = __GetIfAndString.Replace("else ", string.Empty);}
						// Splitting on the single character '&' leaves an empty piece between the
						// two sides; an empty piece splits into one token, matches neither branch
						// below and adds no entry.
						var _splitIf = __GetIfAndString.Split(_splitIfAnd[0]);
                        // The placeholder "0" at index 0 puts the first sub-condition's result at
                        // index 1 and the second at index 2, which is where the combined test
                        // below reads them.
                        var _getIfBool = new List<string>() {"0"};
                        for (var i = 0; i < _splitIf.Length; i++)
                        {
                            // A piece " a == 1 " splits into ["", "a", "==", "1", ""], so index 1
                            // is the left operand, 2 the operator and 3 the right operand; a piece
                            // " flag " gives three tokens and is read as a bool variable.
                            var _splitIfAndVariableLine = _splitIf[i].Split(splitHalfSpace[0]);
                            if (_splitIfAndVariableLine.Length == 3)
                            {
                                // A leading "!" is stripped from the variable name and carried in
                                // comparison3, so ReturnIfBoolMethod tests the value for "false"
                                // instead of "true".
                                if (_splitIfAndVariableLine[1].Contains("!"))
                                {
                                    _splitIfAndVariableLine[1] = _splitIfAndVariableLine[1].Replace("!", string.Empty);
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = "!";
                                }
                                else
                                {
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = string.Empty;
                                }

                                if (ReturnIfBoolMethod(_ifmethodString, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                            else if (_splitIfAndVariableLine.Length > 3)
                            {
                                // Both operands go through GetArrayValue, so each may be a
                                // variable name or a literal passed to transNum.
                                comparison1 = GetArrayValue(_splitIfAndVariableLine[1]);
                                comparison2 = GetArrayValue(_splitIfAndVariableLine[3]);
                                comparison3 = _splitIfAndVariableLine[2];

                                if (ReturnIfMethod(comparison1, comparison2, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                        }

                        // Setting multipleIf makes the final block only reset the flag, leaving
                        // IfStartCheck as decided in this branch.
                        multipleIf = true;

                        // Only the results at index 1 and 2 are compared, and both must be "X";
                        // when they are not, IfStartCheck is not assigned here and keeps its
                        // earlier value.
                        if (_getIfBool[1] == "X" && _getIfBool[1] == _getIfBool[2])
                            IfStartCheck = true;
                    }
                    else if (_GetIfString.Contains("||"))
                    {
                        var _splitIfAnd = "||";
                        // The || form strips and splits in the same way as the && form; splitting
                        // on '|' likewise leaves an empty middle piece that records nothing.
                        var __GetIfOrString = _GetIfString.Replace("if(", string.Empty);
                        __GetIfOrString = __GetIfOrString.Replace(")", string.Empty);
						if(__GetIfOrString.Contains("else　")){ __GetIfOrString = __GetIfOrString.Replace("else ", string.Empty);}
                        var _splitIf = __GetIfOrString.Split(_splitIfAnd[0]);
                        var _getIfBool = new List<string>() {"0"};
                        for (var i = 0; i < _splitIf.Length; i++)
                        {
                            var _splitIfAndVariableLine = _splitIf[i].Split(splitHalfSpace[0]);
                            if (_splitIfAndVariableLine.Length == 3)
                            {
                                if (_splitIfAndVariableLine[1].Contains("!"))
                                {
                                    _splitIfAndVariableLine[1] = _splitIfAndVariableLine[1].Replace("!", string.Empty);
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = "!";
                                }
                                else
                                {
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = string.Empty;
                                }

                                //bool型判定
                                if (ReturnIfBoolMethod(_ifmethodString, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                            else if (_splitIfAndVariableLine.Length > 3)
                            {
                                comparison1 = GetArrayValue(_splitIfAndVariableLine[1]);
                                comparison2 = GetArrayValue(_splitIfAndVariableLine[3]);
                                comparison3 = _splitIfAndVariableLine[2];
                                //比較
                                if (ReturnIfMethod(comparison1, comparison2, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                        }

                        multipleIf = true;

                        // Met when the first result is "X", or when the two differ (so "Y","X"
                        // also passes); with "Y","Y" IfStartCheck is left unchanged.
                        if (_getIfBool[1] == "X" || _getIfBool[1] != _getIfBool[2])
                            IfStartCheck = true;
                    }
                    else if (variableLine.Length >= 4) //hoge >= fuga
                    {
                        // The plain form "if hoge >= fuga" only stores operands and operator here;
                        // the final block evaluates them with ReturnIfMethod because singleIf
                        // stays false.
                        comparison1 = GetArrayValue(variableLine[1]);
                        comparison2 = GetArrayValue(variableLine[3]);
                        comparison3 = variableLine[2];
                    }
                    else if (comparison4 != string.Empty) //FunctionHandligs Map/Replay関係
                    {
                        // The type is looked up by the plain name "FunctionHandling" and an
                        // instance is created; when Type.GetType finds no such type it returns
                        // null and CreateInstance throws.
                        var type = Type.GetType("FunctionHandling");
                        var obj = Activator.CreateInstance(type);
                        comparison4 = comparison4.Replace("()", string.Empty);

                        var GetReplayModemethodinfo = type.GetMethod("GetReplayMode");
                        // GetReplayMode is invoked with the single argument false and its result
                        // is cast to bool, so a non-bool return throws InvalidCastException.
                        var result = GetReplayModemethodinfo.Invoke(obj, new object[] {false});
                        var nresult = (bool) result;

                        // The bool is turned into the string "true" or "false" so the final block
                        // can treat it like a bool variable through ReturnIfBoolMethod, with no
                        // negation because comparison3 stays empty.
                        singleIf = true;
                        if (nresult)
                            _ifmethodString = "true";
                        else
                            _ifmethodString = "false";
                    }
                    else
                    {
                        // A lone variable such as "if flag" or "if !flag" is read as a string from
                        // the replace dictionaries; a missing key yields an empty string, which
                        // counts as not met both with and without "!".
                        singleIf = true;
                        if (variableLine[1].Contains("!"))
                        {
                            variableLine[1] = variableLine[1].Replace("!", string.Empty);
                            _ifmethodString = GetArrayString(variableLine[1]);
                            comparison3 = "!";
                        }
                        else
                        {
                            _ifmethodString = GetArrayString(variableLine[1]);
                            comparison3 = string.Empty;
                        }
                    }
                }
                else if (_GetIfString.StartsWith("else") && !checkIfEndProcess)
                {
                    // Else lines are parsed only while checkIfEndProcess is false; otherwise none
                    // of the branches below run and the final block compares 0 with 0 under an
                    // empty operator, which yields false.
                    if (_GetIfString.Contains("&&"))
                    {
                        var _splitIfAnd = "&&";
                        var __GetIfAndString = _GetIfString.Replace("if(", string.Empty);
                        __GetIfAndString = __GetIfAndString.Replace(")", string.Empty);
						// Here the half-width "else " prefix is removed, so "else if( a == 1 && b
						// == 2)" becomes "else  a == 1 && b == 2" and then " a == 1 && b == 2"
						// before the split.
						if(__GetIfAndString.Contains("else ")){__GetIfAndString = __GetIfAndString.Replace("else ", string.Empty);}
						var _splitIf = __GetIfAndString.Split(_splitIfAnd[0]);
                        var _getIfBool = new List<string>() {"0"};
                        for (var i = 0; i < _splitIf.Length; i++)
                        {
                            var _splitIfAndVariableLine = _splitIf[i].Split(splitHalfSpace[0]);
                            if (_splitIfAndVariableLine.Length == 3)
                            {
                                if (_splitIfAndVariableLine[1].Contains("!"))
                                {
                                    _splitIfAndVariableLine[1] = _splitIfAndVariableLine[1].Replace("!", string.Empty);
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = "!";
                                }
                                else
                                {
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = string.Empty;
                                }

                                if (ReturnIfBoolMethod(_ifmethodString, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                            else if (_splitIfAndVariableLine.Length > 3)
                            {
                                comparison1 = GetArrayValue(_splitIfAndVariableLine[1]);
                                comparison2 = GetArrayValue(_splitIfAndVariableLine[3]);
                                comparison3 = _splitIfAndVariableLine[2];
                                if (ReturnIfMethod(comparison1, comparison2, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                        }

                        multipleIf = true;

                        // Same combined test as in the if branch: both results at index 1 and 2
                        // must be "X" to set IfStartCheck.
                        if (_getIfBool[1] == "X" && _getIfBool[1] == _getIfBool[2])
                            IfStartCheck = true;
                    }
                    else if (_GetIfString.Contains("||"))
                    {
                        var _splitIfAnd = "||";
                        var __GetIfOrString = _GetIfString.Replace("if(", string.Empty);
                        __GetIfOrString = __GetIfOrString.Replace(")", string.Empty);
						if(__GetIfOrString.Contains("else ")){ __GetIfOrString = __GetIfOrString.Replace("else ", string.Empty);}
						var _splitIf = __GetIfOrString.Split(_splitIfAnd[0]);
                        var _getIfBool = new List<string>() {"0"};
                        for (var i = 0; i < _splitIf.Length; i++)
                        {
                            var _splitIfAndVariableLine = _splitIf[i].Split(splitHalfSpace[0]);
                            if (_splitIfAndVariableLine.Length == 3)
                            {
                                if (_splitIfAndVariableLine[1].Contains("!"))
                                {
                                    _splitIfAndVariableLine[1] = _splitIfAndVariableLine[1].Replace("!", string.Empty);
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = "!";
                                }
                                else
                                {
                                    _ifmethodString = GetArrayString(_splitIfAndVariableLine[1]);
                                    comparison3 = string.Empty;
                                }

                                //bool型判定
                                if (ReturnIfBoolMethod(_ifmethodString, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                            else if (_splitIfAndVariableLine.Length > 3)
                            {
                                comparison1 = GetArrayValue(_splitIfAndVariableLine[1]);
                                comparison2 = GetArrayValue(_splitIfAndVariableLine[3]);
                                comparison3 = _splitIfAndVariableLine[2];
                                //比較
                                if (ReturnIfMethod(comparison1, comparison2, comparison3))
                                {
                                    _getIfBool.Add("X");
                                }
                                else
                                {
                                    _getIfBool.Add("Y");
                                }
                            }
                        }

                        multipleIf = true;

                        // Same combined test as in the if branch: met when the first result is "X"
                        // or when the two results differ.
                        if (_getIfBool[1] == "X" || _getIfBool[1] != _getIfBool[2])
                            IfStartCheck = true;
                    }
                    else if (variableLine.Length >= 6) //hoge >= fuga
                    {
                        // Because "else" comes first, every token is shifted by one, so the
                        // operands are at index 2 and 4 and the operator at 3.
                        comparison1 = GetArrayValue(variableLine[2]);
                        comparison2 = GetArrayValue(variableLine[4]);
                        comparison3 = variableLine[3];
                    }
                    else if (variableLine.Length >= 4) //hoge {} fuga
                    {
                        // Four or five tokens are read as "else if flag" or "else if !flag", with
                        // the variable at index 2.
                        singleIf = true;
                        if (variableLine[2].Contains("!"))
                        {
                            variableLine[2] = variableLine[2].Replace("!", string.Empty);
                            _ifmethodString = GetArrayString(variableLine[2]);
                            comparison3 = "!";
                        }
                        else
                        {
                            _ifmethodString = GetArrayString(variableLine[2]);
                        }
                    }
                    else
                    {
                        // A bare else line is taken unconditionally unless elStopSE is set; when
                        // it is set, no flag is raised and the final block evaluates to false, as
                        // traced above.
                        if (!elStopSE)
                        {
                            singleCheck = true;
                        }
                    }
                }


                //if文処理
                if (singleCheck)
                {
                    // The final step checks singleCheck first, then multipleIf, then the numeric
                    // comparison, then the bool test, so the first flag raised above decides how
                    // IfStartCheck is written.
                    IfStartCheck = true;
                }
                else if (multipleIf)
                {
                    // IfStartCheck was already decided inside the && or || branch, so only the
                    // marker is cleared here.
                    multipleIf = false;
                }
                else if (!singleIf)
                {
                    // A line starting with neither "if" nor "else" leaves the operands at 0, 0 and
                    // the operator empty, and ReturnIfMethod then returns false.
                    IfStartCheck = ReturnIfMethod(comparison1, comparison2, comparison3);
                }
                else if (singleIf)
                {
                    IfStartCheck = ReturnIfBoolMethod(_ifmethodString, comparison3);
                }
            }
        }

        /// <summary>
        /// StandardFunction
        /// </summary>
        public static int  CountChar (string s, char c)
        {
	        // Counts occurrences by the change in length after removing them, for example "a,b,c"
	        // with ',' gives 5 - 3 = 2.
	        return s.Length - s.Replace(c.ToString(), string.Empty).Length;
        }
        
        public int GetArrayValue(string _Key)
        {
            // Resolves an operand to an int by checking VariableLocal, VariableLocalreplace,
            // Ingames and Permans in that order; the first dictionary that holds the key decides
            // the result, even if a later dictionary has the same name.
            var _returnKey = _Key;
            var returnValue = 0;
            if (VariableLocal.ContainsKey(_returnKey))
            {
                // VariableLocal already stores ints, so its value is returned without conversion.
                returnValue = VariableLocal[_returnKey];
            }
            else if (VariableLocalreplace.ContainsKey(_returnKey))
            {
                var _returnValString = VariableLocalreplace[_returnKey];
            }
            else if (Ingames.ContainsKey(_returnKey))
            {
                var _returnValString = Ingames[_returnKey];
                if (_returnValString != "true" || _returnValString != "false")
                {
                    returnValue = transNum(_returnValString);
                }
            }
            else if (Permans.ContainsKey(_returnKey))
            {
                var _returnValString = Permans[_returnKey];
                if (_returnValString != "true" || _returnValString != "false")
                {
                    returnValue = transNum(_returnValString);
                }
            }
            else //数値
            {
                // A key found in no dictionary is handed to transNum as literal text, which is how
                // numeric literals in conditions become operands.
                returnValue = transNum(_returnKey);
            }

            return returnValue;
        }

        public bool GetArrayExists(string _Key)
        {
            var _returnKey = _Key;
            // Checks the same four dictionaries as GetArrayValue, so a true result means
            // GetArrayValue will read a stored entry rather than fall back to transNum.
            if (VariableLocal.ContainsKey(_returnKey))
                return true;
            else if (VariableLocalreplace.ContainsKey(_returnKey))
                return true;
            else if (Ingames.ContainsKey(_returnKey))
                return true;
            else if (Permans.ContainsKey(_returnKey)) return true;

            return false;
        }


        public void resetIF()
		{
			// The live if-state is copied to the Gosub fields and then cleared, so a called
			// routine starts with no pending condition; there is only one saved copy, so a second
			// resetIF before restartIf overwrites it.
			GosubcheckIfEndProcess = checkIfEndProcess;
			GosubIfStartCheck = IfStartCheck;
			GosubelStopSE = elStopSE;

			checkIfEndProcess = false;
			IfStartCheck = false;
			elStopSE = false;
		}

		public void restartIf()
		{
			// Restores the three flags saved by resetIF and then clears the saved copies, so
			// calling restartIf twice restores false the second time.
			checkIfEndProcess = GosubcheckIfEndProcess;
			IfStartCheck = GosubIfStartCheck;
			elStopSE = GosubelStopSE;

			GosubcheckIfEndProcess = false;
			GosubIfStartCheck = false;
			GosubelStopSE = false;
		}

		public string GetArrayString(string _Key)
		{
			// String values come only from VariableLocalreplace and then VariableGlobalreplace; a
			// key in neither returns an empty string, which the bool test treats as neither "true"
			// nor "false".
			var _returnKey = _Key;
			var returnValue = string.Empty;
			if (VariableLocalreplace.ContainsKey(_returnKey))
			{
				returnValue = VariableLocalreplace[_returnKey];
			}
			else if (VariableGlobalreplace.ContainsKey(_returnKey))
			{
				returnValue = VariableGlobalreplace[_returnKey];
			}

			return returnValue;
		}

		public bool ReturnIfMethod(int _comparison1, int _comparison2, string _operator)
		{
			var operation1 = _comparison1;
			var operation2 = _comparison2;
			var operation3 = _operator;
			// Operators are matched with Contains in a fixed order, with ">=" tested before ">"
			// and "<=" before "<" so that the two-character operators are not caught by the
			// one-character tests; for example (3, 5, "<=") reaches the "<=" test and returns
			// true, and an unknown operator returns false.
			if (operation3.Contains("=="))
			{
				if (operation1 == operation2) return true;
				return false;
			}
			else if (operation3.Contains("!="))
			{
				if (operation1 != operation2) return true;
				return false;
			}
			else if (operation3.Contains(">="))
			{
				if (operation1 >= operation2) return true;
				return false;
			}
			else if (operation3.Contains(">"))
			{
				if (operation1 > operation2) return true;
				return false;
			}
			else if (operation3.Contains("<="))
			{
				if (operation1 <= operation2) return true;
				return false;
			}
			else if (operation3.Contains("<"))
			{
				if (operation1 < operation2) return true;
				return false;
			}
			return false;
		}

		public bool ReturnIfBoolMethod(string _comparison, string _operator)
		{
			var operation1 = _comparison;
			var operation2 = _operator;
			// With a "!" operator the result is true only for the exact string "false"; otherwise
			// the value must be exactly "true", so the match is case-sensitive and an empty value
			// is never met.
			if (operation2.Contains("!"))
			{
				if (operation1 == "false") return true;
				return false;
			}
			else if (operation2.Contains(string.Empty))
			{
				if (operation1 == "true") return true;
				return false;
			}
			return false;
		}


		public bool GetEndIf(int _nowViewLine)
		{
			// Reading a set flag consumes it: the flag is cleared before returning true, so a
			// second call for the same block returns false.
			if (IfStartCheck == true)
			{
				PushMessage("ifは実行済", string.Empty, string.Empty, string.Empty, string.Empty);
				IfStartCheck = false;
				return true;
			}

			// When the flag is not set, it is left untouched and false is returned.
			PushMessage("ifはまだ実行されてない", string.Empty, string.Empty, string.Empty, string.Empty);
			return false;
		}

		private void WaitSCR(int _nowViewLine)
		{
			// Only the text before the first splitLinefeedn character, and then before the first
			// splitLinefeedr character, is parsed, so anything after a line break is ignored.
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			// For Wait(500,"ClickCancel") the split on '(' gives ["Wait", "500,\"ClickCancel\")"],
			// and removing ")" then splitting on ',' gives ["500", "\"ClickCancel\""]; only the
			// part after the first '(' is used, and every ')' in it is removed.
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			// The first argument is captured before SubstitutionVariable runs, while the second is
			// read from variableLine afterwards.
			string variableString1 = variableLine[0];
			string variableString2 = "AllTypeCancel";
			int variableInt1 = 0;

			//配列検索
			SubstitutionVariable();

			// The cancel type is optional and defaults to AllTypeCancel when only a duration is
			// given.
			if (variableLine.Length >= 2)
			{
				variableString2 = variableLine[1];
			}

			WaitScriptController.CancelType cancelType;
			var variableTmep = 0;

			// The duration is an integer literal, else a variable known to GetArrayExists, else 0.
			if (Int32.TryParse(variableString1, out variableTmep))
				variableInt1 = variableTmep;
			else if (GetArrayExists(variableString1))
				variableInt1 = GetArrayValue(variableString1);
			else
				variableInt1 = 0;

			// A quoted name loses its first and last characters, so "\"ClickCancel\"" becomes
			// ClickCancel; an unquoted name is compared as written.
			if (variableString2 != string.Empty && variableString2.Contains("\""))
			{
				variableString2 = variableString2.Substring(1, variableString2.Length - 2);
			}

			// Any name that is not listed falls back to AllTypeCancel, the same as the default.
			switch (variableString2)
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
				case "AllTypeCancel":
					cancelType = WaitScriptController.CancelType.AllTypeCancel;
					break;
				default:
					cancelType = WaitScriptController.CancelType.AllTypeCancel;
					break;
			}

			// In Skip mode any wait that can be cancelled is collapsed to 0 with SkipCancel,
			// isScriptWait is cleared and WaitWrapper.Wait is not called; only a None cancel type
			// still waits.
			if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip &&
			    cancelType != WaitScriptController.CancelType.None)
			{
				variableInt1 = 0;
				cancelType = WaitScriptController.CancelType.SkipCancel;
				StatusManager.isScriptWait = false;
			}
			else if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
			{
				// In Auto mode scriptDelayFlag is raised before the wait is started, which is the
				// only difference from the normal path.
				scriptDelayFlag = true;
				GameManager.Instance.WrapperManager.WaitWrapper.Wait(variableInt1, cancelType, null);
			}
			else
			{
				GameManager.Instance.WrapperManager.WaitWrapper.Wait(variableInt1, cancelType, null);
			}
		}


		private void WaitSCR_ACT(int _nowViewLine)
		{
			bool varbool1 = true;
			WaitScriptController.CancelType cancelType = WaitScriptController.CancelType.None;
		}

		/// <summary>
		/// BGM_Play
		/// </summary>
		private void BGM_Play(int _nowViewLine)
		{
			// Parsed with the same '(' and ',' steps as WaitSCR; the first argument is the sound
			// name and up to three integers follow, defaulting to 0, 100 and 0.
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			string variableString1 = variableLine[0];
			string variableString5 = string.Empty;
			int variableInt1 = 0;
			int variableInt2 = 100;
			int variableInt3 = 0;
			int variableInt4 = 1;
			int variableTmep = 0;


			// The argument count chooses the switch case, so BGM_Play("\"title\"",1000) fills only
			// variableInt1 and leaves variableInt2 at 100 and variableInt3 at 0.
			variableInt4 = variableLine.Length;

			SubstitutionVariable();

			switch (variableInt4)
			{
				case 1:
					variableString5 = variableString1;
					break;
				case 2:
					variableString5 = variableString1;
					// A value that does not parse as an int leaves the default in place instead of
					// failing.
					if (Int32.TryParse(variableLine[1], out variableTmep))
					{
						variableInt1 = variableTmep;
					}

					break;
				case 3:
					variableString5 = variableString1;
					if (Int32.TryParse(variableLine[1], out variableTmep))
					{
						variableInt1 = variableTmep;
					}

					if (Int32.TryParse(variableLine[2], out variableTmep))
					{
						variableInt2 = variableTmep;
					}

					break;
				case 4:
					variableString5 = variableString1;
					if (Int32.TryParse(variableLine[1], out variableTmep))
					{
						variableInt1 = variableTmep;
					}

					if (Int32.TryParse(variableLine[2], out variableTmep))
					{
						variableInt2 = variableTmep;
					}

					if (Int32.TryParse(variableLine[3], out variableTmep))
					{
						variableInt3 = variableTmep;
					}

					break;
				// With more than four arguments only the name is taken and all three integers keep
				// their defaults.
				default:
					variableString5 = variableString1;
					break;
			}

			// The first and last characters are always dropped, so the name must be quoted; a name
			// shorter than two characters makes Substring throw ArgumentOutOfRangeException.
			variableString5 = variableString5.Substring(1, variableString5.Length - 2);

			// The gallery reading record receives the unquoted name before the value is registered
			// and played.
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading.SetReadingId(
				variableString5);

			SetCommandManager bgmManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// The values are registered first and then read back from SetBgmValue.BgmValue, so
			// PlayBgm receives whatever that holder stores, including fields such as RegFileName
			// and LoopStartTime that the script does not set.
			bgmManager.SetBgmValue.RegisterBgmValue(variableString5, variableInt1, variableInt2, variableInt3);

			BgmValue _BgmValue =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetBgmValue.BgmValue;

			GameManager.Instance.WrapperManager.SoundDataWrapper.PlayBgm(_BgmValue.SoundName, _BgmValue.FadeTime,
				_BgmValue.VolumeValue
				, _BgmValue.StartTime, _BgmValue.RegFileName, _BgmValue.RegVolumeValue, _BgmValue.LoopFlag,
				_BgmValue.LoopStartTime);
		}

		/// <summary>
		/// BGM_Stop
		/// </summary>
		private void BGM_Stop(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			int variableInt1 = 0;
			var variableTmep = 0;


			SubstitutionVariable();


			// A single integer argument is read, and anything non-numeric becomes 0.
			if (Int32.TryParse(variableLine[0], out variableTmep))
				variableInt1 = variableTmep;


			SetCommandManager bgmManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// The stored BGM value is cleared before StopBgm, so holder state no longer names a
			// track once the stop has been issued.
			bgmManager.SetBgmValue.ClearBgmValue();


			GameManager.Instance.WrapperManager.SoundDataWrapper.StopBgm(variableInt1);
		}

		/// <summary>
		/// BGM_Pause
		/// </summary>
		private void BGM_Pause(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			bool varbool1 = false;
			int variableInt5 = 0;
			int variableInt4 = 1;
			var variableTmep = 0;


			variableInt4 = variableLine.Length;


			SubstitutionVariable();


			// The first argument must be exactly "0" or "1" to set the bool, and any other text
			// leaves it false; the second argument is an int that falls back to 0.
			switch (variableInt4)
			{
				case 1:
					if (variableLine[0] == "0")
					{
						varbool1 = false;
					}
					else if (variableLine[0] == "1")
					{
						varbool1 = true;
					}

					break;
				case 2:
					if (variableLine[0] == "0")
					{
						varbool1 = false;
					}
					else if (variableLine[0] == "1")
					{
						varbool1 = true;
					}

					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt5 = variableTmep;
					else
						variableInt5 = 0;

					break;

				// Three or more arguments match no case, so PauseBgm is called with false and 0.
				default:
					break;
			}

			GameManager.Instance.WrapperManager.SoundDataWrapper.PauseBgm(varbool1, variableInt5);
		}

		/// <summary>
		/// BGM_Volume
		/// </summary>
		private void BGM_Volume(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			int variableInt2 = 100;
			int variableInt5 = 0;
			int variableInt4 = 1;
			var variableTmep = 0;


			variableInt4 = variableLine.Length;


			//　配列検索
			SubstitutionVariable();


			// The first argument replaces the default 100 and the second the default 0; with three
			// or more arguments both defaults are sent unchanged.
			switch (variableInt4)
			{
				case 1:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt2 = variableTmep;

					break;
				case 2:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt2 = variableTmep;

					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt5 = variableTmep;

					break;

				default:
					break;
			}


			SetCommandManager bgmManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// The same two values are stored in the BGM holder and then applied, keeping the
			// stored state in step with the live volume.
			bgmManager.SetBgmValue.SetVolumeBgmValue(variableInt2,variableInt5);
			GameManager.Instance.WrapperManager.SoundDataWrapper.SetVolumeBgm(variableInt2, variableInt5);
		}

		/// <summary>
		/// SE_Play
		/// </summary>
		private void SE_Play(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			var variableInt1 = 0;
			string variableString2 = string.Empty;
			var variableInt2 = 1;
			var variableInt3 = 100;
			var variableInt4 = 0;
			var variableInt5 = 0;
			var variableInt6 = 1;
			var variableTmep = 0;


			// The argument count selects the case; the first argument is an int channel,
			// defaulting to 0, and the second is the quoted sound name.
			variableInt6 = variableLine.Length;


			//　配列検索
			SubstitutionVariable();

			switch (variableInt6)
			{
				case 2:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					variableString2 = variableLine[1];
					break;
				case 3:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					variableString2 = variableLine[1];
					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;

					break;
				case 4:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					variableString2 = variableLine[1];
					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;

					if (Int32.TryParse(variableLine[3], out variableTmep))
						variableInt3 = variableTmep;

					break;
				// With five arguments the fourth and fifth go to variableInt4 and variableInt5
				// while variableInt3 stays 100, so (2,"se",1,300,0) yields channel 2, variableInt2
				// 1, variableInt3 100, variableInt4 300 and variableInt5 0.
				case 5:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;
					else
						variableInt1 = 0;


					variableString2 = variableLine[1];

					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;
					else
						variableInt2 = 1;

					if (Int32.TryParse(variableLine[3], out variableTmep))
						variableInt4 = variableTmep;
					else
						variableInt4 = 0;

					if (Int32.TryParse(variableLine[4], out variableTmep))
						variableInt5 = variableTmep;
					else
						variableInt5 = 0;

					break;
				case 6:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					variableString2 = variableLine[1];

					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;

					if (Int32.TryParse(variableLine[3], out variableTmep))
						variableInt3 = variableTmep;

					if (Int32.TryParse(variableLine[4], out variableTmep))
						variableInt4 = variableTmep;

					if (Int32.TryParse(variableLine[5], out variableTmep))
						variableInt5 = variableTmep;

					break;
				// Any other count, including seven or more, reads only the channel and the name.
				default:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					variableString2 = variableLine[1];
					break;
			}

			// As in BGM_Play, the first and last characters of the name are always removed, so an
			// unquoted or very short name is cut or makes Substring throw.
			variableString2 = variableString2.Substring(1, variableString2.Length - 2);

			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// The value is registered under its channel and read back with GetSeValue for the same
			// channel, so PlaySe uses the stored fields rather than the raw arguments.
			seManager.SetSeValue.RegisterSeValue(variableInt1, variableString2, variableInt2, variableInt3, variableInt4,variableInt5);
			SeValue _SeValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeValue.GetSeValue(variableInt1);

			GameManager.Instance.WrapperManager.SoundDataWrapper.PlaySe(_SeValue.PlayChannel, _SeValue.SoundName, _SeValue.RepeatFlag, _SeValue.VolumeValue, _SeValue.FadeTime
			, _SeValue.StartTime, _SeValue.RegFileName, _SeValue.RegVolumeValue);

			// When the stored RepeatFlag is non-zero, the channel's entry is removed right after
			// PlaySe, so only entries with RepeatFlag 0 remain registered.
			if (_SeValue.RepeatFlag != 0)
			{
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeValue.RemoveSeValue(_SeValue.PlayChannel);
			}
		}


		/// <summary>
		/// SE_Stop
		/// </summary>
		private void SE_Stop(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			var variableInt1 = 0;
			var variableInt2 = 0;
			var variableInt3 = 1;
			var variableTmep = 0;


			variableInt3 = variableLine.Length;


			//　配列検索
			SubstitutionVariable();

			// The first argument is the channel; the second is an int that becomes 300 when it
			// does not parse and stays 0 when it is missing.
			switch (variableInt3)
			{
				case 1:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;


					break;
				case 2:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt2 = variableTmep;
					else
						variableInt2 = 300;

					break;
			}

			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// Channel 0 clears every stored SE value, and any other channel removes only that
			// entry.
			if (variableInt1 == 0)
			{
				seManager.SetSeValue.ClearSeValue();
			}
			else
			{
				seManager.SetSeValue.RemoveSeValue(variableInt1);
			}

			// In Skip mode the second value is forced to 0 whatever the script passed.
			if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
			{
				variableInt2 = 0;
			}

			
			GameManager.Instance.WrapperManager.SoundDataWrapper.StopSe(variableInt1, variableInt2);
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeValue.RemoveSeValue(variableInt1);
		}


		/// <summary>
		/// SE_Volume
		/// </summary>
		private void SE_Volume(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			var variableInt1 = 0;
			var variableInt2 = 100;
			var variableInt3 = 0;
			var variableInt4 = 1;
			var variableTmep = 0;

			variableInt4 = variableLine.Length;


			//　配列検索
			SubstitutionVariable();

			// Arguments map in order to channel (default 0), variableInt2 (default 100) and
			// variableInt3 (default 0); with four or more only the channel is read.
			switch (variableInt4)
			{
				case 1:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					break;
				case 2:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt2 = variableTmep;

					break;
				case 3:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt2 = variableTmep;


					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt3 = variableTmep;

					break;
				default:
					if (Int32.TryParse(variableLine[0], out variableTmep))
						variableInt1 = variableTmep;

					break;
			}

			
			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
			
			// The same three values are registered in SetSeVolumeValue and then applied through
			// SetVolumeSe.
			seManager.SetSeVolumeValue.RegisterSeVolumeValue(variableInt1,variableInt2,variableInt3);
			GameManager.Instance.WrapperManager.SoundDataWrapper.SetVolumeSe(variableInt1,variableInt2,variableInt3);
		}


		/// <summary>
		/// SE_Wait
		/// </summary>
		private void SE_Wait(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			string variableString1 = "AllTypeCancel";
			var variableInt1 = 0;
			WaitScriptController.CancelType cancelType;
			var variableTmep = 0;


			//　配列検索
			SubstitutionVariable();

			// The first argument is an int that defaults to 0; the cancel name is read only when
			// there are exactly two arguments.
			if (Int32.TryParse(variableLine[0], out variableTmep))
				variableInt1 = variableTmep;

			if (variableLine.Length == 2)
			{
				variableString1 = variableLine[1];
			}

			// The name is compared as written, without removing quotes, so a quoted name matches
			// no case and falls back to AllTypeCancel.
			switch (variableString1)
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
				case "AllTypeCancel":
					cancelType = WaitScriptController.CancelType.AllTypeCancel;
					break;
				default:
					cancelType = WaitScriptController.CancelType.AllTypeCancel;
					break;
			}


			GameManager.Instance.WrapperManager.SoundDataWrapper.SetWaitSe(variableInt1, cancelType);
		}


		/// <summary>
		/// SE_Effect
		/// </summary>
		private void SE_Effect(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			String yscmd = "NONE";

			//配列検索
			SubstitutionVariable();

			// An empty first argument keeps "NONE"; otherwise the first and last characters are
			// removed, so a quoted "NONE" from the script also takes the clearing path.
			if (variableLine[0] != String.Empty)
			{
				yscmd = variableLine[0];
				yscmd = yscmd.Substring(1, yscmd.Length - 2);
			}

			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// "NONE" clears the stored effect and routes all SE through the "SoundEffect" mixer
			// group; any other name is stored and passed directly to SetMixerAllSE.
			if (yscmd == "NONE")
			{
				seManager.SeEffectValue.ClearSeEffectValue();
				AudioManager.Instance.SetMixerAllSE("SoundEffect");
			}
			else
			{
				seManager.SeEffectValue.RegisterSeEffectValue(yscmd, string.Empty);
				AudioManager.Instance.SetMixerAllSE(yscmd);
			}
		}

		/// <summary>
		/// ENV_Play
		/// </summary>
		private void ENV_Play(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			string variableString1 = string.Empty;
			var variableInt1 = 0;
			var variableInt2 = 100;
			var variableInt3 = 0;
			var variableInt4 = 1;
			var variableTmep = 0;


			variableInt4 = variableLine.Length;


			//　配列検索
			SubstitutionVariable();


			// Arguments are name, fade, volume (default 100) and a third value (default 0).
			// PlayAmbSe takes volume before fade.
			switch (variableInt4)
			{
				case 1:
					variableString1 = variableLine[0];
					break;
				case 2:
					variableString1 = variableLine[0];
					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt1 = variableTmep;

					break;
				case 3:
					variableString1 = variableLine[0];
					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt1 = variableTmep;

					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;

					break;
				case 4:
					variableString1 = variableLine[0];
					if (Int32.TryParse(variableLine[1], out variableTmep))
						variableInt1 = variableTmep;

					if (Int32.TryParse(variableLine[2], out variableTmep))
						variableInt2 = variableTmep;

					if (Int32.TryParse(variableLine[3], out variableTmep))
						variableInt3 = variableTmep;

					break;
				default:
					variableString1 = variableLine[0];
					break;
			}


			// Unlike BGM_Play, quotes are removed only when the name contains one, so an unquoted
			// name is used whole.
			if (variableString1 != string.Empty && variableString1.Contains("\""))
			{
				variableString1 = variableString1.Substring(1, variableString1.Length - 2);
			}

			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			// The stored EnvValue keeps the script's order of arguments, while the call below
			// passes them in the order that PlayAmbSe expects.
			seManager.EnvValue.RegisierEnvValue(variableString1, variableInt1, variableInt2, variableInt3);

			GameManager.Instance.WrapperManager.SoundDataWrapper.PlayAmbSe(variableString1, variableInt2, variableInt1
				, variableInt3);
		}


		/// <summary>
		/// ENV_Stop
		/// </summary>
		private void ENV_Stop(int _nowViewLine)
		{
			labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
			labelLine = labelLine[0].Split(splitLinefeedr[0]);
			string splitLeftBrace = "(";
			string splitComma1 = ",";
			variableLine = labelLine[0].Split(splitLeftBrace[0]);
			variableLine[1] = variableLine[1].Replace(")", string.Empty);
			variableLine = variableLine[1].Split(splitComma1[0]);
			var variableInt1 = 0;
			var variableTmep = 0;


			//　配列検索
			SubstitutionVariable();

			// A single integer argument is read and falls back to 0; the stored ENV value is
			// cleared whatever that argument is.
			if (Int32.TryParse(variableLine[0], out variableTmep))
				variableInt1 = variableTmep;

			
			SetCommandManager seManager =
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;

			seManager.EnvValue.ClearEnvValue();
			GameManager.Instance.WrapperManager.SoundDataWrapper.StopAmbSe(variableInt1);
		}
	}
}
