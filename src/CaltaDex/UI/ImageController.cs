/*
 * Puts a sprite into this object's Image, either by name through the scene's ResourceManager or
 * from raw bytes, and deactivates the object when no sprite results. Each loader fetches the Image
 * if it is not cached yet and sets isSprite to match whether a sprite was applied. On success it
 * hands the Image's object and the sprite to ObjectSizeToSprite. Destroy drops the sprite and the
 * cached Image, and the next load fetches the Image again.
 */
using CaltaDex.System;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// 画像を操作するクラス
    /// </summary>
    public class ImageController : UIBaseObjectController
    {
        /// <summary>
        /// スプライトチェック
        /// </summary>
        public bool isSprite { get; private set; }

        /// <summary>
        /// Imageコンポーネント
        /// </summary>
        private Image image;

        /// <summary>
        /// イメージコンポーネントのプロパティ
        /// </summary>
        public Image ImageComponent
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        /// <summary>
        /// 開始時に自身のイメージコンポーネントを登録
        /// 背景Spriteチェックを初期化
        /// </summary>
        protected override void Start()
        {
            image = this.GetComponent<Image>();
            isSprite = false;
        }

        /// <summary>
        /// これから使用するスプライトのセットアップ
        /// </summary>
        /// <param name="imageUIName">使用する画像名称</param>
        public override void SetupComponent(string imageUIName)
        {
            // Searches the scene for an object named ResourceManager on every call. If that object
            // is missing, the GetComponent call on the null result throws.
            ResourceManager resoureManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            if (image == null)
            {
                image = this.GetComponent<Image>();
            }
            Sprite sp = resoureManager.GetSprite(imageUIName);
            // An unknown name clears the sprite and hides the object instead of leaving the
            // previous image visible.
            if (sp == null)
            {
                this.SetActive(false);
                image.sprite = null;
                isSprite = false;
                return;
            }
            this.SetActive(true);
            image.sprite = sp;
            isSprite = true;
            // image.name renames the GameObject that holds the Image to the requested sprite name.
            image.name = imageUIName;
            SystemUtility.GetInstance().ObjectSizeToSprite(this.image.gameObject, image.sprite);
        }

        /// <summary>
        /// widht and height go straight to ByteArrayToSprite, and both default to 0. When no sprite
        /// comes back, the Image is cleared and the object is hidden, as in the name-based loader.
        /// </summary>
        public void SetupComponent(byte[] binary, int widht = 0, int height = 0)
        {
            if (image == null)
            {
                image = this.GetComponent<Image>();
            }
            ResourceManager resoureManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            Sprite sp = resoureManager.ByteArrayToSprite(binary, widht, height);
            if (sp == null)
            {
                image.sprite = null;
                isSprite = false;
                this.SetActive(false);
                return;
            }
            this.SetActive(true);
            image.sprite = sp;
            isSprite = true;
            image.name = binary.ToString();
            SystemUtility.GetInstance().ObjectSizeToSprite(this.image.gameObject, image.sprite);
        }

        /// <summary>
        /// 画像の途中変更
        /// </summary>
        /// <param name="imageUIName">使用する画像名</param>
        public void ChangeSprite(string imageUIName)
        {
            if (image == null)
            {
                image = this.GetComponent<Image>();
            }
            ResourceManager resoureManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
            // Same flow as SetupComponent, except that the GameObject's name is left unchanged.
            Sprite sp = resoureManager.GetSprite(imageUIName);
            if (sp == null)
            {
                image.sprite = null;
                isSprite = false;
                this.SetActive(false);
                return;
            }
            this.SetActive(true);
            image.sprite = sp;
            isSprite = true;
            SystemUtility.GetInstance().ObjectSizeToSprite(this.image.gameObject, image.sprite);
        }

        /// <summary>
        /// Afterwards image is null and isSprite is false. The loaders fetch the Image again, but
        /// GetSize throws until one of them has run.
        /// </summary>
        public void Destroy()
        {
            if (image != null)
            {
                image.sprite = null;
            }
            image = null;
            isSprite = false;
        }

        public void SetSize(double _width, double _height)
        {
            // Writes to the RectTransform on this object, while GetSize reads the one on the
            // Image's object. The two match when the Image is on this object, which is where the
            // loaders fetch it from.
            this.GetComponent<RectTransform>().sizeDelta = new Vector2((float)_width, (float)_height);
        }

        public Vector2 GetSize()
        {
            return image.gameObject.GetComponent<RectTransform>().sizeDelta;
        }
    }
}
