/*
 * Executes script lines that assign to a named variable. An integer target is either combined with
 * one operand or set from two operands, and a text target is built by joining two strings. Each
 * method re-splits the current line of activescriptLine into space-separated tokens and resolves
 * operand names by looking them up in several variable stores. It then writes to the first store
 * that already holds the target name. Ingames and Permans keep values as strings, and each write
 * to them is passed on to GlobalManager. A target found in no store leaves all state unchanged.
 */
using System;
using UnityEngine;

namespace CaltaDex.System
{
	public partial class ScriptParser : MonoBehaviour
	{
		/// <summary>
		/// Applies _Operator to an integer target. With _OperatorS false the line is read as
		/// target, token, operand, and the target's current value is combined with the operand.
		/// With it true the line is read as target, token, left, operator, right, and the target is
		/// overwritten with left op right. The operator is matched with Contains in the order +, -,
		/// *, /, %, so the first symbol found picks the branch. The line read comes from the
		/// nowViewLine field.
		/// </summary>
		private void ValueControl(int _nowViewLine, bool _OperatorS, string _Operator)
		{
			// Only the text before the first splitLinefeedr character is kept, so anything after
			// that character never reaches the tokenizer.
			this.labelLine = this.activescriptLine[this.nowViewLine].Split(new char[]
			{
				this.splitLinefeedr[0]
			});
			// Split keeps empty entries, so a doubled separator shifts every later token. Tokens 2
			// and 4 are indexed directly, and a line with too few tokens throws
			// IndexOutOfRangeException.
			this.variableLine = this.labelLine[0].Split(new char[]
			{
				this.splitHalfSpace[0]
			});
			if (_OperatorS == false)
			{
				string target = this.variableLine[0];
				// The operand starts as the literal token converted by transNum. The lookups below
				// replace it when the token names a variable.
				int operand = this.transNum(this.variableLine[2]);
				// The target's store decides the branch. VariableLocal is tested first, then
				// Permans, Ingames and VariableIFLocal, so a name present in more than one store
				// is updated only in the first one.
				if (this.VariableLocal.ContainsKey(target))
				{
					// Lookups run in the order VariableLocal, Ingames, Permans, VariableIFLocal
					// with no early exit. When a name exists in several stores the last match
					// wins, which gives VariableIFLocal the highest priority.
					if (this.VariableLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableLocal[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Ingames[this.variableLine[2]];
						// Ingames and Permans hold strings. If the stored text is not an integer,
						// TryParse sets the operand to 0, so a value like "abc" counts as 0 rather
						// than keeping the literal.
						int.TryParse(stored, out operand);
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Permans[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableIFLocal[this.variableLine[2]];
					}
					// Example: a target of 10 with operand 3 gives 13 for +, 7 for -, 30 for *, 3
					// for / (integer division truncates toward zero) and 1 for %.
					if (_Operator.Contains("+"))
					{
						// The read and the write use the same VariableLocal key, because target is
						// variableLine[0].
						this.VariableLocal[this.variableLine[0]] = this.VariableLocal[target] + operand;
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.VariableLocal[target] -= operand;
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.VariableLocal[target] *= operand;
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.VariableLocal[target] /= operand;
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.VariableLocal[target] %= operand;
						return;
					}
				}
				else if (this.Permans.ContainsKey(target))
				{
					// Uses the same four-store operand resolution as the VariableLocal branch;
					// each target branch resolves its own operand.
					if (this.VariableLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableLocal[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Ingames[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Permans[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableIFLocal[this.variableLine[2]];
					}
					if (_Operator.Contains("+"))
					{
						// The stored Permans text is parsed fresh each time, and a non-numeric
						// value is treated as 0. For example, "-" on "abc" with operand 2 writes
						// "-2".
						int.TryParse(this.Permans[target], out int current);
						// The result lands in operand, and that is the value stored; current ends
						// up holding the same number.
						current = (operand = current + operand);
						this.Permans[target] = operand.ToString();
						// The local Permans entry is updated first, and UpdatePerman is then given
						// that same new string.
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("-"))
					{
						int.TryParse(this.Permans[target], out int current);
						current = (operand = current - operand);
						this.Permans[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("*"))
					{
						int.TryParse(this.Permans[target], out int current);
						current = (operand = current * operand);
						this.Permans[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("/"))
					{
						int.TryParse(this.Permans[target], out int current);
						// A zero divisor leaves the value unchanged: current 7 with operand 0
						// stores "7" instead of throwing DivideByZeroException.
						if (operand == 0)
						{
							operand = current;
						}
						else
						{
							current /= operand;
							operand = current;
						}
						this.Permans[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					// The remainder takes the dividend's sign, so current -7 with operand 3 stores
					// "-1". Operand 0 keeps the current value, as with division.
					if (_Operator.Contains("%"))
					{
						int.TryParse(this.Permans[target], out int current);
						if (operand == 0)
						{
							operand = current;
						}
						else
						{
							current %= operand;
							operand = current;
						}
						this.Permans[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
				}
				else if (this.Ingames.ContainsKey(target))
				{
					// Mirrors the Permans branch, but writes go to Ingames and through
					// UpdateIngame.
					if (this.VariableLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableLocal[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Ingames[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Permans[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableIFLocal[this.variableLine[2]];
					}
					if (_Operator.Contains("+"))
					{
						// A non-numeric Ingames value parses as 0, so * on such an entry stores
						// "0".
						int.TryParse(this.Ingames[target], out int current);
						current = (operand = current + operand);
						this.Ingames[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("-"))
					{
						int.TryParse(this.Ingames[target], out int current);
						current = (operand = current - operand);
						this.Ingames[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("*"))
					{
						int.TryParse(this.Ingames[target], out int current);
						current = (operand = current * operand);
						this.Ingames[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("/"))
					{
						int.TryParse(this.Ingames[target], out int current);
						if (operand == 0)
						{
							operand = current;
						}
						else
						{
							current /= operand;
							operand = current;
						}
						// Prefixing string.Empty leaves the text identical to operand.ToString().
						this.Ingames[target] = string.Empty + operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("%"))
					{
						int.TryParse(this.Ingames[target], out int current);
						if (operand == 0)
						{
							operand = current;
						}
						else
						{
							current %= operand;
							operand = current;
						}
						this.Ingames[target] = operand.ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
				}
				else if (this.VariableIFLocal.ContainsKey(target))
				{
					// VariableIFLocal targets are plain integers like VariableLocal, so no parsing
					// and no GlobalManager call follow.
					if (this.VariableLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableLocal[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Ingames[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						string stored = this.Permans[this.variableLine[2]];
						int.TryParse(stored, out operand);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[2]))
					{
						operand = this.VariableIFLocal[this.variableLine[2]];
					}
					if (_Operator.Contains("+"))
					{
						// The combined value replaces the VariableIFLocal entry; the operand may
						// have come from any of the four stores.
						this.VariableIFLocal[target] = this.VariableIFLocal[target] + operand;
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.VariableIFLocal[target] -= operand;
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.VariableIFLocal[target] *= operand;
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.VariableIFLocal[target] /= operand;
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.VariableIFLocal[target] %= operand;
						return;
					}
				}
			}
			else if (_OperatorS == true)
			{
				// In the two-operand form the target's old value is never read; it is replaced by
				// left op right.
				string target = this.variableLine[0];
				// Both operands start as transNum of their literal tokens. Left is resolved
				// against the stores once, before a target branch is chosen, while right is
				// resolved inside each branch.
				int left = this.transNum(this.variableLine[2]);
				int right = this.transNum(this.variableLine[4]);
				if (this.VariableLocal.ContainsKey(this.variableLine[2]))
				{
					left = this.VariableLocal[this.variableLine[2]];
				}
				// As with right, a non-integer Ingames or Permans value makes left 0.
				if (this.Ingames.ContainsKey(this.variableLine[2]))
				{
					string stored = this.Ingames[this.variableLine[2]];
					int.TryParse(stored, out left);
				}
				if (this.Permans.ContainsKey(this.variableLine[2]))
				{
					string stored = this.Permans[this.variableLine[2]];
					int.TryParse(stored, out left);
				}
				if (this.VariableIFLocal.ContainsKey(this.variableLine[2]))
				{
					left = this.VariableIFLocal[this.variableLine[2]];
				}
				// Target dispatch follows the single-operand order: VariableLocal, Permans,
				// Ingames, VariableIFLocal.
				if (this.VariableLocal.ContainsKey(target))
				{
					if (this.VariableLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocal[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Ingames[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Permans[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocal[this.variableLine[4]];
					}
					// Example: left 9 and right 4 give 13, 5, 36, 2 and 1 for the five operators.
					if (_Operator.Contains("+"))
					{
						this.VariableLocal[target] = left + right;
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.VariableLocal[target] = left - right;
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.VariableLocal[target] = left * right;
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.VariableLocal[target] = left / right;
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.VariableLocal[target] = left % right;
						return;
					}
				}
				else if (this.Permans.ContainsKey(target))
				{
					// Results are converted with ToString before storing, because Permans holds
					// strings.
					if (this.VariableLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocal[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Ingames[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Permans[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocal[this.variableLine[4]];
					}
					if (_Operator.Contains("+"))
					{
						this.Permans[target] = (left + right).ToString();
						// Each Permans write in this form is followed by UpdatePerman with the
						// freshly stored string.
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.Permans[target] = (left - right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.Permans[target] = (left * right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.Permans[target] = (left / right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.Permans[target] = (left % right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(target, this.Permans[target]);
						return;
					}
				}
				else if (this.Ingames.ContainsKey(target))
				{
					// Uses the same right-operand resolution and arithmetic as the Permans branch,
					// but writes Ingames and calls UpdateIngame.
					if (this.VariableLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocal[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Ingames[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Permans[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocal[this.variableLine[4]];
					}
					if (_Operator.Contains("+"))
					{
						this.Ingames[target] = (left + right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.Ingames[target] = (left - right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.Ingames[target] = (left * right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.Ingames[target] = (left / right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.Ingames[target] = (left % right).ToString();
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(target, this.Ingames[target]);
						return;
					}
				}
				else if (this.VariableIFLocal.ContainsKey(target))
				{
					// VariableIFLocal targets receive the integer result directly, with no
					// GlobalManager update.
					if (this.VariableLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocal[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Ingames[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						string stored = this.Permans[this.variableLine[4]];
						int.TryParse(stored, out right);
					}
					if (this.VariableIFLocal.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocal[this.variableLine[4]];
					}
					if (_Operator.Contains("+"))
					{
						this.VariableIFLocal[target] = left + right;
						return;
					}
					if (_Operator.Contains("-"))
					{
						this.VariableIFLocal[target] = left - right;
						return;
					}
					if (_Operator.Contains("*"))
					{
						this.VariableIFLocal[target] = left * right;
						return;
					}
					if (_Operator.Contains("/"))
					{
						this.VariableIFLocal[target] = left / right;
						return;
					}
					if (_Operator.Contains("%"))
					{
						this.VariableIFLocal[target] = left % right;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Builds a text variable by joining two operands, for lines of the form target, token,
		/// left, operator, right. Only the two-operand form with an operator containing ":" changes
		/// anything; with _OperatorS false or any other operator, no state is touched.
		/// </summary>
		private void StringControl(int _nowViewLine, bool _OperatorS, string _Operator)
		{
			this.labelLine = this.activescriptLine[this.nowViewLine].Split(new char[]
			{
				this.splitLinefeedr[0]
			});
			// Tokenizing works as in ValueControl, and tokens 2 and 4 must exist.
			this.variableLine = this.labelLine[0].Split(new char[]
			{
				this.splitHalfSpace[0]
			});
			if (_OperatorS == true)
			{
				// Tokens that name no variable are used verbatim as text.
				string left = this.variableLine[2];
				string right = this.variableLine[4];
				// Target order here is VariableLocalreplace, Ingames, Permans,
				// VariableIFLocalreplace, which checks Ingames before Permans, the reverse of
				// ValueControl.
				if (this.VariableLocalreplace.ContainsKey(this.variableLine[0]))
				{
					// Lookups run VariableLocalreplace, Ingames, Permans, VariableIFLocalreplace
					// with no early exit, so the last store holding the name supplies the value.
					// Ingames and Permans text is used as stored, without parsing.
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableLocalreplace[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						left = this.Ingames[this.variableLine[2]];
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						left = this.Permans[this.variableLine[2]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableIFLocalreplace[this.variableLine[2]];
					}
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocalreplace[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						right = this.Ingames[this.variableLine[4]];
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						right = this.Permans[this.variableLine[4]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocalreplace[this.variableLine[4]];
					}
					if (_Operator.Contains(":"))
					{
						// Example: a left token naming a variable that holds "foo" and the literal
						// right token "bar" store "foobar".
						this.VariableLocalreplace[this.variableLine[0]] = left + right;
						return;
					}
				}
				else if (this.Ingames.ContainsKey(this.variableLine[0]))
				{
					// Operand resolution is the same in every target branch; only the dictionary
					// written and the GlobalManager call differ.
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableLocalreplace[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						left = this.Ingames[this.variableLine[2]];
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						left = this.Permans[this.variableLine[2]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableIFLocalreplace[this.variableLine[2]];
					}
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocalreplace[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						right = this.Ingames[this.variableLine[4]];
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						right = this.Permans[this.variableLine[4]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocalreplace[this.variableLine[4]];
					}
					if (_Operator.Contains(":"))
					{
						// After storing, UpdateIngame receives the joined string.
						this.Ingames[this.variableLine[0]] = left + right;
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdateIngame(this.variableLine[0], this.Ingames[this.variableLine[0]]);
						return;
					}
				}
				else if (this.Permans.ContainsKey(this.variableLine[0]))
				{
					// Reached only when the target is not in VariableLocalreplace or Ingames.
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableLocalreplace[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						left = this.Ingames[this.variableLine[2]];
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						left = this.Permans[this.variableLine[2]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableIFLocalreplace[this.variableLine[2]];
					}
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocalreplace[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						right = this.Ingames[this.variableLine[4]];
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						right = this.Permans[this.variableLine[4]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocalreplace[this.variableLine[4]];
					}
					if (_Operator.Contains(":"))
					{
						// The Permans copy is written first and then passed to UpdatePerman.
						this.Permans[this.variableLine[0]] = left + right;
						SingletonMonoBehaviour<GlobalManager>.Instance.UpdatePerman(this.variableLine[0], this.Permans[this.variableLine[0]]);
						return;
					}
				}
				else if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[0]))
				{
					// Last fallback; if the target is in none of the four stores, the method
					// returns without changes.
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableLocalreplace[this.variableLine[2]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[2]))
					{
						left = this.Ingames[this.variableLine[2]];
					}
					if (this.Permans.ContainsKey(this.variableLine[2]))
					{
						left = this.Permans[this.variableLine[2]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[2]))
					{
						left = this.VariableIFLocalreplace[this.variableLine[2]];
					}
					if (this.VariableLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableLocalreplace[this.variableLine[4]];
					}
					if (this.Ingames.ContainsKey(this.variableLine[4]))
					{
						right = this.Ingames[this.variableLine[4]];
					}
					if (this.Permans.ContainsKey(this.variableLine[4]))
					{
						right = this.Permans[this.variableLine[4]];
					}
					if (this.VariableIFLocalreplace.ContainsKey(this.variableLine[4]))
					{
						right = this.VariableIFLocalreplace[this.variableLine[4]];
					}
					if (_Operator.Contains(":"))
					{
						// VariableIFLocalreplace targets are updated locally only.
						this.VariableIFLocalreplace[this.variableLine[0]] = left + right;
						return;
					}
				}
			}
		}
	}
}
