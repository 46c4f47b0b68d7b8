/*
 * Turns a string into Base64 text and back with Triple DES. Both directions derive the same
 * 16-byte key from the MD5 hash of the password, so the password is the only thing the two calls
 * must share. Decrypt must receive exactly what Encrypt returned, because it Base64-decodes its
 * input before decrypting.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class EncDec
{
    public static string Encrypt(string clearText, string Password)
    {
        // Hash the password with MD5 to get a 128-bit result
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] TDESKey = md5.ComputeHash(Encoding.UTF8.GetBytes(Password));

        TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        des.Key = TDESKey;
        // ECB needs no IV, so nothing but the password is needed to reverse the output; PKCS7 pads
        // to 8-byte blocks, e.g. 5 UTF-8 bytes become 8 (12 Base64 characters) and 8 bytes become
        // 16 (24 characters).
        des.Mode = CipherMode.ECB;
        // Padding mode(if any extra byte added)
        des.Padding = PaddingMode.PKCS7;

        byte[] encrypt = Encoding.UTF8.GetBytes(clearText);
        try
        {
            ICryptoTransform cTransform = des.CreateEncryptor();          
            byte[] outputBytes = cTransform.TransformFinalBlock(encrypt, 0, encrypt.Length);
            return Convert.ToBase64String(outputBytes);
        }
        finally
        {
            // Runs even when the transform throws, so both providers are released on every path.
            des.Clear();
            md5.Clear();
        }
    }
    public static string Decrypt(string cipherText, string Password)
    {
        // Hash the password with MD5 to get a 128-bit result
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] TDESKey = md5.ComputeHash(Encoding.UTF8.GetBytes(Password));

        TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        des.Key = TDESKey;
        des.Mode = CipherMode.ECB;
        // Padding mode (if any extra byte added)
        des.Padding = PaddingMode.PKCS7;

        // Decoding sits outside the try, so malformed Base64 throws FormatException instead of
        // returning an empty string.
        byte[] encrypt = Convert.FromBase64String(cipherText);
        try
        {            
            ICryptoTransform cTransform = des.CreateDecryptor();
            byte[] outputBytes = cTransform.TransformFinalBlock(encrypt, 0, encrypt.Length);
            return Encoding.UTF8.GetString(outputBytes);
        }
        catch
        {
            // Padding failures, which most wrong passwords cause, come back as an empty string
            // rather than as an exception.
            return "";
        }
        finally
        {
            des.Clear();
            md5.Clear();
        }
      
    }
}
