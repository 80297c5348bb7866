/*
 * Creates and holds one instance of each of the ten script command wrappers. Other code reaches
 * them through GameManager.Instance.WrapperManager; for example, TextWindowWrapper calls
 * WaitWrapper and BaseScriptStatus reads SetCommandWrapper's manager. Because the setters are
 * private, only the constructor assigns them, and every caller shares the same instances for the
 * manager's lifetime.
 */
namespace CaltaDex.System
{
    using UnityEngine;

    public class WrapperManager
    {
        public WrapperManager()
        {
            // Auto-properties start null in a new object, so each check passes and every wrapper
            // is created exactly once here.
            if(this.DialogWrapper == null)
            {
                this.DialogWrapper = new DialogWrapper();
            }
            if(this.SoundDataWrapper == null)
            {
                this.SoundDataWrapper = new SoundDataWrapper();
            }
            if(this.GraphicWrapper == null)
            {
                this.GraphicWrapper = new GraphicWrapper();
            }
            if(this.SelectWrapper == null)
            {
                this.SelectWrapper = new SelectWrapper();
            }
            if(this.WaitWrapper == null)
            {
                this.WaitWrapper = new WaitWrapper();
            }
            if(this.ReplayModeWrapper == null)
            {
                this.ReplayModeWrapper = new ReplayModeWrapper();
            }
            if(this.JumpToTitleWrapper == null)
            {
                this.JumpToTitleWrapper = new JumpToTitleWrapper();
            }
            if(this.CharacterIconWrapper == null)
            {
                this.CharacterIconWrapper = new CharacterIconWrapper();
            }
            if(this.SetCommandWrapper == null)
            {
                this.SetCommandWrapper = new SetCommandWrapper();
            }
            if(this.TextWindowWrapper == null)
            {
                this.TextWindowWrapper = new TextWindowWrapper();
            }
            return;
        }

        public DialogWrapper DialogWrapper { get; private set; }

        public WaitWrapper WaitWrapper { get; private set; }

        public SoundDataWrapper SoundDataWrapper { get; private set; }

        public GraphicWrapper GraphicWrapper { get; private set; }

        public SelectWrapper SelectWrapper { get; private set; }

        public ReplayModeWrapper ReplayModeWrapper { get; private set; }

        public JumpToTitleWrapper JumpToTitleWrapper { get; private set; }

        public CharacterIconWrapper CharacterIconWrapper { get; private set; }

        public SetCommandWrapper SetCommandWrapper { get; private set; }

        public TextWindowWrapper TextWindowWrapper { get; private set; }
    }
}
