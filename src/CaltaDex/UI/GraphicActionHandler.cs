using System.Collections.Generic;
using System.Linq;

namespace CaltaDex.UI
{
    /// <summary>
    /// Holds the list of on-screen graphic objects (GraphicManager) for the script's graphic
    /// commands, and how long the graphic actions started since the last message take, so the
    /// script can wait for them. GraphicWrapper reaches it as its graphicController.
    /// </summary>
    public class GraphicActionHandler
    {
        /// <summary>
        /// 待ち時間を持つ演出の種類
        /// </summary>
        public enum ActionType
        {
            Display,
            Move
        }

        private static GraphicActionHandler myInstance = null;

        /// <summary>
        /// 演出ごとの待ち時間(秒)
        /// </summary>
        private Dictionary<ActionType, float> waitTimeDictionary = new Dictionary<ActionType, float>();

        /// <summary>
        /// 表示中のグラフィックオブジェクト管理。GraphicWrapper.Initializeが作る
        /// </summary>
        public GraphicObjectManager GraphicManager { get; set; }

        public static GraphicActionHandler GetInstance()
        {
            if (myInstance == null)
            {
                myInstance = new GraphicActionHandler();
            }
            return myInstance;
        }

        /// <summary>
        /// Records an action's time; the longer of this and the time already recorded is kept.
        /// </summary>
        public void SetWaitTime(ActionType actionType, float waitTime)
        {
            if (waitTimeDictionary.ContainsKey(actionType) && waitTimeDictionary[actionType] >= waitTime)
            {
                return;
            }
            waitTimeDictionary[actionType] = waitTime;
        }

        /// <summary>
        /// The longest recorded time in seconds, 0 when nothing was recorded.
        /// </summary>
        public float GetWaitTime()
        {
            if (waitTimeDictionary.Count == 0)
            {
                return 0;
            }
            return waitTimeDictionary.Values.Max();
        }

        /// <summary>
        /// 全ての待ち時間を初期化
        /// </summary>
        public void InitializeAllWaitTime()
        {
            waitTimeDictionary.Clear();
        }
    }
}
