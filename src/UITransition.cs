/*
 * Animates a mask-based wipe on a RawImage by driving the "_Range" float of a copied material from
 * Resources once per frame. Fade-in moves the value up to 1 and fade-out down to 0, and each frame
 * toggles the Mask off and on. Each fade runs as a coroutine, and starting one stops every other
 * coroutine on this component. startFlag and endFlag report fade-out progress.
 * FadeoutCanselCoroutine ends a fade-out early and still runs its stored completion callback.
 * Setup, which Start calls, and SetMaterial must run before a fade, because the coroutines use
 * mask, mat and rawImage directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITransition : MonoBehaviour
{
    [SerializeField]
    RawImage rawImage;
    [SerializeField]
    Mask mask;
    [SerializeField]
    Material mat;
    [SerializeField]
    Texture texture;
    [SerializeField]
    [Range(0f, 1f)]
    float cutOutRange;
    /// <summary>
    /// Unlike Range, this setter only stores the value and leaves the material untouched.
    /// </summary>
    public float CutOutRange
    {
        get
        {
            return cutOutRange;
        }
        set
        {
            cutOutRange = value;
        }
    }

    /// <summary>
    /// Fade-out callback kept here so FadeoutCanselCoroutine can still run it.
    /// </summary>
    System.Action compleate;

    private float transitionTime = 0;
    RenderTexture rt = null;

    bool startFlag;
    public bool StartFlag
    {
        get
        {
            return startFlag;
        }
    }

    bool endFlag = true;
    public bool EndFlag
    {
        get
        {
            return endFlag;
        }
    }
    Coroutine fadeTransition;
    public Coroutine FadeTransition
    {
        get
        {
            return fadeTransition;
        }
        set
        {
            fadeTransition = value;
        }
    }

    public float Range
    {
        get { return cutOutRange; }
        set { cutOutRange = value; MaskCutout(cutOutRange); }
    }

    private void Start()
    {
        Setup();
    }

    private void OnValidate()
    {
        Range = cutOutRange;
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Setup()
    {
        if (rawImage == null)
        {
            rawImage = gameObject.GetComponent<RawImage>();
        }

        if (mask == null)
        {
            mask = gameObject.GetComponent<Mask>();
        }
        endFlag = false;
    }

    public void SetMaterial()
    {
        Material srcMaterial = Resources.Load<Material>(materialPath);
        if (srcMaterial == null)
            return;
        // Works on a copy, so later _Range and _MaskTex changes do not alter the loaded asset.
        var material = new Material(srcMaterial);
        material.name = "UITransiton";
        mat = material;
        rawImage.material = mat;
    }

    /// <summary>
    /// トランジションタイム
    /// </summary>
    public void SetTransitionTime(float time)
    {
        transitionTime = time;
    }

    /// <summary>
    /// マスクテクスチャ
    /// </summary>
    /// <param name="textureName"></param>
    public void SetMaskTexture(string textureName)
    {
        // A non-empty name loads a sprite from maskPath plus the name and keeps its texture; an
        // empty name clears the texture.
        if (textureName != string.Empty)
        {
            var sprite = Resources.Load<Sprite>(maskPath + textureName);
            texture = sprite.texture;
        }
        else
        {
            texture = null;
        }
        // The texture is stored even when no material exists yet, but it reaches a material only
        // here.
        if (mat == null)
            return;
        mat.SetTexture("_MaskTex", texture);
        rawImage.material = mat;
    }

    public void MaskCutout(float range)
    {
        if (mat == null)
            return;
        mat.SetFloat("_Range", range);
        Graphics.Blit(texture, rt, mat);
        if (mask == null)
        {
            mask = GetComponent<Mask>();
        }
        // Toggling the Mask off and on makes it re-apply with the new material value.
        mask.enabled = false;
        mask.enabled = true;
    }

    #region フェードイン

    public void FadeInUITransition(float time)
    {
        Debug.Log(cutOutRange);
        cutOutRange = 0;
        FadeIn(time);
    }

    public void FadeInUITransition(float time, System.Action action)
    {
        Debug.Log(cutOutRange);
        cutOutRange = 0;
        FadeIn(time, action);
    }

    IEnumerator FadeinCoroutine(float time, System.Action action)
    {
        cutOutRange = 0;

        // With cutOutRange reset to 0, endTime is now plus time. Each frame the range is 1 minus
        // remaining over time: with time 2, after 0.5 s it is 1 - 1.5 / 2 = 0.25.
        float endTime = Time.timeSinceLevelLoad + time * (1 - cutOutRange);
        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();
        while (Time.timeSinceLevelLoad <= endTime)
        {
            cutOutRange = 1 - ((endTime - Time.timeSinceLevelLoad) / time);
            mat.SetFloat("_Range", cutOutRange);

            mask.enabled = false;
            mask.enabled = true;
            yield return endFrame;
        }
        cutOutRange = 1;
        if (action != null)
        {
            action();
        }
    }
    #endregion

    #region フェードアウト
    public void FadeOutUITransition(float time)
    {
        Debug.Log(cutOutRange);
        cutOutRange = 1;
        FadeOut(time);
    }

    public void FadeOutUITransition(float time, System.Action action)
    {
        cutOutRange = 1;
        fadeTransition = FadeOut(time, action);
    }


    IEnumerator FadeoutCoroutine(float time, System.Action action)
    {
        // Callers set cutOutRange to 1 first, so the fade lasts time seconds; each frame the range
        // is the remaining time over time, falling from 1 toward 0.
        float endTime = Time.timeSinceLevelLoad + (time * cutOutRange);
        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();
        compleate = action;
        startFlag = true;
        endFlag = false;
        while (true)
        {
            // Since time * cutOutRange equals endTime minus the last update time, this test holds
            // once now plus that update time exceeds twice endTime. The loop therefore ends about
            // a frame after endTime, with the range just below 0.
            if (Time.timeSinceLevelLoad - (time * cutOutRange) > endTime && !endFlag)
            {
                break;
            }
            yield return endFrame;

            cutOutRange = (endTime - Time.timeSinceLevelLoad) / time;
            mat.SetFloat("_Range", cutOutRange);

            mask.enabled = false;
            mask.enabled = true;
        }
        // Final cleanup resets the range to 0, detaches texture and material from the RawImage,
        // and sets the flags before the callback runs.
        cutOutRange = 0;

        mat.SetFloat("_Range", cutOutRange);

        mask.enabled = false;
        mask.enabled = true;
        rawImage.texture = null;
        rawImage.material = null;
        startFlag = false;
        endFlag = true;
        if (action != null)
        {
            action();
        }
        yield return null;
    }
    /// <summary>
    /// フェードアウト中止
    /// </summary>
    public void FadeoutCanselCoroutine()
    {
        // Performs the same cleanup a finished fade-out does, runs the stored callback, and then
        // stops the coroutine.
        cutOutRange = 0;

        mat.SetFloat("_Range", cutOutRange);

        mask.enabled = false;
        mask.enabled = true;
        rawImage.texture = null;
        rawImage.material = null;
        if (compleate != null)
        {
            compleate();
        }

        startFlag = false;
        endFlag = true;

        // Needs fadeTransition to be set, which FadeOut does when it starts the fade.
        StopCoroutine(fadeTransition);
        fadeTransition = null;
    }
    #endregion

    #region メソッド

    string materialPath = "ShaderAndMaterial/FadeMaterials/UI-Mask";
    string maskPath = "ShaderAndMaterial/wipe/";

    public Coroutine FadeIn(float time)
    {
        return FadeIn(time, null);
    }

    public Coroutine FadeIn(float time, System.Action action)
    {
        // Any running fade on this component is stopped first, so its completion callback never
        // runs.
        StopAllCoroutines();

        return StartCoroutine(FadeinCoroutine(time, action));
    }

    public Coroutine FadeOut(float time)
    {
        return FadeOut(time, null);
    }

    public Coroutine FadeOut(float time, System.Action action)
    {
        StopAllCoroutines();
        // Kept so FadeoutCanselCoroutine can stop this exact coroutine.
        fadeTransition = StartCoroutine(FadeoutCoroutine(time, action));
        return fadeTransition;
    }

    #endregion
}
