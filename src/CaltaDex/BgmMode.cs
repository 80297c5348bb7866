namespace CaltaDex
{
    /// <summary>
    /// One row of the BGM mode table: a track of the music gallery.
    /// </summary>
    public class BgmMode
    {
        /// <summary>
        /// Id of the track, kept in the gallery save data.
        /// </summary>
        public int id;

        /// <summary>
        /// Row number of the track in the gallery, from 1.
        /// </summary>
        public int button_index;

        /// <summary>
        /// File name under /sound/bgm/ without extension; also the name the scenario uses.
        /// </summary>
        public string file_name;

        /// <summary>
        /// Title shown in the gallery.
        /// </summary>
        public string title;

        /// <summary>
        /// Volume of the track in percent.
        /// </summary>
        public int volume_value;

        /// <summary>
        /// Loop position in milliseconds.
        /// </summary>
        public int loop_position;

        /// <summary>
        /// Whether the track loops from its loop position.
        /// </summary>
        public bool halfway_loop;

        /// <summary>
        /// 1 for the title screen's track, 0 otherwise.
        /// </summary>
        public int title_call;
    }
}
