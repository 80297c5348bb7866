namespace CaltaDex
{
    /// <summary>
    /// One row of the ini setting table: the default of one user setting.
    /// </summary>
    public class IniSetting
    {
        /// <summary>
        /// Task name, the key of the row.
        /// </summary>
        public string task_name;

        /// <summary>
        /// Group of the setting, such as "text", "system", "sound" or "voice".
        /// </summary>
        public string task_group;

        /// <summary>
        /// On/off default of the setting.
        /// </summary>
        public bool inisetflag;

        /// <summary>
        /// Value default of the setting, kept as text.
        /// </summary>
        public string inisetvalue;
    }
}
