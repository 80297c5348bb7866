namespace CaltaDex.AdvSystem
{
    /// <summary>
    /// セーブデータから再開するシーンの種類
    /// </summary>
    public class AdvSaveSceneManager
    {
        public enum SceneLoadType
        {
            /// <summary>
            /// ノベル (メッセージ) シーン: 0, the value TitleController's Continue resumes on
            /// </summary>
            TYPE_NOVELSECENE,
        }
    }
}
