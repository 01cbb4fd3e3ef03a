using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
public class CryptManager
{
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
        RijndaelCipher.BlockSize = 256;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.Padding = PaddingMode.PKCS7;
        RijndaelCipher.Key = Convert.FromBase64String(key);
        RijndaelCipher.IV = Convert.FromBase64String(iv);

        var Transform = RijndaelCipher.CreateEncryptor(RijndaelCipher.Key, RijndaelCipher.IV);

        byte[] result = null;
        using (var Mem1 = new MemoryStream())
        {
            using (var CryptoS1 = new CryptoStream(Mem1, Transform, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                var InputB = System.Text.Encoding.UTF8.GetBytes(Input);

                CryptoS1.Write(InputB, 0, InputB.Length);
            }
            result = Mem1.ToArray();
        }
        return Convert.ToBase64String(result);
    }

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
        using (var Mem1 = new MemoryStream())
        {
            using (var CryptoS1 = new CryptoStream(Mem1, Decryptor, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                var InputB = Convert.FromBase64String(Input);

                CryptoS1.Write(InputB, 0, InputB.Length);
            }
            result = Mem1.ToArray();
        }

        return Encoding.UTF8.GetString(result);
    }
}
