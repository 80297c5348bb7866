/*
 * Converts objects to and from JSON strings through Unity's JsonUtility, one string per object for
 * arrays, and holds one Item instance exposed through ItemProperty.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonSerialize
{
    /// <summary>
    /// The Serializable attribute lets JsonUtility include Item when it is nested inside another
    /// serialized type; its public fields are what get written.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public int id;
        public string name;
        public string description;
        public bool dataFlag;
        public double dateTime;                 // 表示用データ
        public string dateText;                 // 表示用データ
        public string screenShotName;           // 表示用データ
        public string messageText;              // 表示用データ
        public string spriteName;               // スプライト名
    }

    /// <summary>シリアライズデータ格納用 </summary>
    private Item item = new Item();

    public JsonSerialize()
    {
    }

    public Item ItemProperty
    {
        get
        { return item; }
        set
        { item = value; }
    }

    #region シリアライズ

    /// <summary>
    /// シリアライズ
    /// </summary>
    public string SerializeData<T>(T paramData)
    {
        var readText = JsonUtility.ToJson(paramData);
        return readText;
    }

    /// <summary>
    /// シリアライズ配列
    /// </summary>
    public string[] SerializeDataArray<T>(T[] paramArray)
    {
        var readTexts = new List<string>();
        for (int i = 0; i < paramArray.Length; i++)
        {
            readTexts.Add(SerializeData(paramArray[i]));
        }
        return readTexts.ToArray();
    }

    #endregion

    #region デシリアライズ

    /// <summary>
    /// デシリアライズ
    /// </summary>
    public T DeserializeData<T>(string readText, T paramData)
    {
        // The incoming paramData only fixes T; its value is replaced by a new object built from
        // readText.
        paramData = JsonUtility.FromJson<T>(readText);
        return paramData;
    }

    /// <summary>
    /// デシリアライズ配列
    /// </summary>
    public T[] DeserializeDataArray<T>(T paramData, string[] readTexts)
    {
        var dataList = new List<T>();
        for (int i = 0; i < readTexts.Length; i++)
        {
            // Each element is parsed from its own string, so the array holds separate objects in
            // the same order as readTexts.
            paramData = DeserializeData(readTexts[i], paramData);
            dataList.Add(paramData);
        }
        return dataList.ToArray();
    }
    
    #endregion
}
