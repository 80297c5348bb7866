namespace CaltaDex
{
    /// <summary>
    /// One row of the character table: a speaker of the scenario.
    /// </summary>
    public class Avgchar
    {
        /// <summary>
        /// Name as the scenario writes it.
        /// </summary>
        public string name;

        /// <summary>
        /// Name as it is shown and logged.
        /// </summary>
        public string show_name;

        /// <summary>
        /// Voice group, the same number as the voice settings use (from 1).
        /// </summary>
        public int group_id;

        /// <summary>
        /// Prefix of the character's voice file names, such as "aoi_".
        /// </summary>
        public string identity_value;

        /// <summary>
        /// Root path id of the voice folder.
        /// </summary>
        public int voice_path;

        /// <summary>
        /// Root path id of the standing picture folder; 0 when the character has none.
        /// </summary>
        public int stand_path;

        /// <summary>
        /// Colour of the name, such as "#FFFFFF".
        /// </summary>
        public string text_color;

        /// <summary>
        /// Icon shown beside the character's lines in the backlog.
        /// </summary>
        public string backlog_image;
    }
}
