namespace CaltaDex
{
    /// <summary>
    /// ミュージックボードの1曲。A track as the music gallery and the BGM player read it, built
    /// by LoadDatabase from a <see cref="BgmMode"/> row.
    /// </summary>
    public class UiMusicList
    {
        /// <summary>
        /// Name of the track, the key the scenario and the player use.
        /// </summary>
        public string bgmName;

        /// <summary>
        /// File name under /sound/bgm/ without extension.
        /// </summary>
        public string bgmFileName;

        /// <summary>
        /// Title shown in the gallery.
        /// </summary>
        public string bgmTitle;

        /// <summary>
        /// Volume of the track in percent.
        /// </summary>
        public int bgmVolumeValue;

        /// <summary>
        /// Loop position in milliseconds.
        /// </summary>
        public int bgmLoopPosition;

        /// <summary>
        /// Whether the track loops from its loop position.
        /// </summary>
        public bool bgmHalfwayLoop;

        /// <summary>
        /// Whether the track has been heard, which opens it in the gallery.
        /// </summary>
        public bool galleryReadingFlag;

        /// <summary>
        /// Takes the track's values from its row; the reading flag starts false.
        /// </summary>
        /// <param name="row">The BGM mode row.</param>
        public UiMusicList(BgmMode row)
        {
            bgmName = row.file_name;
            bgmFileName = row.file_name;
            bgmTitle = row.title;
            bgmVolumeValue = row.volume_value;
            bgmLoopPosition = row.loop_position;
            bgmHalfwayLoop = row.halfway_loop;
            galleryReadingFlag = false;
        }
    }
}
