using CaltaDex.AdvSystem;
using UnityEngine;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.UI
{
	/// <summary>
	/// バックログ情報を管理するクラス
	/// </summary>
	public class BacklogManager
	{
	}
}
