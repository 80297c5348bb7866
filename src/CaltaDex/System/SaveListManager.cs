using CaltaDex.AdvSystem;

namespace CaltaDex.System
{
    /// <summary>
    /// セーブしたシーンの情報
    /// </summary>
    public class SaveListManager
    {
        /// <summary>
        /// ロード時に再開するシーン (AdvSaveSceneManager.SceneLoadType の値)
        /// </summary>
        public int loadSceneType = (int)AdvSaveSceneManager.SceneLoadType.TYPE_NOVELSECENE;
    }
}
