namespace CaltaDex
{
    /// <summary>
    /// One row of the easing table: an easing name that the scenario may write.
    /// </summary>
    public class Easing
    {
        /// <summary>
        /// Easing name, such as "LINEAR".
        /// </summary>
        public string easingName;
    }
}
