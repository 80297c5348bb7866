namespace CaltaDex
{
    /// <summary>
    /// ギャラリーの閲覧数。How many pictures of one gallery panel have been seen.
    /// </summary>
    public class UiVisualCount
    {
        /// <summary>
        /// Character tab, from 1.
        /// </summary>
        public int countCharaValue;

        /// <summary>
        /// Panel within the character's page, from 1.
        /// </summary>
        public int countViewValue;

        /// <summary>
        /// Number of the panel's pictures seen so far.
        /// </summary>
        public int countViewingValue;

        /// <summary>
        /// Makes the count of one panel.
        /// </summary>
        public UiVisualCount(int charaValue, int viewValue, int viewingValue)
        {
            countCharaValue = charaValue;
            countViewValue = viewValue;
            countViewingValue = viewingValue;
        }
    }
}
