/*
 * Takes a full-screen screenshot as PNG bytes through a coroutine on one shared instance, and
 * keeps the bytes until the next Capture or Clear. Callers start Capture, then read
 * GetScreenShotData after the frame has finished rendering.
 */
using System.Collections;
using UnityEngine;

namespace CaltaDex.System
{
    /// <summary>
    /// スクリーンショット撮影コンポーネント
    /// </summary>
    public class ScreenshotCapture
    {
        /// <summary>
        /// スクリーンショットのバイナリ情報
        /// </summary>
        private byte[] binData = null;

        /// <summary>
        /// 手動でバイナリ生成したか
        /// </summary>
        private bool isCreate = false;

        /// <summary>
        /// 撮影コルーチン
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// 生成シングルトン
        /// </summary>
        private static ScreenshotCapture instance = new ScreenshotCapture();
        public static ScreenshotCapture Instance
        {
            get { return instance; }
        }

        public ScreenshotCapture()
        {
        }

        /// <summary>
        /// 撮影を行う
        /// </summary>
        public void Capture()
        {
            // Clear drops the previous bytes and stops any capture still running, so only the
            // newest request can fill binData.
            Clear();
            coroutine = null;
            IEnumerator coroutine_ = Capture_Coroutine();
            coroutine = CoroutineHandler.StartStaticCoroutine(coroutine_);
        }

        /// <summary>
        /// スクリーンショットを撮影するコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator Capture_Coroutine()
        {
            // Screen pixels can be read only after the frame has been rendered, so the copy waits
            // for the end of the frame.
            yield return new WaitForEndOfFrame();

            Texture2D texture = new Texture2D(
                Screen.width,
                Screen.height,
                TextureFormat.ARGB32,
                false);

            texture.ReadPixels(
                new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply(false);

            // byte[]に変換
            binData = texture.EncodeToPNG();
            // The texture is destroyed right after encoding, because the PNG bytes are all that is
            // kept.
            UnityEngine.Object.Destroy(texture);

            yield return new WaitForSeconds(0.1f);
            texture = null;
        }
        /// <summary>
        /// スクリーンショットのバイナリ情報を取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetScreenShotData()
        {
            return this.binData;
        }

        /// <summary>
        /// 情報クリア
        /// </summary>
        public void Clear()
        {
            this.binData = null;
            if (coroutine != null)
            {
                CoroutineHandler.StopStaticCoroutine(coroutine);
            }
        }

    }
}
