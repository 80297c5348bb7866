using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// 透明度の変更を扱うクラス
    /// </summary>
    public class AlphaFader
    {
        /// <summary> アルファの最大値 </summary>
        private const float MaxAlpha = 1.0f;
        /// <summary> アルファの最小値 </summary>
        private const float MinAlpha = 0.0f;

        /// <summary>
        /// テキストフェードイン
        /// </summary>
        /// <param name="text">対象</param>
        /// <param name="alphaTime">時間</param>
        public void FadeInText(TextMeshProUGUI text, float alphaTime)
        {
            // The alpha is reset to 0 first so the fade always starts fully transparent, whatever
            // the current alpha is.
            text.color = SetAlpha(text.color, MinAlpha);
            // The tween is started but not returned, so callers cannot wait for it or stop it; the
            // Sequence variants return it.
            var media = ToAlphaText(text, MaxAlpha, alphaTime);
        }

        /// <summary>
        /// テキストフェードイン
        /// </summary>
        /// <param name="text">対象</param>
        /// <param name="alphaTime">時間</param>
        public Tween SequenceFadeInText(TextMeshProUGUI text, float alphaTime)
        {
            text.color = SetAlpha(text.color, MinAlpha);
            var item = ToAlphaText(text, MaxAlpha, alphaTime);
            return item;
        }

        /// <summary>
        /// イメージフェードアウト
        /// </summary>
        /// <param name="image">対象</param>
        /// <param name="alphaTime">時間</param>
        public void FadeOutImage(Image image, float alphaTime)
        {
            // Alpha is forced to 1 first, so a half-faded image jumps back to fully visible before
            // fading out.
            image.color = SetAlpha(image.color, MaxAlpha);
            var media = ToAlphaImage(image, MinAlpha, alphaTime);
        }

        /// <summary>
        /// イメージフェードアウト
        /// </summary>
        /// <param name="image">対象</param>
        /// <param name="alphaTime">時間</param>
        public Tween SequenceFadeOutImage(Image image, float alphaTime)
        {
            image.color = SetAlpha(image.color, MaxAlpha);
            var media = ToAlphaImage(image, MinAlpha, alphaTime);
            return media;
        }

        /// <summary>
        /// テキストフェードアウト
        /// </summary>
        /// <param name="text">対象</param>
        /// <param name="alphaTime">時間</param>
        public void FadeOutText(TextMeshProUGUI text, float alphaTime)
        {
            text.color = SetAlpha(text.color, MaxAlpha);
            var media = ToAlphaText(text, MinAlpha, alphaTime);
        }

        /// <summary>
        /// テキストフェードアウト
        /// </summary>
        /// <param name="text">対象</param>
        /// <param name="alphaTime">時間</param>
        public Tween SequenceFadeOutText(TextMeshProUGUI text, float alphaTime)
        {
            text.color = SetAlpha(text.color, MaxAlpha);
            var item = ToAlphaText(text, MinAlpha, alphaTime);
            return item;
        }

        /// <summary>
        /// アルファ値をセット
        /// </summary>
        /// <param name="myColor">変更する色</param>
        /// <param name="alpha">α値</param>
        /// <returns>アルファ値設定後の色</returns>
        public Color SetAlpha(Color myColor, float alpha)
        {
            // Only alpha changes; the red, green and blue values are kept.
            myColor = new Color(myColor.r, myColor.g, myColor.b, alpha);
            return myColor;
        }

        /// <summary>
        /// イメージ αフェード
        /// </summary>
        /// <param name="myImage"></param>
        /// <param name="alphaValue"></param>
        /// <param name="endTime"></param>
        public Tween ToAlphaImage(Image myImage, float alphaValue, float endTime)
        {
            // The tween reads and writes the color through the getter and setter, so it works on
            // the live Image color and keeps RGB.
            var result = DOTween.ToAlpha(() => myImage.color, color => myImage.color = color, alphaValue, endTime);
            return result;
        }

        /// <summary>
        /// テキスト αフェード
        /// </summary>
        /// <param name="myText"></param>
        /// <param name="alphaValue"></param>
        /// <param name="endTime"></param>
        public Tween ToAlphaText(TextMeshProUGUI myText, float alphaValue, float endTime)
        {
            var result = DOTween.ToAlpha(() => myText.color, color => myText.color = color, alphaValue, endTime);
            return result;
        }
    }
}
