/*
 * Bundles the user config, the read-line record, the save slot information and the CG, event and
 * music gallery read records into one object, filled once through the constructor.
 */
namespace CaltaDex.System
{
    /// <summary>
    /// ユーザーセーブデータ (UserSaveData.dat): the data shared by every save slot, the values
    /// UserSaveData holds.
    /// </summary>
    public class PackUserSaveData
    {
        /// <summary>ユーザーコンフィグデータ</summary>
        public UserConfigData userConfigData;

        /// <summary>既読情報</summary>
        public SetReadingLines ReadingLines { get; private set; }

        /// <summary>セーブスロットの情報</summary>
        public SetSaveLoadValue SaveLoadValue { get; private set; }

        /// <summary>ギャラリー (CG) の既読</summary>
        public SetGalleryVisualReading GalleryVisualReading { get; private set; }

        /// <summary>ギャラリー (イベント) の既読</summary>
        public SetGalleryEventReading GalleryEventReading { get; private set; }

        /// <summary>ギャラリー (音楽) の既読</summary>
        public SetGalleryMusicReading GalleryMusicReading { get; private set; }

        /// <summary>
        /// No argument is checked, so a null passed here stays null in the matching member.
        /// </summary>
        public PackUserSaveData(UserConfigData userConfigData, SetReadingLines readingLines, SetSaveLoadValue saveLoadValue, SetGalleryVisualReading galleryVisualReading, SetGalleryEventReading galleryEventReading, SetGalleryMusicReading galleryMusicReading)
        {
            // Only userConfigData is a public field and can be replaced later; the five properties
            // below have private setters, so this constructor is the only place they are set.
            this.userConfigData = userConfigData;
            this.ReadingLines = readingLines;
            this.SaveLoadValue = saveLoadValue;
            this.GalleryVisualReading = galleryVisualReading;
            this.GalleryEventReading = galleryEventReading;
            this.GalleryMusicReading = galleryMusicReading;
        }
    }
}
