/*
 * Shows hover help for other controls in one TextMeshPro label: listeners on the enter and exit
 * events of buttons, toggle buttons and sliders write a help string into that label.
 * SetupComponent must run first, because it finds the label and clears ExitText. The
 * SetEnterShowText and SetExitShowText overloads only add listeners and never remove them.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace CaltaDex.UI
{
    public class HelpWindowText : UIBaseObjectController
    {
        public TextMeshProUGUI helpWindowText { get; private set; }
        public string ExitText { get; set; }

        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);
            // ExitText is cleared here, so a shared exit message must be assigned after setup and
            // before the SetEnterShowText calls it should affect.
            ExitText = null;
            helpWindowText = this.transform.Find("HelpWindowText").GetComponent<TextMeshProUGUI>();
        }

        public void SetShowText(string text)
        {
            helpWindowText.text = text;
        }

        public void SetEnterShowText(string text, ButtonController obj)
        {
            obj.onEnter.AddListener(() => helpWindowText.text = text);

            // The null check runs at registration time, but the non-null branch reads ExitText
            // only when the exit event fires, so later changes to ExitText reach controls
            // registered while it was set.
            if (ExitText == null)
            {
                obj.onExit.AddListener(() => helpWindowText.text = text);
            }
            else
            {
                obj.onExit.AddListener(() => helpWindowText.text = ExitText);
            }
        }

        public void SetEnterShowText(string text, ToggleButtonController obj)
        {
            obj.onEnter.AddListener(() => helpWindowText.text = text);

            if (ExitText == null)
            {
                obj.onExit.AddListener(() => helpWindowText.text = text);
            }
            else
            {
                obj.onExit.AddListener(() => helpWindowText.text = ExitText);
            }
        }

        public void SetEnterShowText(string text, SliderController obj)
        {
            obj.onEnter.AddListener(() => helpWindowText.text = text);

            if (ExitText == null)
            {
                obj.onExit.AddListener(() => helpWindowText.text = text);
            }
            else
            {
                obj.onExit.AddListener(() => helpWindowText.text = ExitText);
            }
        }

        public void SetExitShowText(string text, ButtonController obj)
        {
            obj.onExit.AddListener(() => helpWindowText.text = text);
        }

        public void SetExitShowText(string text, ToggleButtonController obj)
        {
            obj.onExit.AddListener(() => helpWindowText.text = text);
        }

        public void SetExitShowText(string text, SliderController obj)
        {
            obj.onExit.AddListener(() => helpWindowText.text = text);
        }
    }
}
