namespace CaltaDex.System
{
    using CaltaDex.AdvSystem;

    /// <summary>
    /// Leaves the scenario for the title screen (\JUMPTOTITLE). The caller has already cleared the
    /// text, sound, graphics and menu.
    /// </summary>
    public class JumpToTitleWrapper
    {
        public void JumpTitle()
        {
            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TitleSceneController(), SceneManager.FadeType.Black);
            return;
        }
    }
}
