namespace CaltaDex.System
{
    using global::System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// エラー表示: sits beside the ScriptParser on its object and holds, for the inspector, the
    /// error text of the current script run. The parser shows its own errors in the message text
    /// ("error" for an unknown variable), so only ClearScript is called, when the script
    /// environment is reset.
    /// </summary>
    public class ScriptErrorManager : MonoBehaviour
    {
        [SerializeField]
        private List<string> errorScriptLines = new List<string>();

        /// <summary>
        /// 記録したエラーを破棄する
        /// </summary>
        public void ClearScript()
        {
            this.errorScriptLines.Clear();
        }
    }
}
