using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using CaltaDex.System;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using UnityEngine;
using Bitmap = System.Drawing.Bitmap;

/// <summary>
/// Writes and reads the save files (MessagePack), reads entries of the packed archives
/// (*.idx / *.bin) and shrinks thumbnail images.
/// </summary>
public class DataEncrypt
{
    /// <summary>
    /// The program's own classes are written field by field (<see cref="FieldResolver"/>);
    /// everything else goes through the contractless resolver.
    /// </summary>
    private static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(
        CompositeResolver.Create(FieldResolver.Instance, ContractlessStandardResolverAllowPrivate.Instance));

    #region セーブデータ

    /// <summary>
    /// セーブデータの書き込み
    /// </summary>
    /// <param name="fileName">ファイル名 (SaveUtility.SaveDataPath からの名前)</param>
    /// <param name="data">保存するデータ</param>
    public void Pack<T>(string fileName, T data)
    {
        File.WriteAllBytes(SaveUtility.SaveDataPath + fileName, Pack(data));
    }

    /// <summary>
    /// セーブデータと同じ形でメモリに書き出す / 読み戻す
    /// </summary>
    public byte[] Pack<T>(T data)
    {
        return MessagePackSerializer.Serialize(data, Options);
    }

    public T Unpack<T>(byte[] data)
    {
        return MessagePackSerializer.Deserialize<T>(data, Options);
    }

    /// <summary>
    /// セーブデータの読み込み
    /// </summary>
    /// <param name="fileName">ファイル名 (SaveUtility.SaveDataPath からの名前)</param>
    /// <param name="data">読み込んだデータ。失敗時は default</param>
    /// <returns>false when the file is missing or cannot be read back</returns>
    public bool ReadAndDecript<T>(string fileName, out T data)
    {
        data = default(T);
        string path = SaveUtility.SaveDataPath + fileName;
        if (!File.Exists(path))
        {
            return false;
        }

        try
        {
            data = Unpack<T>(File.ReadAllBytes(path));
        }
        catch (MessagePackSerializationException)
        {
            return false;
        }
        catch (IOException)
        {
            return false;
        }
        return true;
    }

    #endregion

    #region パックファイル

    /// <summary>
    /// インデックスファイルからパック情報を取得
    /// </summary>
    /// <remarks>
    /// One entry a line, UTF-8: the packed file's name, its byte offset in the .bin and its size,
    /// separated by tabs (e.g. "system/system.ini\t0\t512").
    /// </remarks>
    /// <param name="idxPath">インデックスファイルのパス</param>
    /// <param name="packInfoList">パック情報のリスト</param>
    public void DecryptPackInfo(string idxPath, out List<PackInfo> packInfoList)
    {
        packInfoList = new List<PackInfo>();
        foreach (string line in File.ReadAllLines(idxPath, Encoding.UTF8))
        {
            string[] column = line.Split('\t');
            if (column.Length < 3)
            {
                continue;
            }
            packInfoList.Add(new PackInfo(column[0], int.Parse(column[1]), int.Parse(column[2])));
        }
    }

    /// <summary>
    /// バイナリファイルから指定位置のデータを取得
    /// </summary>
    /// <param name="binPath">バイナリファイルのパス</param>
    /// <param name="index">開始位置</param>
    /// <param name="size">サイズ</param>
    /// <param name="data">取得したデータ</param>
    public void DecryptBinFile(string binPath, int index, int size, out byte[] data)
    {
        data = new byte[size];
        using (FileStream stream = new FileStream(binPath, FileMode.Open, FileAccess.Read))
        {
            stream.Seek(index, SeekOrigin.Begin);
            stream.ReadExactly(data, 0, size);
        }
    }

    /// <summary>
    /// バイナリファイルから指定位置のテキスト (UTF-8) を取得
    /// </summary>
    /// <param name="binPath">バイナリファイルのパス</param>
    /// <param name="index">開始位置</param>
    /// <param name="size">サイズ</param>
    /// <param name="text">取得したテキスト</param>
    public void DecryptBinFile(string binPath, int index, int size, out string text)
    {
        byte[] data;
        DecryptBinFile(binPath, index, size, out data);
        text = Encoding.UTF8.GetString(data);
    }

