namespace CaltaDex
{
    /// <summary>
    /// One row of the system sound table: a sound the screens play for cursor and clicks.
    /// </summary>
    public class System_SE
    {
        /// <summary>
        /// File name of the system sound without extension; the key of the row.
        /// </summary>
        public string file_name;
    }
}
