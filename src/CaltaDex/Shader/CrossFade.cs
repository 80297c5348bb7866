/*
 * Cycles a list of images on a UI Image by cross-fading between two material texture slots.
 * StartFade loads the first two images into _Texture1 and _Texture2, sets _Blend to 0 and starts a
 * DOTween timer that calls ChangeTexture every intervalTime seconds. Each call tweens _Blend to
 * the other end over one second. It loads the next image into one slot: _Texture1 when tweening to
 * 0, _Texture2 when tweening to 1. Both methods share the material, the directory prefix and the
 * two slot indexes.
 */
namespace CaltaDex.Shader
{
    using CaltaDex;
    using DG.Tweening;
    using global::System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class CrossFade : MonoBehaviour
    {
        /// <summary>
        /// Taken from the Image in StartFade after the timer is created; the first ChangeTexture
        /// runs intervalTime seconds later, so it is set by then.
        /// </summary>
        private Material material = null;
        /// <summary>
        /// Index into thumbnailImage of the image now in _Texture1; starts at 0.
        /// </summary>
        private int texture1Index = 0;
        private List<string> thumbnailImage = new List<string>();
        private string directoryName = string.Empty;
        /// <summary>
        /// Seconds between ChangeTexture calls; longer than the one-second blend tween, so a tween
        /// normally ends before the next check.
        /// </summary>
        private float intervalTime = 2f;
        /// <summary>
        /// Index of the image now in _Texture2; starts at 1 to match the second texture StartFade
        /// loads.
        /// </summary>
        private int texture2Index = 1;
        private bool isFirst = true;

        private void ChangeTexture()
        {
            // A single image leaves nothing to alternate with.
            if(this.thumbnailImage.Count == 1)
            {
                return;
            }
            float blend = this.material.GetFloat("_Blend");
            Texture texture = null;
            Texture texture2 = null;
            // Thresholds rather than exact 0 and 1; a reading between 0.1 and 0.95, as while a
            // tween is still running, changes nothing this call.
            if(blend > 0.95f)
            {
                this.material.DOFloat(0f, "_Blend", 1f);
                // Wraps when stepping by two would pass the end. With 4 names and texture1Index 2,
                // 2 + 2 = 4 reaches the count, so the index goes to 0, or to 1 when _Texture2
                // holds index 0. The two slots therefore never hold the same index after a wrap.
                if((this.texture1Index + 2) >= this.thumbnailImage.Count)
                {
                    if(this.texture2Index == 0)
                    {
                        this.texture1Index = 1;
                    }
                    else
                    {
                        this.texture1Index = 0;
                    }
                }
                else
                {
                    this.texture1Index += 2;
                }
                // The name is appended to the directory prefix saved by StartFade to form the
                // resource key.
                texture = ResourceManager.Instance.GetSprite(this.directoryName + this.thumbnailImage[this.texture1Index]).texture;
                this.material.SetTexture("_Texture1", texture);
            }
            else if(blend < 0.1f)
            {
                // Mirror of the branch above for _Texture2, tweening _Blend back up to 1.
                this.material.DOFloat(1f, "_Blend", 1f);
                if((this.texture2Index + 2) >= this.thumbnailImage.Count)
                {
                    if(this.texture1Index == 0)
                    {
                        this.texture2Index = 1;
                    }
                    else
                    {
                        this.texture2Index = 0;
                    }
                }
                else
                {
                    this.texture2Index += 2;
                }
                texture2 = ResourceManager.Instance.GetSprite(this.directoryName + this.thumbnailImage[this.texture2Index]).texture;
                this.material.SetTexture("_Texture2", texture2);
            }
        }

        /// <summary>
        /// Reads index 1 only when there are at least two names. A single-image list shows the
        /// first texture and starts no timer.
        /// </summary>
        public void StartFade(Image image, string lastDirectoryName, string[] _thumbnailImage, float speed)
        {
            Renderer renderer = image.GetComponent<Renderer>();
            // Gives the Image the Renderer's material, so the textures set below go to that
            // material, which is later kept in this.material.
            image.material = renderer.material;
            // Names are appended to whatever the list already holds.
            for(int index = 0; index < _thumbnailImage.Length; index += 1)
            {
                this.thumbnailImage.Add(_thumbnailImage[index]);
            }
            // The list needs at least one name, since index 0 is read here.
            Texture2D firstTexture = ResourceManager.Instance.GetSprite(lastDirectoryName + this.thumbnailImage[0]).texture;
            // Sizes the image rect to the first texture's pixel width and height.
            image.GetComponent<RectTransform>().sizeDelta = new Vector2((float) firstTexture.width, (float) firstTexture.height);
            if(firstTexture == null)
            {
                return;
            }
            image.material.SetTexture("_Texture1", firstTexture);
            if(this.thumbnailImage.Count < 2)
            {
                return;
            }
            Texture2D secondTexture = ResourceManager.Instance.GetSprite(lastDirectoryName + this.thumbnailImage[1]).texture;
            if(secondTexture == null)
            {
                return;
            }
            image.material.SetTexture("_Texture2", secondTexture);
            // _Blend starts at 0, so the first ChangeTexture takes its below-0.1 branch and loads
            // the next image into _Texture2.
            image.material.SetFloat("_Blend", 0f);
            // An endless repeating timer that ignores timeScale. It is targeted at this component,
            // replaced on a new call and killed when the component is destroyed.
            DOTween.Kill(this);
            DOVirtual.DelayedCall(this.intervalTime, new TweenCallback(this.ChangeTexture), true).SetLoops(-1).SetTarget(this);
            // Saved after the timer is set up; the first callback comes intervalTime seconds later
            // and reads both fields.
            this.material = image.material;
            this.directoryName = lastDirectoryName;
        }

        private void OnDestroy()
        {
            DOTween.Kill(this);
        }
    }
}
