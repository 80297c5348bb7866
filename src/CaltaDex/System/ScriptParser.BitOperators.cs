/*
 * Runs the script interpreter's bitwise and logical assignment statements, and measures how many
 * lines a brace-delimited if block spans. BitControl splits the current script line into
 * space-separated tokens and resolves the operand tokens against several numeric or text variable
 * stores. It writes the result into whichever store holds the target name, and values written to
 * the Permans and Ingames string stores are also passed to GlobalManager. GetIfRange counts braces
 * from a start line until they balance and copies those lines into ifscriptLine. It then calls
 * RunIfMethod and, using the IfStartCheck it reads afterwards, moves nowViewLine and currentLine
 * into or past the block. Both methods overwrite the shared labelLine and variableLine fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.System
{
    public partial class ScriptParser : MonoBehaviour
    {
        /// <summary>
        /// Executes one assignment statement from the line at the nowViewLine field. With
        /// _OperatorS true it applies a binary bitwise operator (&gt;&gt;, &lt;&lt;, &amp;, |, ^
        /// and their = forms) to integers, or a logical &amp;&amp; or || to text targets. With
        /// _OperatorS false it applies unary ~. The target store is chosen by testing the target
        /// name against the stores in a fixed order, and the first match wins, so a name held in
        /// two stores is written only in the earlier one. When no operator test matches, nothing is
        /// written.
        /// </summary>
        void BitControl(int _nowViewLine, bool _OperatorS, string _Operator)//변수, 영구변수, 게임변수, if속 변수에 대한 대입 연산자를 제어
        {
            // Only the part before the first splitLinefeedr separator is tokenised, split on the
            // half-space separator. Token 0 is the target, token 2 the first operand and token 4
            // the second; tokens 1 and 3 are not read here. Two separators in a row give an empty
            // token that shifts these positions, and a binary line with fewer than five tokens
            // throws when indexed below.
            labelLine = activescriptLine[nowViewLine].Split(splitLinefeedr[0]);
            variableLine = labelLine[0].Split(splitHalfSpace[0]);

            if (_OperatorS == true)
            {
                // Operands start from transNum's result for the raw tokens and are replaced below
                // only when a token names a variable. transNum runs on both tokens before the
                // target is examined.
                int iVal1 = transNum(variableLine[2]);
                int iVal2 = transNum(variableLine[4]);

                // The raw tokens are also kept as text for the logical branches, where a token
                // that names no text variable is compared exactly as written.
                string strVal1 = variableLine[2];
                string strVal2 = variableLine[4];

                #region << 변수 >>

                // Integer target in VariableLocal. Operand lookups run in the order VariableLocal,
                // Ingames, Permans, VariableIFLocal, and each hit overwrites the previous one, so
                // the last store holding the name wins. For example, a name held in both
                // VariableLocal and VariableIFLocal resolves to the VariableIFLocal value.
                if (VariableLocal.ContainsKey(variableLine[0]))
                {
                    if (VariableLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableLocal[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {

                        string ingametemp = Ingames[variableLine[2]];

                        // Ingames and Permans hold strings, and int.TryParse sets iVal1 to 0 when
                        // the text is not an integer. For example, "true" becomes 0, and that 0
                        // stands unless a later store also holds the name.
                        int.TryParse(ingametemp, out iVal1);
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {

                        string pertemp = Permans[variableLine[2]];

                        int.TryParse(pertemp, out iVal1);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableIFLocal[variableLine[2]];
                    }

                    // The second operand is resolved from token 4 by the same four lookups in the
                    // same order.
                    if (VariableLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableLocal[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        string ingametemp = Ingames[variableLine[4]];

                        int.TryParse(ingametemp, out iVal2);
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        string pertemp = Permans[variableLine[4]];

                        int.TryParse(pertemp, out iVal2);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableIFLocal[variableLine[4]];
                    }

                    #region << 특수 대입 연산자 >>
                    // Operators are matched by substring in a fixed order, so >>= and <<= also
                    // land in these shift tests, and the first match returns. The stored value is
                    // operand 1 shifted by operand 2; the target's old value is read only if token
                    // 2 names the target itself. Example: 12 >> 2 stores 3, and a negative value
                    // keeps its sign, so -8 >> 1 stores -4.
                    if(_Operator.Contains(">>"))
                    {
                        VariableLocal[variableLine[0]] = iVal1 >> iVal2;
                        return;
                    }

                    // C# masks an int shift count to its low five bits, so 1 << 33 stores 2, and 1
                    // << 31 wraps to int.MinValue.
                    if(_Operator.Contains("<<"))
                    {
                        VariableLocal[variableLine[0]] = iVal1 << iVal2;
                        return;
                    }

                    // &= must be tested before & because any &= operator also contains &. Both
                    // forms store the same value, since the assignment to iVal1 only changes the
                    // local copy. Operands 12 and 10 store 8.
                    if (_Operator.Contains("&="))
                    {
                        VariableLocal[variableLine[0]] = iVal1 = iVal1 & iVal2;
                        return;
                    }

                    // An && operator on this integer target also reaches this test, because the
                    // &&/|| exclusion is applied only to the Permans and Ingames targets, so it is
                    // evaluated bitwise.
                    if (_Operator.Contains("&"))
                    {
                        VariableLocal[variableLine[0]] = iVal1 & iVal2;
                        return;
                    }

                    // Operands 12 and 10 store 14. An || operator on this target matches the plain
                    // | test below and is likewise evaluated bitwise.
                    if (_Operator.Contains("|="))
                    {
                        VariableLocal[variableLine[0]] = iVal1 = iVal1 | iVal2;
                        return;
                    }

                    if(_Operator.Contains("|"))
                    {
                        VariableLocal[variableLine[0]] = iVal1 | iVal2;
                        return;
                    }


                    // Operands 12 and 10 store 6 for both ^= and ^.
                    if(_Operator.Contains("^="))
                    {
                        VariableLocal[variableLine[0]] = iVal1 = iVal1 ^ iVal2;
                        return;
                    }

                    if (_Operator.Contains("^"))
                    {
                        VariableLocal[variableLine[0]] = iVal1 ^ iVal2;
                        return;
                    }

                    #endregion << 특수 대입 연산자 >>
                }
                else if (Permans.ContainsKey(variableLine[0]) && !_Operator.Contains("&&") && !_Operator.Contains("||"))
                {
                    // Integer target in Permans, reached only when the name is not in
                    // VariableLocal and the operator contains neither && nor ||; those operators
                    // go to the text Permans branch further down. Operands resolve exactly as for
                    // VariableLocal targets.
                    if (VariableLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableLocal[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        string ingametemp = Ingames[variableLine[2]];

                        int.TryParse(ingametemp, out iVal1);
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        string pertemp = Permans[variableLine[2]];

                        int.TryParse(pertemp, out iVal1);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableIFLocal[variableLine[2]];
                    }

                    if (VariableLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableLocal[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        string ingametemp = Ingames[variableLine[4]];

                        int.TryParse(ingametemp, out iVal2);
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        string pertemp = Permans[variableLine[4]];

                        int.TryParse(pertemp, out iVal2);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableIFLocal[variableLine[4]];
                    }

                    #region << 특수 대입 연산자 >>
                    // The operator order is the same as in the VariableLocal branch, with the same
                    // shift and bitwise results.
                    if (_Operator.Contains(">>"))
                    {
                        // Permans stores text, so the result is written as its decimal string (3
                        // becomes "3"), and the same name and value are then passed to
                        // GlobalManager.Instance.UpdatePerman. Each operator below repeats this
                        // write-then-update pair before returning.
                        Permans[variableLine[0]] = (iVal1 >> iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("<<"))
                    {
                        Permans[variableLine[0]] = (iVal1 << iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    // As above, &= is tested before &, |= before | and ^= before ^, and each pair
                    // gives the same result.
                    if (_Operator.Contains("&="))
                    {
                        Permans[variableLine[0]] = (iVal1 = iVal1 & iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("&"))
                    {
                        Permans[variableLine[0]] = (iVal1 & iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("|="))
                    {
                        Permans[variableLine[0]] = (iVal1 = iVal1 | iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("|"))
                    {
                        Permans[variableLine[0]] = (iVal1 | iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("^="))
                    {
                        Permans[variableLine[0]] = (iVal1 = iVal1 ^ iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("^"))
                    {
                        Permans[variableLine[0]] = (iVal1 ^ iVal2).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }

                    #endregion << 특수 대입 연산자 >>
                }
                else if (Ingames.ContainsKey(variableLine[0]) && !_Operator.Contains("&&") && !_Operator.Contains("||"))
                {
                    // Integer target in Ingames, reached only when the name is in neither
                    // VariableLocal nor Permans and the operator has no && or ||. A name held in
                    // both Permans and Ingames is therefore updated only in Permans.
                    if (VariableLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableLocal[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        string ingametemp = Ingames[variableLine[2]];

                        int.TryParse(ingametemp, out iVal1);
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        string pertemp = Permans[variableLine[2]];

                        int.TryParse(pertemp, out iVal1);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableIFLocal[variableLine[2]];
                    }

                    if (VariableLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableLocal[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        string ingametemp = Ingames[variableLine[4]];

                        int.TryParse(ingametemp, out iVal2);
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        string pertemp = Permans[variableLine[4]];

                        int.TryParse(pertemp, out iVal2);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableIFLocal[variableLine[4]];
                    }

                    #region << 특수 대입 연산자 >>
                    if (_Operator.Contains(">>"))
                    {
                        // Written as a string and forwarded to
                        // GlobalManager.Instance.UpdateIngame, matching what the Permans branch
                        // does with UpdatePerman.
                        Ingames[variableLine[0]] = (iVal1 >> iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("<<"))
                    {
                        Ingames[variableLine[0]] = (iVal1 << iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("&="))
                    {
                        Ingames[variableLine[0]] = (iVal1 = iVal1 & iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("&"))
                    {
                        Ingames[variableLine[0]] = (iVal1 & iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("|="))
                    {
                        Ingames[variableLine[0]] = (iVal1 = iVal1 | iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("|"))
                    {
                        Ingames[variableLine[0]] = (iVal1 | iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("^="))
                    {
                        Ingames[variableLine[0]] = (iVal1 = iVal1 ^ iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    if (_Operator.Contains("^"))
                    {
                        Ingames[variableLine[0]] = (iVal1 ^ iVal2).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }

                    #endregion << 특수 대입 연산자 >>
                }
                else if (VariableIFLocal.ContainsKey(variableLine[0]))
                {
                    // Integer target in VariableIFLocal. Like the VariableLocal branch, it has no
                    // &&/|| exclusion and stores the int directly, with no GlobalManager call.
                    if (VariableLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableLocal[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {

                        string ingametemp = Ingames[variableLine[2]];

                        int.TryParse(ingametemp, out iVal1);
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {

                        string pertemp = Permans[variableLine[2]];

                        int.TryParse(pertemp, out iVal1);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[2]))
                    {
                        iVal1 = VariableIFLocal[variableLine[2]];
                    }

                    if (VariableLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableLocal[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        string ingametemp = Ingames[variableLine[4]];

                        int.TryParse(ingametemp, out iVal2);
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        string pertemp = Permans[variableLine[4]];

                        int.TryParse(pertemp, out iVal2);
                    }

                    if (VariableIFLocal.ContainsKey(variableLine[4]))
                    {
                        iVal2 = VariableIFLocal[variableLine[4]];
                    }

                    #region << 특수 대입 연산자 >>
                    // Same operator order as the VariableLocal branch; for example, operands 12
                    // and 2 with << store 48.
                    if (_Operator.Contains(">>"))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 >> iVal2;
                        return;
                    }

                    if (_Operator.Contains("<<"))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 << iVal2;
                        return;
                    }

                    if (_Operator.Contains("&="))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 = iVal1 & iVal2;
                        return;
                    }

                    if (_Operator.Contains("&"))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 & iVal2;
                        return;
                    }

                    if (_Operator.Contains("|="))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 = iVal1 | iVal2;
                        return;
                    }

                    if (_Operator.Contains("|"))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 | iVal2;
                        return;
                    }


                    if (_Operator.Contains("^="))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 = iVal1 ^ iVal2;
                        return;
                    }

                    if (_Operator.Contains("^"))
                    {
                        VariableIFLocal[variableLine[0]] = iVal1 ^ iVal2;
                        return;
                    }

                    #endregion << 특수 대입 연산자 >>
                }
                #endregion << 변수 >>
                #region << 텍스트 변수 >>
                else if (VariableLocalreplace.ContainsKey(variableLine[0]))
                {
                    // Text target in VariableLocalreplace. Operands start as the raw tokens and
                    // are replaced from VariableLocalreplace, Ingames, Permans and
                    // VariableIFLocalreplace in that order, with the last store holding the name
                    // winning. Nothing is parsed here, so values are compared as text.
                    if (VariableLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableLocalreplace[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Ingames[variableLine[2]];
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Permans[variableLine[2]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableIFLocalreplace[variableLine[2]];
                    }

                    if (VariableLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableLocalreplace[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Ingames[variableLine[4]];
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Permans[variableLine[4]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableIFLocalreplace[variableLine[4]];
                    }
                    #region << 특수 대입 연산자 >>

                    // The result is "true" only when operand 1 contains "true" and both operands
                    // are exactly equal strings. For example, "true" && "true" gives "true" and
                    // "true" && "false" gives "false". Because Contains is ordinal and
                    // case-sensitive, "True" && "True" gives "false".
                    if (_Operator.Contains("&&"))
                    {
                        if (strVal1.Contains("true") && strVal1 == strVal2)
                        {
                            VariableLocalreplace[variableLine[0]] = "true";
                        }
                        else
                        {
                            VariableLocalreplace[variableLine[0]] = "false";
                        }

                        return;
                    }

                    // The result is "true" when either operand contains the substring "true"
                    // anywhere: "false" || "true" gives "true", while "yes" || "1" gives "false".
                    // A bitwise operator on a text target matches neither test, so nothing is
                    // written.
                    if (_Operator.Contains("||"))
                    {
                        if (strVal1.Contains("true") || strVal2.Contains("true"))
                        {
                            VariableLocalreplace[variableLine[0]] = "true";
                        }
                        else
                        {
                            VariableLocalreplace[variableLine[0]] = "false";
                        }

                        return;
                    }

                    #endregion
                }
                else if (Permans.ContainsKey(variableLine[0]))
                {
                    // Text target in Permans, reached only when the operator contains && or ||,
                    // since any other operator was taken by the integer Permans branch. The string
                    // result is also passed to GlobalManager.Instance.UpdatePerman.
                    if (VariableLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableLocalreplace[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Ingames[variableLine[2]];
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Permans[variableLine[2]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableIFLocalreplace[variableLine[2]];
                    }

                    if (VariableLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableLocalreplace[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Ingames[variableLine[4]];
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Permans[variableLine[4]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableIFLocalreplace[variableLine[4]];
                    }
                    #region << 특수 대입 연산자 >>

                    // The rules match the VariableLocalreplace branch: && needs operand 1 to
                    // contain "true" and to equal operand 2 exactly.
                    if (_Operator.Contains("&&"))
                    {
                        if (strVal1.Contains("true") && strVal1 == strVal2)
                        {
                            Permans[variableLine[0]] = "true";
                            GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        }
                        else
                        {
                            Permans[variableLine[0]] = "false";
                            GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        }

                        return;
                    }

                    // || yields "true" when either operand contains "true", and the new value is
                    // then forwarded with UpdatePerman.
                    if (_Operator.Contains("||"))
                    {
                        if (strVal1.Contains("true") || strVal2.Contains("true"))
                        {
                            Permans[variableLine[0]] = "true";
                            GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        }
                        else
                        {
                            Permans[variableLine[0]] = "false";
                            GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        }

                        return;
                    }

                    #endregion
                }
                else if (Ingames.ContainsKey(variableLine[0]))
                {
                    // Text target in Ingames, reached only for && or || and only when the name is
                    // not in Permans. Results are also sent through
                    // GlobalManager.Instance.UpdateIngame.
                    if (VariableLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableLocalreplace[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Ingames[variableLine[2]];
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Permans[variableLine[2]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableIFLocalreplace[variableLine[2]];
                    }

                    if (VariableLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableLocalreplace[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Ingames[variableLine[4]];
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Permans[variableLine[4]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableIFLocalreplace[variableLine[4]];
                    }
                    #region << 특수 대입 연산자 >>

                    if (_Operator.Contains("&&"))
                    {
                        if (strVal1.Contains("true") && strVal1 == strVal2)
                        {
                            Ingames[variableLine[0]] = "true";
                            GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        }
                        else
                        {
                            Ingames[variableLine[0]] = "false";
                            GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        }

                        return;
                    }

                    if (_Operator.Contains("||"))
                    {
                        if (strVal1.Contains("true") || strVal2.Contains("true"))
                        {
                            Ingames[variableLine[0]] = "true";
                            GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        }
                        else
                        {
                            Ingames[variableLine[0]] = "false";
                            GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        }

                        return;
                    }

                    #endregion
                }
                else if (VariableIFLocalreplace.ContainsKey(variableLine[0]))
                {
                    // Text target in VariableIFLocalreplace, checked last. A target name found in
                    // no store falls through every branch, and the statement does nothing.
                    if (VariableLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableLocalreplace[variableLine[2]];
                    }

                    if (Ingames.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Ingames[variableLine[2]];
                    }

                    if (Permans.ContainsKey(variableLine[2]))
                    {
                        strVal1 = Permans[variableLine[2]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[2]))
                    {
                        strVal1 = VariableIFLocalreplace[variableLine[2]];
                    }

                    if (VariableLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableLocalreplace[variableLine[4]];
                    }

                    if (Ingames.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Ingames[variableLine[4]];
                    }

                    if (Permans.ContainsKey(variableLine[4]))
                    {
                        strVal2 = Permans[variableLine[4]];
                    }

                    if (VariableIFLocalreplace.ContainsKey(variableLine[4]))
                    {
                        strVal2 = VariableIFLocalreplace[variableLine[4]];
                    }
                    #region << 특수 대입 연산자 >>

                    if (_Operator.Contains("&&"))
                    {
                        if (strVal1.Contains("true") && strVal1 == strVal2)
                        {
                            VariableIFLocalreplace[variableLine[0]] = "true";
                        }
                        else
                        {
                            VariableIFLocalreplace[variableLine[0]] = "false";
                        }

                        return;
                    }

                    if (_Operator.Contains("||"))
                    {
                        if (strVal1.Contains("true") || strVal2.Contains("true"))
                        {
                            VariableIFLocalreplace[variableLine[0]] = "true";
                        }
                        else
                        {
                            VariableIFLocalreplace[variableLine[0]] = "false";
                        }

                        return;
                    }

                    #endregion
                    #endregion << 텍스트 변수 >>
                }
            }
            else if (_OperatorS == false)
            {
                #region << 특수 단항 연산자 >>

                // In the unary form, token 2 carries the operator attached to the operand name, as
                // in "~flag", and removing the first character leaves "flag". An empty token 2
                // makes Remove throw ArgumentOutOfRangeException.
                string getVariable = variableLine[2];//바로 뒤에 오는 변수를 받아오기 위함
                getVariable = getVariable.Remove(0, 1);//첫번째 문자는 NOT연산자일 것임. 그러므로 첫번째 문자를 제거
                // getNum stays 0 when the name is in no numeric store. Unlike the binary form, no
                // literal is parsed, so "~5" looks up a variable named "5" and, finding none,
                // stores ~0, which is -1.
                int getNum = 0;//삽입받을 정수형 수를 받아옴

                #region << 변수 >>

                // The lookup order matches the binary form, and the last hit wins. ~ flips every
                // bit, which for an int equals -n - 1: getNum 5 stores -6.
                if (VariableLocal.ContainsKey(variableLine[0]))
                {
                    if (VariableLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableLocal[getVariable];
                    }

                    if (Ingames.ContainsKey((getVariable)))
                    {
                        string getStringNum = Ingames[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (Permans.ContainsKey((getVariable)))
                    {
                        string getStringNum = Permans[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (VariableIFLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableIFLocal[getVariable];
                    }

                    if (_Operator.Contains("~"))
                    {
                        VariableLocal[variableLine[0]] = ~getNum;
                        return;
                    }
                }
                else if (Permans.ContainsKey(variableLine[0]))
                {
                    // Permans target: the complement is stored as text and passed to
                    // GlobalManager.Instance.UpdatePerman. This path has no &&/|| check because
                    // the unary path has no text branch.
                    if (VariableLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableLocal[getVariable];
                    }

                    if (Ingames.ContainsKey((getVariable)))
                    {
                        string getStringNum = Ingames[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (Permans.ContainsKey((getVariable)))
                    {
                        string getStringNum = Permans[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (VariableIFLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableIFLocal[getVariable];
                    }

                    if (_Operator.Contains("~"))
                    {
                        Permans[variableLine[0]] = (~getNum).ToString();
                        GlobalManager.Instance.UpdatePerman(variableLine[0], Permans[variableLine[0]]);
                        return;
                    }
                }
                else if (Ingames.ContainsKey(variableLine[0]))
                {
                    // Ingames target, reached only when the name is in neither VariableLocal nor
                    // Permans. The result goes to GlobalManager.Instance.UpdateIngame.
                    if (VariableLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableLocal[getVariable];
                    }

                    if (Ingames.ContainsKey((getVariable)))
                    {
                        string getStringNum = Ingames[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (Permans.ContainsKey((getVariable)))
                    {
                        string getStringNum = Permans[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (VariableIFLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableIFLocal[getVariable];
                    }

                    if (_Operator.Contains("~"))
                    {
                        Ingames[variableLine[0]] = (~getNum).ToString();
                        GlobalManager.Instance.UpdateIngame(variableLine[0], Ingames[variableLine[0]]);
                        return;
                    }
                }
                else if (VariableIFLocal.ContainsKey(variableLine[0]))
                {
                    // VariableIFLocal target, stored as an int. The unary path checks no text
                    // stores, so a target held only in VariableLocalreplace or
                    // VariableIFLocalreplace is left unchanged, as is any target when _Operator
                    // lacks ~.
                    if (VariableLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableLocal[getVariable];
                    }

                    if (Ingames.ContainsKey((getVariable)))
                    {
                        string getStringNum = Ingames[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (Permans.ContainsKey((getVariable)))
                    {
                        string getStringNum = Permans[getVariable];

                        int.TryParse(getStringNum, out getNum);
                    }

                    if (VariableIFLocal.ContainsKey(getVariable))
                    {
                        getNum = VariableIFLocal[getVariable];
                    }

                    if (_Operator.Contains("~"))
                    {
                        VariableIFLocal[variableLine[0]] = ~getNum;
                        return;
                    }
                }
                #endregion
                #endregion
            }
        }

        /// <summary>
        /// Finds how many script lines make up the if block starting at _nowViewLine and copies
        /// them into ifscriptLine. It then lets RunIfMethod evaluate the block and moves the read
        /// position into the block when IfStartCheck is true, or past it when false.
        /// </summary>
        void GetIfRange(int _nowViewLine)
        {
            // Refreshes the shared labelLine and variableLine fields from the start line,
            // splitting on splitLinefeedn and then on splitLinefeedr rather than on spaces as
            // BitControl does.
            labelLine = activescriptLine[_nowViewLine].Split(splitLinefeedn[0]);
            variableLine = labelLine[0].Split(splitLinefeedr[0]);

            int ifCheck = 0;//여는 중괄호 개수
            int ifLine = 0;//닫는 중괄호 개수
            int elCheck = 0;//if문의 줄 수
            int elRetur = 0;//if문의 줄의 변화를 구함(if문에서는 모든 내용이 한줄로 통합되기 때문에 두개가 상이함)

            // Becomes true once the brace totals balance, which ends the scan loop.
            bool iScripEnd = false;

            // The scan runs only when runingIfscript is set. Otherwise elCheck and elRetur stay 0,
            // RunIfMethod receives 0, and a false IfStartCheck leaves nowViewLine and currentLine
            // where they were.
            if (runingIfscript == true)
            {
                while (iScripEnd == false)
                {
                    // Reads lines from _nowViewLine onward. If the braces never balance before the
                    // end of activescriptLine, the index runs past the end and the read throws.
                    string getscriptLine = activescriptLine[_nowViewLine + elCheck];

                    // Brace counts are running totals over all lines scanned so far, which handles
                    // nesting: for the lines "if (a) {", "{", "}", "}" the totals first reach 2
                    // and 2 on the fourth line.
                    int lCcheck = CountChar(getscriptLine, '{');

                    ifCheck += lCcheck;

                    int rCcheck = CountChar(getscriptLine, '}');

                    ifLine += rCcheck;

                    // Lines containing a backslash followed by text are tallied in elRetur, which
                    // later advances currentLine when the block is skipped.
                    if (getscriptLine.Contains("\\text"))
                    {
                        elRetur++;
                    }

                    // Each line is inserted at index elCheck, so the block's lines sit at the
                    // front of ifscriptLine in scan order.
                    ifscriptLine.Insert(elCheck, getscriptLine);
                    elCheck++;

                    // The ifCheck > 0 test keeps a leading line with no braces from ending the
                    // scan at 0 == 0, and the line holding the balancing } is counted before the
                    // loop stops. Example: "if (a) {", "x = 1", "}" ends with elCheck 3.
                    if (ifCheck > 0 && ifCheck == ifLine)
                    {
                        iScripEnd = true;
                    }
                }

                // Cleared so that a later call skips the scan until runingIfscript is set again.
                runingIfscript = false;
            }

            // RunIfMethod receives the nowViewLine field and the block length; IfStartCheck is
            // read only after it returns.
            RunIfMethod(nowViewLine, elCheck);
            if (IfStartCheck == true)
            {
                // Condition held: step one line into the block and set elStopSE.
                nowViewLine++;

                elStopSE = true;
            }
            else if (IfStartCheck == false)
            {
                // Condition failed: skip the whole block. Example: from nowViewLine 10, a
                // three-line block with one backslash-text line moves nowViewLine to 13 and adds 1
                // to currentLine.
                nowViewLine = nowViewLine + elCheck;

                currentLine = currentLine + elRetur;
            }
        }
    }
}
