namespace CaltaDex
{
    /// <summary>
    /// One row of the uigis table: the layout of one UI task as it is stored. LoadDatabase turns
    /// each row into a <see cref="UiDataSourse"/> under the same task name.
    /// </summary>
    public class Uigis
    {
        /// <summary>
        /// Task name, the key of the row.
        /// </summary>
        public string task_name;

        /// <summary>
        /// Image base name, read under the screen's folder.
        /// </summary>
        public string module_name;

        /// <summary>
        /// Display position x.
        /// </summary>
        public float disp_x;

        /// <summary>
        /// Display position y.
        /// </summary>
        public float disp_y;

        /// <summary>
        /// Area width.
        /// </summary>
        public int areawidth;

        /// <summary>
        /// Area height.
        /// </summary>
        public int areaheight;

        /// <summary>
        /// Whether the object is shown.
        /// </summary>
        public bool visible;

        /// <summary>
        /// Whether the object starts enabled.
        /// </summary>
        public bool enabled;

        /// <summary>
        /// Help text shown for the object.
        /// </summary>
        public string helptext = "";

        /// <summary>
        /// Colour code such as "0xffffff".
        /// </summary>
        public string hpaddress = "";

        /// <summary>
        /// Initial value.
        /// </summary>
        public int initial_value;

        /// <summary>
        /// Initial position x.
        /// </summary>
        public float initial_x;

        /// <summary>
        /// Initial position y.
        /// </summary>
        public float initial_y;

        /// <summary>
        /// Initial position z.
        /// </summary>
        public float initial_z;

        /// <summary>
        /// Maximum value.
        /// </summary>
        public int max_value;

        /// <summary>
        /// Minimum value.
        /// </summary>
        public int min_value;

        /// <summary>
        /// System sound file played on a click.
        /// </summary>
        public string snd_click = "";

        /// <summary>
        /// System sound file played when the cursor enters.
        /// </summary>
        public string snd_cursor = "";

        /// <summary>
        /// Voice group, from 1; -1 marks a row without one.
        /// </summary>
        public int group_id;

        /// <summary>
        /// Number of the group's first test voice; 0 when the row has no test voices.
        /// </summary>
        public int sample_number;

        /// <summary>
        /// How many test voices the group has.
        /// </summary>
        public int sample_value;
    }
}
