/*
 * Encrypts and decrypts strings with 256-bit-block Rijndael in CBC mode using a fixed key and IV,
 * reached through a lazily created shared instance. Encrypt turns UTF-8 text into Base64
 * ciphertext, and Decrypt reverses it. Both build an identically configured cipher, so the two
 * must stay in step or round trips fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
public class CryptManager
{
    /// <summary>
    /// Key and IV must each decode from Base64 to 32 bytes to match the 256-bit key and block sizes
    /// set below.
    /// </summary>
    private string key = "RA50nYh7hp0qsycc2YBeBwCuQ3/Pe9QQMR6zTVRN6BQ=";
    private string iv = "wLa6xsK1Gr6I3C/HPW0rmxguJ3sFQxXL+D+j6bcc0hg=";
    static CryptManager _instance = null;
    public static CryptManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new CryptManager();

            return _instance;
        }
    }
    public CryptManager()
    {

    }

    public string Encrypt(string Input)
    {
        var RijndaelCipher = new RijndaelManaged();
        RijndaelCipher.KeySize = 256;
        // A 256-bit block is Rijndael rather than AES, so other AES tools cannot read this output.
        RijndaelCipher.BlockSize = 256;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.Padding = PaddingMode.PKCS7;
        RijndaelCipher.Key = Convert.FromBase64String(key);
        RijndaelCipher.IV = Convert.FromBase64String(iv);

        var Encryptor = RijndaelCipher.CreateEncryptor(RijndaelCipher.Key, RijndaelCipher.IV);

        byte[] result = null;
        // With a 32-byte block and PKCS7, a 5-byte input becomes 32 bytes (44 Base64 characters),
        // and an empty string still yields one full padding block.
        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, Encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                var InputB = System.Text.Encoding.UTF8.GetBytes(Input);

                cryptoStream.Write(InputB, 0, InputB.Length);
            }
            // Read only after the CryptoStream is disposed, because disposing writes the final
            // padded block.
            result = memoryStream.ToArray();
        }
        return Convert.ToBase64String(result);
    }

    /// <summary>
    /// Throws FormatException on invalid Base64, and CryptographicException when the padding fails
    /// to verify on dispose.
    /// </summary>
    public string Decrypt(string Input)
    {
        var RijndaelCipher = new RijndaelManaged();
        RijndaelCipher.KeySize = 256;
        RijndaelCipher.BlockSize = 256;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.Padding = PaddingMode.PKCS7;
        RijndaelCipher.Key = Convert.FromBase64String(key);
        RijndaelCipher.IV = Convert.FromBase64String(iv);

        var Decryptor = RijndaelCipher.CreateDecryptor();
        byte[] result = null;
        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, Decryptor, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                var InputB = Convert.FromBase64String(Input);

                cryptoStream.Write(InputB, 0, InputB.Length);
            }
            result = memoryStream.ToArray();
        }

        return Encoding.UTF8.GetString(result);
    }
}
