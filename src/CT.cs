using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Crypto helpers for Lua. HashPassword is a SHA-256 hash in lower-case hex. The ciphers
/// (Encrypt, Decrypt, abc, gtm and DES with the fixed key) hide the game's own strings: they are
/// not part of this build, and each throws, which reaches Lua as a Lua error.
/// </summary>
public class CT
{
    public static string m1, m2, m3, m_strEncryptKey;

    public static string HashPassword(string password)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();
    }

    public static string Encrypt(string text, string key) { throw NotInBuild("Encrypt"); }
    public static string Decrypt(string text, string key) { throw NotInBuild("Decrypt"); }
    public static void abc(string a, string b, string c) { throw NotInBuild("abc"); }
    public static string gtm() { throw NotInBuild("gtm"); }
    public static string DesEncryptFixKey(string text) { throw NotInBuild("DesEncryptFixKey"); }
    public static string DesDecryptFixKey(string text) { throw NotInBuild("DesDecryptFixKey"); }

    static NotSupportedException NotInBuild(string name)
    {
        return new NotSupportedException("CT." + name + " hides the game's own strings and is not part of this build");
    }
}
