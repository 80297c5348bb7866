namespace CaltaDex
{
    /// <summary>
    /// One row of the sound effect table.
    /// </summary>
    public class SoundEffect
    {
        /// <summary>
        /// Name of the sound effect.
        /// </summary>
        public string name;

        /// <summary>
        /// File name under /sound/se/ without extension.
        /// </summary>
        public string file_name;

        /// <summary>
        /// Volume in percent.
        /// </summary>
        public int volume_value;
    }
}
