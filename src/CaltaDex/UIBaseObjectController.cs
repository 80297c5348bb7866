/*
 * A base for UI controllers. It keeps a base image name, builds a sprite name for each visual
 * state by adding a suffix, and loads the sprite from ResourceManager. SetupUIImage uses those
 * sprites to set a Selectable's sprite swap. It also offers small helpers for RectTransform size
 * and position and for the active state.
 */
namespace CaltaDex
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class UIBaseObjectController : UIBehaviour
    {
        /// <summary>
        /// The order of these members is the index into prefix, so both must keep the same order
        /// and the same count of seven.
        /// </summary>
        public enum UIImageState
        {
            Off,
            On,
            Over,
            OnOver,
            Disable,
            BackGround,
            Fill,
        }

        protected string imageUIName = string.Empty;
        /// <summary>
        /// For example, base name "btn_ok" with state Over gives "btn_ok_over". Adding a state
        /// without a matching suffix would index past the end of the array.
        /// </summary>
        private string[] prefix = new string[] { "_off", "_on", "_over", "_onover", "_na", "_back", "_mid" };

        public virtual void SetupComponent(string imageUIName)
        {
            this.imageUIName = imageUIName;
        }

        /// <summary>
        /// Does nothing here; subclasses that use several image names override it.
        /// </summary>
        public virtual void SetupComponent(string[] imageUINames)
        {
        }

        public virtual void SetInteractive(bool flag)
        {
        }

        protected Sprite GetUIImage(UIImageState state)
        {
            string imageName = GetUIImageName(state);

            return SingletonMonoBehaviour<ResourceManager>.Instance.GetSprite(imageName);
        }

        protected string GetUIImageName(UIImageState state)
        {
            return imageUIName + prefix[(int)state];
        }

        /// <summary>
        /// If there is no Off sprite, it returns early with SpriteSwap set and the current image
        /// kept. If the Over or On sprite is missing, it falls back to ColorTint. Otherwise the
        /// highlighted and pressed sprites are set, and the disabled sprite too, which may be null.
        /// Every check loads the sprite again through GetUIImage.
        /// </summary>
        protected virtual void SetupUIImage(Selectable selectable)
        {
            selectable.transition = Selectable.Transition.SpriteSwap;
            if (!GetUIImage(UIImageState.Off))
            {
                return;
            }
            selectable.image.sprite = GetUIImage(UIImageState.Off);

            if (GetUIImage(UIImageState.Over) == null || GetUIImage(UIImageState.On) == null)
            {
                selectable.transition = Selectable.Transition.ColorTint;
            }
            else
            {
                SpriteState spriteState = selectable.spriteState;
                spriteState.highlightedSprite = GetUIImage(UIImageState.Over);
                spriteState.pressedSprite = GetUIImage(UIImageState.On);
                spriteState.disabledSprite = GetUIImage(UIImageState.Disable);
                selectable.spriteState = spriteState;
            }
        }

        public virtual Vector2 GetSize()
        {
            return this.gameObject.GetComponent<RectTransform>().sizeDelta;
        }

        public virtual void SetSize(Vector2 _sizeDelta)
        {
            this.gameObject.GetComponent<RectTransform>().sizeDelta = _sizeDelta;
        }

        public virtual void SetPosition(Vector3 pos)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }

        /// <summary>
        /// The doubles are narrowed to float, and z is set to 0.
        /// </summary>
        public virtual void SetPosition(double _x, double _y)
        {
            float x = (float)_x;
            float y = (float)_y;
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(x, y);
        }

        public virtual Vector3 GetPosition()
        {
            return this.gameObject.GetComponent<RectTransform>().anchoredPosition3D;
        }

        public Transform FindChild(GameObject gameobject, string name)
        {
            Transform ret = gameobject.transform.Find(name);

            return ret;
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
