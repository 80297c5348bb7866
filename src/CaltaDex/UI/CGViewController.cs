/*
 * Gallery CG view. On setup it finds the twenty thumbnail panels named Panel/ThumbnailPanel0 to
 * 19, sets each one up with the same UI name and keeps them in panelList.
 */
using System.Collections.Generic;

namespace CaltaDex.UI
{
    public class CGViewController : UIBaseObjectController
    {
        const int PanelMax = 20;

        public List<GalleryPanelBase> panelList { get; private set; }

        public override void SetupComponent(string imageUIName)
        {

            base.SetupComponent(imageUIName);

            panelList = new List<GalleryPanelBase>();

            for (int i = 0; i < PanelMax; i++)
            {
                string num = i.ToString();
                GalleryPanelBase tempPanelComponent
                   = transform.Find("Panel/ThumbnailPanel" + num).GetComponent<GalleryPanelBase>();

                tempPanelComponent.SetupComponent(imageUIName);

                panelList.Add(tempPanelComponent);
            }
        }

        /// <summary>
        /// Needs SetupComponent first, which creates panelList; resets every panel with an empty
        /// name.
        /// </summary>
        public void Initialize()
        {
            foreach (var panel in panelList)
            {
                panel.SetupComponent(string.Empty);
            }
        }

    }
}
