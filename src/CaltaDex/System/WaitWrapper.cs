/*
 * Passes wait requests to the WaitScriptController found under the GameViewController object.
 * Wait, UserActionWait and StopUserActionWait look the controller up again and store it in wait,
 * which StopWait and WaitCancel then use.
 */
namespace CaltaDex.System
{
    using global::System;
    using UnityEngine;

    public class WaitWrapper
    {
        private WaitScriptController wait = null;

        /// <summary>
        /// Needs an earlier lookup by another method, since wait starts null.
        /// </summary>
        public void StopWait()
        {
            this.wait.StopWait();
            return;
        }

        public void StopUserActionWait()
        {
            GameObject viewController = GameObject.Find("GameViewController");
            // A scene without GameViewController makes this call do nothing.
            if(viewController != null)
            {
                this.wait = viewController.GetComponentInChildren<WaitScriptController>();
                this.wait.StopUsertActionWait();
            }
            return;
        }

        public void UserActionWait(string nextURL)
        {
            GameObject viewController = GameObject.Find("GameViewController");
            this.wait = viewController.GetComponentInChildren<WaitScriptController>();
            // Ends any user-action wait already running before starting the new one.
            this.StopUserActionWait();
            this.wait.UserActionWait(nextURL);
            return;
        }

        public void WaitCancel()
        {
            // A null wait means no lookup has happened yet, so there is nothing to cancel.
            if(this.wait != null)
            {
                this.wait.WaitCancel();
            }
            return;
        }

        public void Wait(int waitTime = 0, WaitScriptController.CancelType cancelType = WaitScriptController.CancelType.AllTypeCancel, Action action = null)
        {
            this.wait = GameObject.Find("GameViewController").GetComponentInChildren<WaitScriptController>();
            this.wait.Wait(waitTime, cancelType, action);
            return;
        }
    }
}
