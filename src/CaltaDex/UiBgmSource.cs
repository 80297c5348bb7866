namespace CaltaDex
{
    /// <summary>
    /// ループ再生用のBGM。A track that a screen loops by itself, built by LoadDatabase from a
    /// <see cref="BgmMode"/> row.
    /// </summary>
    public class UiBgmSource
    {
        /// <summary>
        /// File name under /sound/bgm/ without extension.
        /// </summary>
        public string bgmfilename;

        /// <summary>
        /// Whether this is the title screen's track.
        /// </summary>
        public bool bgmistiltecall;

        /// <summary>
        /// Loop position in milliseconds.
        /// </summary>
        public int bgmloopposition;

        /// <summary>
        /// Takes the track's values from its row.
        /// </summary>
        /// <param name="row">The BGM mode row.</param>
        public UiBgmSource(BgmMode row)
        {
            bgmfilename = row.file_name;
            bgmistiltecall = row.title_call == 1;
            bgmloopposition = row.loop_position;
        }
    }
}
