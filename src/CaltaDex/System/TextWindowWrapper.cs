/*
 * Carries out script commands for the message window and its text, fetching the current
 * controllers from AdventureController on each call. Clearing text fades it out and then starts a
 * wait of the same length, with AllTypeCancel, through the shared WaitWrapper.
 */
namespace CaltaDex.System
{
    using UnityEngine;

    public class TextWindowWrapper
    {
        /// <summary>
        /// Holds the last controller fetched; each call fetches it again rather than relying on an
        /// earlier value.
        /// </summary>
        private CaltaDex.UI.MessageWindowController messageWindowController = null;
        private CaltaDex.UI.MessageTextController messageTextController = null;

        public void MessageChange(string flameValue, CaltaDex.UI.MessageWindowController.DispValue dispValue, int fadeTime)
        {
            return;
        }

        public void MessageClear(int fadeTime)
        {
            this.messageTextController = CaltaDex.UI.AdventureController.GetMessageText();
            this.messageTextController.FadeOutMessage(fadeTime);
            // Waiting for the fade time holds the script until the fade-out has had time to
            // finish.
            GameManager.Instance.WrapperManager.WaitWrapper.Wait(fadeTime, WaitScriptController.CancelType.AllTypeCancel, null);
            return;
        }

        public void MessagePosition(int xPos, int yPos)
        {
            this.messageTextController = CaltaDex.UI.AdventureController.GetMessageText();
            this.messageTextController.SetPosition(xPos, yPos);
            return;
        }

        public void ShowMessageWindow(CaltaDex.UI.MessageWindowController.DispValue dispValue, int fadeTime)
        {
            this.messageWindowController = CaltaDex.UI.AdventureController.GetMessageWindow();
            this.messageWindowController.Show(dispValue, fadeTime);
            CaltaDex.UI.MessageTextController textController = CaltaDex.UI.AdventureController.GetMessageText();
            // Show fades the text in along with the window; every other DispValue fades it out.
            if(dispValue == CaltaDex.UI.MessageWindowController.DispValue.Show)
            {
                textController.FadeInMessage(fadeTime);
            }
            else
            {
                textController.FadeOutMessage(fadeTime);
            }
        }
    }
}
