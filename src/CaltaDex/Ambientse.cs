namespace CaltaDex
{
    /// <summary>
    /// One row of the ambient sound table.
    /// </summary>
    public class Ambientse
    {
        /// <summary>
        /// File name of the ambient sound without extension; the key of the row.
        /// </summary>
        public string file_name;
    }
}
