/*
 * Abstract base for the config screen panels: each subclass provides Initialize, ChangeParameter
 * and ResetParameter, and they share the config/ asset folder and the count of ten front UI
 * images.
 */
using CaltaDex.System;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    public abstract class ConfigBase : MonoBehaviour
    {
        //*****************************************************************
        /// <summary>
        /// コンフィグ画面以下の親クラス
        /// </summary>
        //*****************************************************************

        public const string LastDirectryName = "config/";

        //CGやテキスト表示窓などの前面UIイメージ数
        public const int ConfigImageMax = 10;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// パラメータ変更
        /// </summary>
        public abstract void ChangeParameter();

        /// <summary>
        /// パラメータリセット
        /// </summary>
        public abstract void ResetParameter();

    }
}
