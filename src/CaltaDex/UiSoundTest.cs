namespace CaltaDex
{
    /// <summary>
    /// One row of the sound test table: a sound the sound test offers.
    /// </summary>
    public class UiSoundTest
    {
        /// <summary>
        /// Kind of the sound.
        /// </summary>
        public SoundTableType type;

        /// <summary>
        /// Sample set the sound belongs to; the test asks for set 1 unless told otherwise.
        /// </summary>
        public int sampleValue;
    }
}
