namespace CaltaDex
{
    /// <summary>
    /// テスト再生用ボイス。One test voice of a voice group.
    /// </summary>
    public class UiVoiceTest
    {
        /// <summary>
        /// Voice group, from 1.
        /// </summary>
        public int voiceGroupValue;

        /// <summary>
        /// Folder of the voice file under StreamingAssets.
        /// </summary>
        public string voiceRootPath;

        /// <summary>
        /// Voice file name without extension, such as "aoi_0012".
        /// </summary>
        public string voiceFileName;

        /// <summary>
        /// Makes one test voice.
        /// </summary>
        /// <param name="groupValue">Voice group.</param>
        /// <param name="rootPath">Folder of the voice file.</param>
        /// <param name="fileName">Voice file name.</param>
        public UiVoiceTest(int groupValue, string rootPath, string fileName)
        {
            voiceGroupValue = groupValue;
            voiceRootPath = rootPath;
            voiceFileName = fileName;
        }
    }
}
