/*
 * Drives one thumbnail panel in a gallery screen. SetupComponent must run first: it finds the
 * BackGround button, the thumbnail image and the NumberText child. It then wires hover and click
 * handlers that reorder, highlight and select the button and mark the panel active. One
 * SetPanelData overload fills a visual gallery panel with a thumbnail and a released-of-total
 * count, and the other fills a single-image event panel. Both place the thumbnail from DB
 * positions, set up the button and its sounds, and hide the content of a locked panel.
 */
namespace CaltaDex.UI
{
    using CaltaDex;
    using CaltaDex.System;
    using global::System.IO;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class GalleryPanelBase : UIBaseObjectController
    {
        public UnityEvent onPanelClick = new UnityEvent();
        protected ButtonController panelButton;
        protected ImageController screenShotImage;
        protected ImageController previewFrameImage;
        protected TextMeshProUGUI numberText;
        /// <summary>
        /// Set true by a click; other code reads or clears it through GetActive and SetActive.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Folder passed to UISetupFromDB when the panel button is configured.
        /// </summary>
        private const string LastDirectoryName = "extra/";

        public GalleryPanelBase()
        {
            // A new panel starts locked, with zero counts.
            this.isRelease = false;
            this.GalleryNum = 0;
            this.ReleaseGallery = 0;
            return;
        }

        public void AddPanelPage()
        {
            this.CurrentGalleryPage += 1;
            return;
        }

        /// <summary>
        /// Plays the click sound listed in the UI record for buttonUigisStr on system sound channel
        /// 0.
        /// </summary>
        private void ButtonClick(string buttonUigisStr)
        {
            DataBaseHolder reader = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse sourse = reader.GetUigis(buttonUigisStr);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(sourse.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
            return;
        }

        public bool GetActive()
        {
            return this.isActive;
        }

        /// <summary>
        /// Returns the image object's name, not the ThumbnailImage property.
        /// </summary>
        public string GetThumbnailImageName()
        {
            return this.screenShotImage.name;
        }

        /// <summary>
        /// Same as ButtonClick, but with the record's cursor sound, for hover.
        /// </summary>
        private void NormalButtonSelect(string buttonUigisStr)
        {
            DataBaseHolder reader = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse sourse = reader.GetUigis(buttonUigisStr);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(sourse.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
            return;
        }

        private void PanelButton_Click()
        {
            // Switches the gallery to preview state and marks this panel as the one clicked.
            StatusManager.cgGalleryState = StatusManager.CGGalleryState.Preview;
            this.isActive = true;
            return;
        }

        private void PanelButton_Enter()
        {
            // Sibling index 1 draws the button above the thumbnail at index 0, since later
            // siblings draw on top.
            this.panelButton.transform.SetSiblingIndex(1);
            this.panelButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            // Makes the hovered panel the event system's current selection.
            EventSystem.current.SetSelectedGameObject(this.panelButton.gameObject);
            return;
        }

        private void PanelButton_Exit()
        {
            // Puts the button back behind the thumbnail.
            this.panelButton.transform.SetSiblingIndex(0);
            return;
        }

        public void ResetPanelPage()
        {
            this.CurrentGalleryPage = 0;
            return;
        }

        public void SetActive(bool bFlag)
        {
            this.isActive = bFlag;
            return;
        }

        /// <summary>
        /// Needs SetupComponent to have run, since it assigns the button, image and text used here.
        /// </summary>
        public void SetPanelData(string[] thumbnailImage, int galleryReleaseNum, int galleryMax, bool _isRelease)
        {
            string taskName = "gallery_area_thum_visual";
            SystemCommonUI component = GameObject.Find("CGGalleryController/SystemCommonUI").GetComponent<SystemCommonUI>();
            double dispX = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName).uigisdispX;
            double dispY = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName).uigisdispY;
            double panelX = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName + "_panel").uigisdispX;
            double panelY = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName + "_panel").uigisdispY;
            // The thumbnail goes to the difference of the two DB positions; for example, dispX 300
            // and panelX 280 give 20, while the button goes to zero.
            double offsetX = dispX - panelX;
            double offsetY = dispY - panelY;
            this.screenShotImage.SetPosition(offsetX, offsetY);
            DBUtility.GetInstance().UISetupFromDB(this.panelButton, LastDirectoryName, taskName + "_panel");
            this.panelButton.SetPosition(Vector2.zero);
            DBUtility.GetInstance().SetHelpTextFromDB(component.HelpWindow, this.panelButton, "gallery_area_thum_visual_panel");
            // These sound listeners are added alongside the hover and click handlers from
            // SetupComponent.
            this.panelButton.onEnter.AddListener(delegate {
                this.NormalButtonSelect(taskName + "_panel");
            });
            this.panelButton.onUp.AddListener(delegate {
                this.ButtonClick(taskName + "_panel");
            });
            this.GalleryNum = galleryMax;
            this.isRelease = _isRelease;
            // A locked panel hides its image and count and takes no input; ReleaseGallery and
            // ThumbnailImage keep their previous values.
            if(!this.isRelease)
            {
                this.panelButton.SetInteractive(false);
                this.panelButton.enabled = false;
                this.screenShotImage.gameObject.SetActive(false);
                this.numberText.gameObject.SetActive(false);
                return;
            }
            this.ReleaseGallery = galleryReleaseNum;
            // thumbnailImage needs at least one entry, since index 0 is read here.
            this.ThumbnailImage = thumbnailImage[0];
            this.screenShotImage.ImageComponent = this.screenShotImage.GetComponent<Image>();
            for(int index = 0; index < thumbnailImage.Length; index += 1)
            {
                // The archive path does not depend on index, so once gis.bin exists the loop never
                // exits early. Without it, any name with no loose PNG stops the image from loading
                // and only the count is shown.
                string thumbnailPath = Application.streamingAssetsPath + "/gis/thumbs/" + thumbnailImage[index] + ".png";
                string archivePath = Application.streamingAssetsPath + "/gis.bin";
                FileInfo thumbnailFile = new FileInfo(thumbnailPath);
                FileInfo archiveFile = new FileInfo(archivePath);
                if(!archiveFile.Exists && !thumbnailFile.Exists)
                {
                    DBUtility.GetInstance().UISetupFromDB(this.numberText, "gallery_area_gole");
                    this.numberText.text = galleryReleaseNum.ToString() + " / " + galleryMax.ToString();
                    return;
                }
            }
            // Only the first name is loaded, prefixed with the thumbs folder.
            this.screenShotImage.SetupComponent("thumbs/" + thumbnailImage[0]);
            DBUtility.GetInstance().UISetupFromDB(this.numberText, "gallery_area_gole");
            // For example, 3 released of 10 shows "3 / 10".
            this.numberText.text = galleryReleaseNum.ToString() + " / " + galleryMax.ToString();
        }

        /// <summary>
        /// Single-image variant: counts are fixed at one and the number text stays hidden.
        /// </summary>
        public void SetPanelData(string thumbnailImage, bool isRelease)
        {
            string taskName = "gallery_area_thum_event";
            SystemCommonUI component = GameObject.Find("SceneGalleryController/SystemCommonUI").GetComponent<SystemCommonUI>();
            double dispX = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName).uigisdispX;
            double dispY = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName).uigisdispY;
            double panelX = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName + "_panel").uigisdispX;
            double panelY = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName + "_panel").uigisdispY;
            double offsetX = dispX - panelX;
            double offsetY = dispY - panelY;
            this.screenShotImage.SetPosition(offsetX, offsetY);
            DBUtility.GetInstance().UISetupFromDB(this.panelButton, LastDirectoryName, taskName + "_panel");
            this.panelButton.SetPosition(Vector2.zero);
            DBUtility.GetInstance().SetHelpTextFromDB(component.HelpWindow, this.panelButton, "gallery_area_thum_visual_panel");
            this.panelButton.onEnter.AddListener(delegate {
                this.NormalButtonSelect(taskName + "_panel");
            });
            this.panelButton.onUp.AddListener(delegate {
                this.ButtonClick(taskName + "_panel");
            });
            this.GalleryNum = 1;
            this.isRelease = isRelease;
            if(!isRelease)
            {
                this.panelButton.SetInteractive(false);
                this.panelButton.enabled = false;
                this.screenShotImage.gameObject.SetActive(false);
                this.numberText.gameObject.SetActive(false);
                return;
            }
            this.ReleaseGallery = 1;
            // The name is used as given, without the thumbs prefix the other overload adds.
            this.screenShotImage.SetupComponent(thumbnailImage);
            this.numberText.gameObject.SetActive(false);
        }

        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);
            this.ResetPanelPage();
            // The panel needs a child named BackGround with a ButtonController and a direct child
            // NumberText with a TextMeshProUGUI.
            this.panelButton = FindChild(base.gameObject, "BackGround").GetComponent<ButtonController>();
            // Passing true also finds the image when its object is inactive.
            this.screenShotImage = base.gameObject.GetComponentInChildren<ImageController>(true);
            this.numberText = base.transform.Find("NumberText").GetComponent<TextMeshProUGUI>();
            // Keeps the number text from catching pointer events meant for the button.
            this.numberText.raycastTarget = false;
            this.screenShotImage.transform.SetSiblingIndex(0);
            // The image was put at index 0, and moving the button to 0 pushes the image to 1, so
            // the image draws over the button until hover.
            this.PanelButton_Exit();
            this.panelButton.onUp.AddListener(new UnityAction(this.PanelButton_Click));
            this.panelButton.onExit.AddListener(new UnityAction(this.PanelButton_Exit));
            this.panelButton.onEnter.AddListener(new UnityAction(this.PanelButton_Enter));
            return;
        }

        public int GalleryNum { get; private set; }

        public int ReleaseGallery { get; private set; }

        /// <summary>
        /// Changed only by AddPanelPage and ResetPanelPage.
        /// </summary>
        public int CurrentGalleryPage { get; private set; }

        public string ThumbnailImage { get; private set; }

        public bool isRelease { get; private set; }
    }
}
