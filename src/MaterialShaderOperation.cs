using System.Collections.Generic;
using UnityEngine;

public class MaterialData
{
    public MaterialData(string materialName, Material material)
    {
        MaterialName = materialName;
        Material = material;
    }

    /// <summary>
    /// マテリアルの名前
    /// </summary>
    public string MaterialName { get; set; }

    /// <summary>
    /// マテリアル
    /// </summary>
    public Material Material { get; set; }
}

/// <summary>
/// Lazy singleton that caches the effect materials found in the Resources folder.
/// </summary>
public class MaterialShaderOperation
{
    #region 変数

    public enum EffectTypes
    {
        Sepia = 0,         //セピア
        NegaPosi,          //ネガポジ反転
        Blur,              //ぼかし
        Multiply,          //乗算
        Overlay,           //オーバーレイ
        Divide,            //減算
        Dodge,             //覆い焼き
        Screen,            //スクリーン
        Grayscale,         //グレースケール
        ScreenOverlay,     //スクリーンオーバーレイ

        /// <summary>
        /// Equals the number of effect entries above it, so keep it last.
        /// </summary>
        MaxCount,
    }

    private static MaterialShaderOperation myInstance = null;

    List<MaterialData> materialDataList = new List<MaterialData>();

    string materialPath = "ShaderAndMaterial/EffectMaterials";

    #endregion

    /// <summary>
    /// シングルトン用 インスタンス
    /// </summary>
    public static MaterialShaderOperation Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = new MaterialShaderOperation();
            }
            return myInstance;
        }
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void Clear()
    {
        // Unloads the loaded materials, then drops the instance so the next Instance call
        // builds a fresh one.
        foreach (MaterialData data in materialDataList)
        {
            Resources.UnloadAsset(data.Material);
        }
        materialDataList.Clear();
        materialDataList = null;

        myInstance = null;
    }
    /// <summary>
    /// ファイルをすべて読み込む
    /// </summary>
    public void SetUpShaderMaterial()
    {
        // Loads only once. A list that already has entries skips reloading.
        if (materialDataList.Count != 0)
        {
            return;
        }

        Material[] loadMat = Resources.LoadAll<Material>(materialPath);
        for (int i = 0; i < loadMat.Length; i++)
        {
            materialDataList.Add(new MaterialData(loadMat[i].name, loadMat[i]));
        }
    }

    /// <summary>
    /// 各種マテリアル取得メソッド
    /// </summary>
    public Material GetShaderMaterial(EffectTypes effectType, string effectName)
    {
        Material mat = null;

        // Loads from Resources by name on each call, or returns null if no material has that name.
        mat = Resources.Load<Material>(materialPath + "/" + effectName);
        return mat;
    }

    /// <summary>
    /// マテリアルにカラーセットメソッド
    /// </summary>
    public void SetColorMaterial(Material material, Color color)
    {
        material.color = color;
    }
}
