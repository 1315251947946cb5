/*
 * Encrypts UTF-8 text with TripleDES in ECB mode with PKCS7 padding and returns Base64; Decrypt
 * reverses those steps. Both methods build the key the same way from one fixed string, so a value
 * decrypts only when the same useHasing flag is passed that was used to encrypt it.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


/// <summary>
/// CryptorEngine Class to Encrypt and Decrypt string
/// </summary>
/// <remarks>
/// Encrypt and Decrypt TO and FROM Base64 string
/// </remarks>

class CryptorEngine
{

    public static string Encrypt(string ToEncrypt, bool useHasing)
    {
        byte[] keyArray;
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(ToEncrypt);
        string key = "CRYPTOR_KEY_PLACEHOLDER";

        // With hashing, the key is the 16-byte MD5 digest of the string. Without it, the raw UTF-8
        // bytes are used as the key, and TripleDES accepts those only if they are 16 or 24 bytes
        // long.
        if (useHasing)
        {
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
            hashmd5.Clear();
        }
        else
            keyArray = UTF8Encoding.UTF8.GetBytes(key);
        TripleDESCryptoServiceProvider desCrypto = new TripleDESCryptoServiceProvider
        {
            Key = keyArray,
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };

        ICryptoTransform encryptor =desCrypto.CreateEncryptor();
        var resultArray = encryptor.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        desCrypto.Clear();
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }




    public static string Decrypt(string cypherString, bool useHasing)
    {
        byte[] keyArray;
        // Input that is not valid Base64 throws here, before any decryption starts.
        byte[] toEncryptArray = Convert.FromBase64String(cypherString);
        string key = "CRYPTOR_KEY_PLACEHOLDER";
        if (useHasing)
        {   
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
            hashmd5.Clear();
        }
        else
            keyArray = UTF8Encoding.UTF8.GetBytes(key);
        TripleDESCryptoServiceProvider desCrypto = new TripleDESCryptoServiceProvider
        {
            Key = keyArray,
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };

        ICryptoTransform decryptor = desCrypto.CreateDecryptor();
        // A wrong key or flag normally fails the padding check and throws. The catch rethrows, so
        // every failure reaches the caller.
        try
        {
            var resultArray = decryptor.TransformFinalBlock(toEncryptArray, 0,toEncryptArray.Length);
            desCrypto.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray,0,resultArray.Length);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}
