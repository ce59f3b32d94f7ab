using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// class to perfom encryption.
/// </summary>
public static class EncryptionHelper
{
    /// <summary>
    /// method using AES-encryption with password and salt, returning a base64 string.
    /// </summary>
    public static string Encrypt(string clearText, string pass)
    {
        byte[] clearBytes = Encoding.Unicode.GetBytes(clearText); // using unicode

        using (Aes encryptor = Aes.Create())
        {
            // The same fixed salt and password give the same key and IV on every call, so equal
            // inputs always give equal ciphertext, which Decrypt depends on to reverse it.
            Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(pass, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            // Key is read before IV from one derive stream; Decrypt must read in the same order
            // and sizes, 32 then 16 bytes.
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);
            using (MemoryStream ms = new MemoryStream()) // using memory
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write)) // using cryptostream
                {
                    cs.Write(clearBytes, 0, clearBytes.Length);
                    // Closing the CryptoStream flushes the final padded block; reading ms before
                    // this would lose it.
                    cs.Close();
                }
                clearText = Convert.ToBase64String(ms.ToArray()); // convert cipher text to base64
            }
        }

        return clearText;
    }

    /// <summary>
    /// method using AES-decryption with password and salt, returning a string clear readable.
    /// </summary>
    public static string Decrypt(string cipherText, string pass)
    {
        // Restores "+" that turns into a space when base64 passes through URL-style decoding.
        cipherText = cipherText.Replace(" ", "+");
        byte[] cipherBytes = Convert.FromBase64String(cipherText);
        using (Aes encryptor = Aes.Create())
        {
            Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(pass, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherBytes, 0, cipherBytes.Length);
                    cs.Close();
                }
                // Must match the UTF-16 encoding used in Encrypt, or the text comes back garbled.
                cipherText = Encoding.Unicode.GetString(ms.ToArray()); // Converting back
            }
        }
        return cipherText;
    }

    /// <summary>
    /// method converting a string to base64-string.
    /// </summary>
    public static string encrypt64(string klartext)
    {
        byte[] text = System.Text.Encoding.UTF8.GetBytes(klartext);
        string cipher = System.Convert.ToBase64String(text);
        return cipher;
    }

    /// <summary>
    /// method converting a base64-string to clear-text string.
    /// </summary>
    public static string decrypt64(string cipher)
    {
        byte[] data = System.Convert.FromBase64String(cipher);
        string klartext = System.Text.Encoding.UTF8.GetString(data);
        return klartext;
    }

    /// <summary>
    /// method using a key to encrypt a text with a simple cipher.
    /// </summary>
    public static string encryptChiffre(string text, string key)
    {
        if(key != string.Empty)
        {
            string result = string.Empty;
            int x = 0;
            foreach(char ch in text)
            {
                int code = ch;
                // Shift each character by the matching key character, cycling through the key;
                // with "1" (49) and key char "A" (65) the result is 114.
                code += key[x];
                // Wraps by 255, not 256, so decryptChiffre must use the same modulus. Inputs above
                // char 255 still yield codes over 255.
                if(code > 255)
                {
                    code -= 255;
                }
                result += (char)code;
                x++;
                if(x > key.Length - 1)
                {
                    x = 0;
                }
            }
            return result;
        }
        // An empty key leaves text unchanged; a null key throws here on key.Length only inside the
        // loop, never on the comparison.
        return text;
    }

    /// <summary>
    /// method decryption a text with a simple cipher using a key.
    /// </summary>
    public static string decryptChiffre(string text, string key)
    {
        if(key != string.Empty)
        {
            string result = string.Empty;
            int x = 0;
            foreach(char ch in text)
            {
                int code = ch;
                code -= key[x];
                // Reverses the 255 wrap, e.g. a code of 10 with key 65 gives -55, then 200.
                if(code < 0)
                {
                    code = 255 + code;
                }
                result += (char)code;
                x++;
                if(x > key.Length - 1)
                {
                    x = 0;
                }
            }
            return result;
        }
        return text;
    }

}