    /// <summary>
    /// パック情報で指定したデータを取得
    /// </summary>
    /// <param name="binPath">バイナリファイルのパス</param>
    /// <param name="packInfo">パック情報</param>
    /// <param name="data">取得したデータ</param>
    public void ReadBinByteDesignation(string binPath, PackInfo packInfo, out byte[] data)
    {
        DecryptBinFile(binPath, packInfo.index, packInfo.size, out data);
    }

    /// <summary>
    /// パック情報で指定したデータを順に取得
    /// </summary>
    /// <param name="binPath">バイナリファイルのパス</param>
    /// <param name="packInfoList">パック情報のリスト</param>
    /// <param name="dataList">取得したデータ (packInfoList と同じ順)</param>
    public void ReadBinByteDesignation(string binPath, List<PackInfo> packInfoList, out List<byte[]> dataList)
    {
        dataList = new List<byte[]>();
        foreach (PackInfo packInfo in packInfoList)
        {
            byte[] data;
            ReadBinByteDesignation(binPath, packInfo, out data);
            dataList.Add(data);
        }
    }

    #endregion

    #region 画像

    /// <summary>
    /// PNG画像を指定サイズに縮小する
    /// </summary>
    /// <param name="pngData">元のPNG。null のときは結果も null</param>
    /// <param name="bitmap">未使用 (engine textures do the scaling)</param>
    /// <param name="changeBinData">縮小したPNG</param>
    /// <param name="width">幅</param>
    /// <param name="height">高さ</param>
    public void PngImageResize(byte[] pngData, Bitmap bitmap, out byte[] changeBinData, int width, int height)
    {
        changeBinData = null;
        if (pngData == null)
        {
            return;
        }

        Texture2D source = new Texture2D(2, 2);
        source.LoadImage(pngData);

        // The source is drawn scaled into a render target of the asked size and read back.
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height);
        Graphics.Blit(source, renderTexture);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D resized = new Texture2D(width, height);
        resized.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        resized.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTexture);

        changeBinData = resized.EncodeToPNG();
        UnityEngine.Object.Destroy(source);
        UnityEngine.Object.Destroy(resized);
    }

    #endregion

    #region シリアライズ

    /// <summary>
    /// Serializes the program's own classes the way they are written: by their instance fields
    /// (private ones too, [NonSerialized] and engine objects and delegates left out), keyed by
    /// field name, and reads them back into an object made without a constructor.
    /// </summary>
    private sealed class FieldResolver : IFormatterResolver
    {
        public static readonly FieldResolver Instance = new FieldResolver();

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            Type type = typeof(T);
            if (!type.IsClass || type.IsArray || type.IsAbstract || type.Assembly != typeof(DataEncrypt).Assembly
                || typeof(Delegate).IsAssignableFrom(type) || typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return null;
            }
            return new FieldFormatter<T>();
        }
    }

    /// <summary>
    /// A map of field name to value; unknown names are skipped when read.
    /// </summary>
    private sealed class FieldFormatter<T> : IMessagePackFormatter<T>
    {
        private static readonly List<FieldInfo> Fields = GetFields(typeof(T));

        private static List<FieldInfo> GetFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    fields.Add(field);
                }
            }
            return fields;
        }

        public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            writer.WriteMapHeader(Fields.Count);
            foreach (FieldInfo field in Fields)
            {
                writer.Write(field.Name);
                MessagePackSerializer.Serialize(field.FieldType, ref writer, field.GetValue(value), options);
            }
        }

        public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return default(T);
            }
            // No constructor runs: the data holds every field, and some constructors read the live
            // game state (SaveVariableData takes the current variables).
            object value = RuntimeHelpers.GetUninitializedObject(typeof(T));

            int count = reader.ReadMapHeader();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                FieldInfo field = Fields.Find(x => x.Name == name);
                if (field == null)
                {
                    reader.Skip();
                    continue;
                }
                field.SetValue(value, MessagePackSerializer.Deserialize(field.FieldType, ref reader, options));
            }
            return (T)value;
        }
    }

    #endregion
}
