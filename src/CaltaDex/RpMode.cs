namespace CaltaDex
{
    /// <summary>
    /// One row of the replay mode table: a scene of the event gallery.
    /// </summary>
    public class RpMode
    {
        /// <summary>
        /// Id of the scene, kept in the gallery save data.
        /// </summary>
        public int id;

        /// <summary>
        /// Character tab of the gallery, from 1.
        /// </summary>
        public int chara_value;

        /// <summary>
        /// Label the scene starts at; also the id that \RPSET names.
        /// </summary>
        public string label_name;

        /// <summary>
        /// Scenario file that holds the label.
        /// </summary>
        public string file_name;

        /// <summary>
        /// Thumbnail file name under /gis/thumbs/.
        /// </summary>
        public string thumbnail_image;
    }
}
