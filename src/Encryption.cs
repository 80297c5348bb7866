/*
 * Encrypts and decrypts strings with Rijndael/AES. The password is turned into a key and IV
 * through PBKDF2, so the same password always reproduces the same key and IV. Ciphertext is
 * carried as Base64 of the encrypted UTF-8 bytes, and DecryptString reverses each step in the
 * opposite order.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;

public class Encryption
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// 文字列をAESで暗号化する
    /// </summary>
    /// <param name="sourceString">暗号化する文字列</param>
    /// <param name="password">暗号化に使用するパスワード</param>
    /// <returns>暗号化された文字列</returns>
    public string EncryptString(string sourceString, string password)
    {
        RijndaelManaged rijndael = new RijndaelManaged();

        byte[] key, iv;
        // With the RijndaelManaged defaults of a 256-bit key and a 128-bit block, this asks for 32
        // key bytes and 16 IV bytes.
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;

        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);
        ICryptoTransform encryptor = rijndael.CreateEncryptor();
        // TransformFinalBlock handles the whole input at once with the default PKCS7 padding, so
        // even an empty string yields one 16-byte block.
        byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        encryptor.Dispose();

        return System.Convert.ToBase64String(encBytes);
    }

    /// <summary>
    /// AESで暗号化された文字列を複合化する
    /// </summary>
    /// <param name="sourceString">複合化する文字列</param>
    /// <param name="password">暗号化に使用したパスワード</param>
    /// <returns>複合化された文字列</returns>
    public string DecryptString(string sourceString, string password)
    {
        RijndaelManaged rijndael = new RijndaelManaged();

        byte[] key, iv;
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;

        // Invalid Base64 throws FormatException; a wrong password typically makes the padding
        // check on the final block fail with CryptographicException.
        byte[] strBytes = System.Convert.FromBase64String(sourceString);
        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        byte[] decBytes = decryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        decryptor.Dispose();

        return System.Text.Encoding.UTF8.GetString(decBytes);
    }

    /// <summary>
    /// パスワードから共有キーと初期化ベクタを生成する
    /// </summary>
    /// <param name="password">基になるパスワード</param>
    /// <param name="keySize">共有キーのサイズ（ビット）</param>
    /// <param name="key">作成された共有キー</param>
    /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
    /// <param name="iv">作成された初期化ベクタ</param>
    private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);

        deriveBytes.IterationCount = 1000;

        key = deriveBytes.GetBytes(keySize / 8);
        // Key and IV come in sequence from one derivation stream, so the IV is the bytes that
        // follow the key; swapping these two calls would change both values.
        iv = deriveBytes.GetBytes(blockSize / 8);
    }
}
