namespace CaltaDex
{
    /// <summary>
    /// One row of the background table.
    /// </summary>
    public class BackGround
    {
        /// <summary>
        /// Background name as the scenario writes it; also its image file name.
        /// </summary>
        public string name;

        /// <summary>
        /// Root path id of the folder that holds the image.
        /// </summary>
        public int bg_path;

        /// <summary>
        /// Ambient sound played with the background; empty for none.
        /// </summary>
        public string envsound_name = "";

        /// <summary>
        /// Colour multiplied over the standing pictures; none when absent.
        /// </summary>
        public string color_filter;
    }
}
