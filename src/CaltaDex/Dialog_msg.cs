namespace CaltaDex
{
    /// <summary>
    /// One row of the dialog message table: the text and buttons of one dialog or notice.
    /// </summary>
    public class Dialog_msg
    {
        /// <summary>
        /// Task name, the key of the row.
        /// </summary>
        public string task_name;

        /// <summary>
        /// Message shown in the dialog.
        /// </summary>
        public string message;

        /// <summary>
        /// Button set, such as "DialogOK" or "DialogYesNo".
        /// </summary>
        public string button_type;
    }
}
