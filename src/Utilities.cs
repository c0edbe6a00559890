using System.Security.Cryptography;
using System.Text;

public static class Utilities
{
    // The PlayerPrefs key of the money hash.
    public static string moneyVerifyField = "moneyVerify";

    /// <summary>
    /// The MD5 of the text as lowercase hex.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
        return System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
