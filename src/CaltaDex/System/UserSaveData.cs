/*
 * Keeps one static reference each to the user config, the reading-line data, the save/load values
 * and the three gallery reading records, so any code can reach them through the class name. All
 * six start null, and because their setters are private, SetParam is the only way to change them.
 */
using UnityEngine;
using CaltaDex.UI;
using CaltaDex.DataBase;

namespace CaltaDex.System {
    /// <summary>
    /// ユーザーセーブデータクラス
    /// </summary>
    public class UserSaveData {

        /// <summary>
        /// ユーザーコンフィグデータ
        /// </summary>
        public static UserConfigData UserConfig { get; private set; }
        
        /// <summary>
        /// リーディングライン
        /// </summary>
        public static SetReadingLines ReadingLines { get; private set; }
        
        /// <summary>
        /// セーブロードの値
        /// </summary>
        public static SetSaveLoadValue SaveLoadValue { get; private set; }

        /// <summary>
        /// ギャラリーボイジュアル
        /// </summary>
        public static SetGalleryVisualReading GalleryVisualReading { get; private set; }

        /// <summary>
        /// ギャラリーイベント
        /// </summary>
        public static SetGalleryEventReading GalleryEventReading { get; private set; }

        /// <summary>
        /// ギャラリーミュージック
        /// </summary>
        public static SetGalleryMusicReading GalleryMusicReading { get; private set; }
        
        /// <summary>
        /// 引数の値をセット
        /// </summary>
        /// <param name="_userConfigData"></param>
        public static void SetParam(UserConfigData _userConfigData,SetReadingLines _readingLines,SetSaveLoadValue _saveLoadValue,SetGalleryVisualReading _galleryVisualReading,SetGalleryEventReading _galleryEventReading,SetGalleryMusicReading _galleryMusicReading) {
            // All six are replaced together in a single call, so passing null for any argument
            // clears that property.
            UserConfig = _userConfigData;
            ReadingLines = _readingLines;
            SaveLoadValue = _saveLoadValue;
            GalleryVisualReading = _galleryVisualReading;
            GalleryEventReading = _galleryEventReading;
            GalleryMusicReading = _galleryMusicReading;
        }
        
    }

}
