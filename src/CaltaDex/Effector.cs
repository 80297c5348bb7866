namespace CaltaDex
{
    /// <summary>
    /// One row of the effector table: a sound effect that the scenario names.
    /// </summary>
    public class Effector
    {
        /// <summary>
        /// Effect name as the scenario writes it.
        /// </summary>
        public string name;

        /// <summary>
        /// Audio mixer group that applies the effect.
        /// </summary>
        public string file_name;
    }
}
