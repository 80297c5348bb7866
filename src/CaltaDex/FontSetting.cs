namespace CaltaDex
{
    /// <summary>
    /// One row of the font setting table: how the text of one UI task is drawn.
    /// </summary>
    public class FontSetting
    {
        /// <summary>
        /// Task name, the key of the row.
        /// </summary>
        public string task_name;

        /// <summary>
        /// Font asset name under Resources/FontAssets.
        /// </summary>
        public string fontaset;

        /// <summary>
        /// Material preset name under Resources/FontAssets.
        /// </summary>
        public string materialpreset;

        /// <summary>
        /// Font size.
        /// </summary>
        public float fontsize;

        /// <summary>
        /// Text colour, such as "#FFFFFF".
        /// </summary>
        public string fontcolor;

        /// <summary>
        /// Colour when off; empty when the text has no states.
        /// </summary>
        public string fontcolor_off = "";

        /// <summary>
        /// Colour when on, also used for text already read; empty when none.
        /// </summary>
        public string fontcolor_on = "";

        /// <summary>
        /// Colour under the cursor; empty when none.
        /// </summary>
        public string fontcolor_over = "";

        /// <summary>
        /// Character spacing.
        /// </summary>
        public float space_char;

        /// <summary>
        /// Paragraph spacing.
        /// </summary>
        public float space_par;

        /// <summary>
        /// Horizontal alignment bits in hexadecimal, such as "1" (left) or "2" (centre).
        /// </summary>
        public string alignment_side;

        /// <summary>
        /// Vertical alignment bits in hexadecimal, such as "100" (top) or "200" (middle).
        /// </summary>
        public string alignment_length;
    }
}
