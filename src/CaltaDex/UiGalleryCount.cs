namespace CaltaDex
{
    /// <summary>
    /// ギャラリー解放数カウント。The number of entries of each gallery.
    /// </summary>
    public class UiGalleryCount
    {
        /// <summary>
        /// Gallery that a count belongs to; the index into <see cref="countAllValue"/>.
        /// </summary>
        public enum CountType
        {
            Visual,
            Event,
            Music,
        }

        /// <summary>
        /// Number of entries of each gallery, indexed by <see cref="CountType"/>.
        /// </summary>
        public int[] countAllValue = new int[3];
    }
}
