namespace CaltaDex
{
    /// <summary>
    /// One row of the root path table: a folder that other rows name by id.
    /// </summary>
    public class Root_path
    {
        /// <summary>
        /// Id of the folder.
        /// </summary>
        public int id;

        /// <summary>
        /// Folder under StreamingAssets, such as "/gis/stand/aoi/".
        /// </summary>
        public string root_path;
    }
}
