/*
 * Tracks whether replay mode is on and handles its start and end. ReplaySet marks the named replay
 * label's entry as read in the gallery but leaves the flag unchanged. ReplayEnd clears the flag
 * and switches to the title scene with a black fade. The getter and setter read and write that
 * flag.
 */
using CaltaDex;
using CaltaDex.AdvSystem;

public class ReplayMode
{
    private bool isReplayMode;

    /// <summary>
    /// 開始時のセット
    /// </summary>
    /// <param name="labelName"></param>
    public void ReplaySet(string labelName)
    {
        var dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;

        var replayLabelEvent = dataBase.GetReplayMode(labelName);

        // Labels with no replay entry are ignored.
        if (replayLabelEvent == null)
        {
            return;
        }

        if (!replayLabelEvent.galleryReadingFlag)
        {
            replayLabelEvent.galleryReadingFlag = true;
        }
    }


    /// <summary>
    /// 終了時の呼び出し
    /// </summary>
    public void ReplayEnd()
    {
        isReplayMode = false;

        var advsceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
        advsceneManager.SetScene(new TitleSceneController(), SceneManager.FadeType.Black);
    }

    /// <summary>
    /// リプレイモードの取得
    /// </summary>
    /// <returns></returns>
    public bool GetReplayMode()
    {
        return this.isReplayMode;
    }

    /// <summary>
    /// リプレイモードのセット
    /// </summary>
    /// <param name="isValue"></param>
    public void SetReplayMode(bool isValue)
    {
        this.isReplayMode = isValue;
    }
}
