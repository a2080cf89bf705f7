/*
 * Encrypts and decrypts strings with Rijndael in CBC mode for the save files that IData writes and
 * reads. Both directions derive the same 32-byte key from the password and salt fields and use the
 * same fixed IV. Text from EncryptString therefore reads back only while those fields stay
 * unchanged. Encryption pads with zero bytes and returns Base64; decryption turns padding off and
 * strips the NUL characters those zeros become.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class DataLocking
{
    //Cryptography key (should be kept secret)
    private static readonly string passwordHash = "PASSWORD_PLACEHOLDER";
    // Salt key (should be kept secret)
    private static readonly string saltKey = "SALT_PLACEHOLDER";
    // VI Key (should be kept secret)
    private static readonly string viKey = "IV_PLACEHOLDER16";


    public static string EncryptString(string plainText) {
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
        // PBKDF2 with the library's default iteration count; 32 bytes give a 256-bit key, and the
        // matching call in DecryptString must stay identical.
        byte[] keyBytes = new Rfc2898DeriveBytes (passwordHash, Encoding.ASCII.GetBytes (saltKey)).GetBytes (32);
        var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
        // The IV string must encode to 16 ASCII bytes, the default 128-bit block size.
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(viKey));


        byte[] cipherTextBytes;
        using (var memoryStream = new MemoryStream ()) {
            using (var cryptoStream = new CryptoStream (memoryStream, encryptor, CryptoStreamMode.Write)) {
                cryptoStream.Write (plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the last padded block, so ToArray must come after it or
                // the end of the ciphertext is lost.
                cryptoStream.FlushFinalBlock ();
                cipherTextBytes = memoryStream.ToArray ();
                cryptoStream.Close ();
            }
            memoryStream.Close ();
        }
        return Convert.ToBase64String (cipherTextBytes);
    }

    public static string DecryptString(string encryptedText) {
        byte[] cipherTextBytes = Convert.FromBase64String (encryptedText);
        byte[] keyBytes = new Rfc2898DeriveBytes (passwordHash, Encoding.ASCII.GetBytes (saltKey)).GetBytes (32);
        var symmetricKey = new RijndaelManaged () { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(viKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream (memoryStream, decryptor, CryptoStreamMode.Read);
        // With padding off, decryption yields as many bytes as the ciphertext holds, so a buffer
        // of that length fits them.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        return Encoding.UTF8.GetString (plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
    }

    //암호화-복호화 예시 : https://www.c-sharpcorner.com/article/encrypt-and-decrypt-string-in-c-sharp/
}
