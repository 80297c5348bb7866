namespace CaltaDex
{
    /// <summary>
    /// One row of the chara data table: a standing picture of a character.
    /// </summary>
    public class CharaData
    {
        /// <summary>
        /// Character name, as in <see cref="Avgchar.name"/>.
        /// </summary>
        public string name;

        /// <summary>
        /// Stand name the scenario uses for the picture.
        /// </summary>
        public string stand_name;

        /// <summary>
        /// Root path id of the folder that holds the picture's face panel parts.
        /// </summary>
        public int face_path;
    }
}
