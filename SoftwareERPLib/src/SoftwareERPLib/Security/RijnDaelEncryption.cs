using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;


namespace SoftwareERPLib.Security
{
    #region Encryption using the Rijindael encryption algorithm
    /// <summary>
    /// Encryption using the Rijindael encryption algorithm
    /// The Rijndael cipher is an encryption algorithm selected by the US
    /// government as an official standard, and is expected to subsequently
    /// become an international standard.
    /// </summary>
    public class RijnDaelEncryption
    {
        #region Constants
        /// <summary>
        /// 16 bytes is both the key length and the minimum IV length, matching the 128-bit KeySize
        /// and BlockSize set in InitCipher.
        /// </summary>
        const int BLOCK_LENGTH = 16;
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RijnDaelEncryption()
        {
            // Set the default IV of 128 bits (16 bytes).
            _IV = new byte[] {
                                  0x12,0x34,0x56,0x78, 
                                  0x90,0xAB,0xCD,0xEF,
                                  0x21,0x43,0x65,0x87,
                                  0x09,0xBA,0xDC,0xFE
	                         };
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Static method to decrypt a string, assuming it was encoded
        /// using RijnDael.Encrypt - allowing you to not have
        /// to bother creating an instance of Encrpyption.RijnDael.
        /// </summary>
        /// <param name="strText">Text to decrypt</param>
        /// <param name="strPassword">Password to decrypt with</param>
        /// <returns>The decrypted text</returns>
        public static string Decrypt(string strText, string strPassword)
        {
            // A fresh instance carries the constructor's IV, which is what Encrypt used; unescape
            // is true, pairing with the escaped output of the static Encrypt.
            RijnDaelEncryption rijnDael = new RijnDaelEncryption();
            return rijnDael.Decrypt(strText, strPassword, true);
        }

        /// <summary>
        /// Static method to encrypot a string using RijnDael -
        /// * saves worrying about instantiating an instance of
        /// Encrpyption.RijnDael.
        /// </summary>
        /// <param name="strText">Text to encrypt</param>
        /// <param name="strPassword">Password to encrypt with</param>
        /// <returns>The encrypted text</returns>
        public static string Encrypt(string strText, string strPassword)
        {
            RijnDaelEncryption rijnDael = new RijnDaelEncryption();
            // Escape is true, so the result is URI-escaped Base64 and must be read back with
            // unescape set.
            return rijnDael.Encrypt(strText, strPassword, true);
        }

        #endregion

        #region Properties

        #endregion

        #region Helper functions

        /// <summary>
        /// Initializes the Rijndael encryption/decryption class.
        /// </summary>
        /// <param name="encryptionKey">The encryption key to use for encryption.</param>
        /// <returns>An initialized Rijndael object.</returns>
        private RijndaelManaged InitCipher(string encryptionKey)
        {
            // Initialize the Rijndael object used to encrypt/decrypt the data.
            RijndaelManaged cipher = new RijndaelManaged();
            // With a 128-bit key size the key array assigned below must be exactly 16 bytes.
            cipher.KeySize = 128;
            cipher.BlockSize = 128;

            // Convert the private key into a 16 byte (new UTF8Encoding()) vector.
            byte[] encryptionKeyBytes = System.Text.Encoding.UTF8.GetBytes(encryptionKey);

            // Copy the encryption key bytes to a working 16 byte vector.
            byte[] key = new byte[BLOCK_LENGTH]; // a Rijndael (AES/Yeah!) 128 bit key
            // The password's UTF-8 bytes are cut or zero-filled to 16. Example: "abc" gives 3
            // bytes then 13 zeros; two passwords that share their first 16 bytes produce the same
            // key.
            for (int n = 0; n < BLOCK_LENGTH && n < encryptionKeyBytes.Length; n++)
            {
                key[n] = encryptionKeyBytes[n];
            }

            // Assign encryption key.
            cipher.Key = key;


            // Assign the IV (Initialization Vector) to the private IV byte vector.
            if (_IV.Length < BLOCK_LENGTH)
            {
                // The IV has been set invalidly - so Generate a new one.
                cipher.GenerateIV();
            }
            else
            {
                // Decrypt only works with the IV Encrypt used; both get the constructor's value
                // here.
                cipher.IV = _IV;
            }

            // Zero padding stores no length, so Decrypt ends the text at the first zero byte; a
            // plaintext containing '\0' comes back cut short at that point.
            cipher.Padding = PaddingMode.Zeros;
            cipher.Mode = CipherMode.CBC;

            return (cipher);
            // return the initialized Rijindael object
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Decrypt a string.
        /// </summary>
        /// <param name="stringToDecrypt">The Rijndael encrypted string to be decrypted.</param>
        /// <param name="encryptionKey">The encryption key to use for decryption.</param>
        /// <param name="unescape">If unescape, decode %XX hex characters first.</param>
        /// <returns>The decrypted string.</returns>
        public string Decrypt(string stringToDecrypt, string encryptionKey, bool unescape)
        {
            if (unescape)
            {
                stringToDecrypt = Uri.UnescapeDataString(stringToDecrypt);
            }

            int lngTextLength = stringToDecrypt.Length;

            // Initialize the Rinjndael engine.
            RijndaelManaged objCipher = this.InitCipher(encryptionKey);
            ICryptoTransform objTransform = objCipher.CreateDecryptor();
            try
            {
                // Convert.FromBase64String throws FormatException if the text is not valid Base64
                // after unescaping.
                MemoryStream objMemStreamIn = new MemoryStream(Convert.FromBase64String(stringToDecrypt));
                CryptoStream objStream = new CryptoStream(objMemStreamIn, objTransform, CryptoStreamMode.Read);
                // Base64 text is always longer than its decoded bytes (4 characters per 3 bytes,
                // e.g. 24 characters hold 16 bytes), so this buffer has room for the whole
                // plaintext.
                byte[] arrDataOut = new byte[stringToDecrypt.Length];
                objStream.Read(arrDataOut, 0, stringToDecrypt.Length);
                int bytesReceived = 0;
                // Counts bytes up to the first zero, which drops the zero padding and any unused
                // buffer space.
                foreach (byte posByte in arrDataOut)
                {
                    if (posByte == 0)
                    {
                        break;
                    }
                    bytesReceived += 1;
                }
                string result = System.Text.Encoding.UTF8.GetString(arrDataOut, 0, bytesReceived);
                return result;
            }
            catch (Exception err)
            {
                throw err;
            }
        }


        /// <summary>
        /// Encrypt a string with aes
        /// </summary>
        /// <param name="stringToEncrypt">The string to encrypt.</param>
        /// <param name="encryptionKey">The encryption key to use for encryption.</param>
        /// <param name="escape">If escape, encode non-URL safe strings to %XX
        /// hexadecinmal strings.</param>
        /// <returns>The encrypted Rinjndael string.</returns>
        public string Encrypt(string stringToEncrypt, string encryptionKey, bool escape)
        {
            try
            {
                RijndaelManaged objCipher = this.InitCipher(encryptionKey);
                ICryptoTransform objTransform = objCipher.CreateEncryptor();

                // Setup the memory stream with the text.
                MemoryStream objMemStreamOut = new MemoryStream();
                // The last block is written only by FlushFinalBlock below; reading the memory
                // stream before that would lose it.
                CryptoStream objStream = new CryptoStream(objMemStreamOut,
                                                       objTransform,
                                                       CryptoStreamMode.Write);

                // Write the string to a array buffer.
                byte[] bytesData = System.Text.Encoding.UTF8.GetBytes(stringToEncrypt);

                // Set the CryptoStream to write the data.
                objStream.Write(bytesData, 0, bytesData.Length);

                // Flush the stream to commit the encryption.
                objStream.FlushFinalBlock();

                // return the encrypted string as a 64 bit string..
                if (escape)
                    return System.Uri.EscapeUriString(Convert.ToBase64String(objMemStreamOut.ToArray()));
                else
                    return Convert.ToBase64String(objMemStreamOut.ToArray());
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion

        #region Storage

        /// <summary>
        /// Private key.
        /// </summary>
        private string _key;

        /// <summary>
        /// Private initialization vector.
        /// </summary>
        private byte[] _IV;

        #endregion
    }

    #endregion
}
