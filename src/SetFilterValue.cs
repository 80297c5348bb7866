/*
 * Keeps the list of colour filters applied to screens and sprites. RegisterFilterValue creates the
 * list on first use, splits a '|' target, reduces the pieces and passes each one to SetAllocation.
 * SetAllocation clears, replaces or appends entries, and uses AddFilterValue to replace or append
 * by sprite name. ClearFilterValue empties the list, and FilterValueList is null until the first
 * registration.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class SetFilterValue
{
	private List<FilterValue> filterValueList;

	#region プロパティ
	public List<FilterValue> FilterValueList
	{
		get { return filterValueList; }
		set { filterValueList = value; }
	}

	#endregion

	#region メソッド
	/// <summary>
	/// フィルター情報を登録するメソッド
	/// </summary>
	/// <param name="targetScreen">画面種類</param>
	/// <param name="filterName">フィルター名</param>
	/// <param name="colorCode">カラーコード</param>
	/// <param name="alphaValue">α値</param>
	public void RegisterFilterValue(string targetScreen,string filterName,string colorCode,int alphaValue)
	{
		if(FilterValueList==null)
		{
			FilterValueList = new List<FilterValue>();
		}
		// targetScreenの文字列を分割する

		if(isSplitText(targetScreen))
		{
			string[] splitTextList = TextConversion.ConversionSplteText(targetScreen,'|');

			List<string> Filter = splitTextList.ToList();

			// "|"で分割した文字列内に"PosAll"が存在すれば設定
			if(Filter.Contains("PosAll"))
			{
				Filter.Clear();
				Filter.Add("PosAll");
			}
			// "|"で分割した文字列内に"PosBg"と"PosSp"があり、"PosAll"がなければ設定
			if (Filter.Contains("PosBg") && Filter.Contains("PosSp"))
			{
				Filter.Clear();
				Filter.Add("PosAll");
			}
			// "|"で分割した文字列内に"PosSp"があれば"Sp"で始まるスプライト指定を削除
			if(Filter.Contains("PosSp"))
			{
				// Any piece whose first two characters are Sp is treated as a sprite name and
				// removed; PosSp itself starts with Po and stays. Example: ['PosSp', 'SpA', 'SpB']
				// becomes ['PosSp'].
				bool SpCheck = Filter.Any(x => x.Substring(0, 2) == "Sp");
				if (SpCheck == true)
				{
					Filter.RemoveAll(x => x.Substring(0, 2) == "Sp");
				}
			}
			
			// Pieces are applied in order. For example ['SpA', 'PosBg'] passes every reduction
			// step unchanged and yields two entries: PosSp for sprite SpA, and PosBg.
			for (int index = 0; index < Filter.Count; index++)
			{
				SetAllocation(Filter[index], filterName, colorCode, alphaValue);
			}
		}
		else
		{
			SetAllocation(targetScreen, filterName, colorCode, alphaValue);
		}

	}

	/// <summary>
	/// 配列に分割文字列が入っているか判定するメソッド
	/// </summary>
	/// <param name="text"></param>
	/// <returns>配列が複数あればTRUE　なければFALSE</returns>
	public bool isSplitText(string text)
	{
		if (text.Contains("|"))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 分割文字列で配列を分割するメソッド
	/// </summary>
	/// <param name="targetText">分割したい文字列</param>
	/// <param name="targetChar">分割する文字</param>
	/// <returns>分割した文字列の配列</returns>
	public string[] ConversionSplitText(string targetText, char targetChar)
	{
		// Returns null for an empty string instead of an array; a non-empty string without the
		// separator gives a one-element array.
		if (targetText == string.Empty)
		{
			return null;
		}
		string[] TargetCharConversion = targetText.Split(targetChar);

		return TargetCharConversion;
	}

	/// <summary>
	/// 配列を分割する
	/// </summary>
	/// <param name="targetText">配分割した文字列</param>
	/// <param name="filterName">フィルター名</param>
	/// <param name="colorCode">カラーコード</param>
	/// <param name="alphaValue">Αの値</param>
	public void SetAllocation(string targetText, string filterName, string colorCode, int alphaValue)
	{
		
		// targetScreenが"PosAll"ならば PosAllにfilterNameのレイヤーを表示
		if (targetText == "PosAll")
		{
			// PosAllにしたら、PosBgとPosSpを削除
			filterValueList.Clear();
			// The list must already exist, which RegisterFilterValue ensures. Afterwards the list
			// holds exactly one entry, PosAll with SpNon.
			filterValueList.Add(new FilterValue(targetText, "SpNon", filterName, colorCode, alphaValue));
		}
		// targetScreenが"PosBg"ならばPosBgにfilterNameのレイヤーを表示
		else if (targetText == "PosBg")
		{
			//　追加しようとしたらもうすでに入っている場合は要素を置き換える
			AddFilterValue(targetText, "spNon", filterName, colorCode, alphaValue);
		}

		// targetScreenが"PosSp"で
		else if (targetText == "PosSp")
		{
			// PosSpの設定をすべて削除して基本のPosSpに設定
			filterValueList.RemoveAll(x => x.TargetScreen == "PosSp");
			// An existing PosAll entry is not removed here, so PosAll and PosSp entries can exist
			// side by side.
			filterValueList.Add(new FilterValue(targetText, "SpNon", filterName, colorCode, alphaValue));

		}
		// targetScreenが"スプライト名"であれば
		else if (targetText.Contains("Sp"))
		{
			// PosSpにしてfilterNameを入れて表示する
			// 同じスプライト名があれば置き換え、なければ追加する
			string screen = "PosSp";
			// Any other name containing Sp anywhere is treated as a sprite under PosSp; a name
			// matching none of the four branches is ignored without error.
			string spName = targetText;

			AddFilterValue(screen, spName, filterName, colorCode, alphaValue);

		}
	}

	/// <summary>
	/// フィルターのデータを追加するメソッド
	/// </summary>
	/// <param name="targetText">考慮すべき画面名</param>
	/// <param name="spType">スプライト名</param>
	/// <param name="filterName">配色の名前</param>
	/// <param name="colorCode">カラーコード</param>
	/// <param name="alphaValue">α値</param>
	public void AddFilterValue(string targetText, string spType, string filterName, string colorCode, int alphaValue)
	{
		//　追加しようと思ったら実はもうすでに要素があった。
		//　置き換えろ
		bool already = filterValueList.Any(x => { return x.SpType == spType; });
		// Matching is by SpType alone, ignoring TargetScreen, and every matching entry is
		// overwritten in place, so it keeps its list position. Example: with [PosSp/SpA], a call
		// for SpA replaces that entry, while a call for SpB appends a new one.
		if (!already)
		{
			filterValueList.Add(new FilterValue(targetText, spType, filterName, colorCode, alphaValue));

		}
		else
		{
			for (int index = 0; index < FilterValueList.Count; index++)
			{
				if (filterValueList[index].SpType != spType)
				{
					continue;
				}

				FilterValue filterValue = new FilterValue(targetText, spType, filterName, colorCode, alphaValue);

				filterValueList[index] = filterValue;
			}
		}
	}

	/// <summary>
	/// ClearFilterコマンドが呼ばれたらフィルターの値を削除する
	/// </summary>
	public void ClearFilterValue()
	{
		// Accepts a list that was never created; after an actual clear, the list is empty rather
		// than null.
		if (filterValueList == null)
		{
			return;
		}
		filterValueList.Clear();
	}

	#endregion
}
