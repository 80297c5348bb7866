namespace CaltaDex
{
    /// <summary>
    /// One row of the CG mode table: an event picture of the visual gallery.
    /// </summary>
    public class CgMode
    {
        /// <summary>
        /// Id of the picture, kept in the gallery save data.
        /// </summary>
        public int id;

        /// <summary>
        /// Character tab of the gallery, from 1.
        /// </summary>
        public int chara_value;

        /// <summary>
        /// Panel within the character's page, from 1; pictures of one panel are shown in turn.
        /// </summary>
        public int view_value;

        /// <summary>
        /// Image name as the scenario writes it; also its file name.
        /// </summary>
        public string image_name;

        /// <summary>
        /// Thumbnail file name under /gis/thumbs/.
        /// </summary>
        public string thumbnail_image;

        /// <summary>
        /// Root path id of the folder that holds the image.
        /// </summary>
        public int cg_path;
    }
}
