namespace SoftwareERP.Lib.Security
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Rijndael helpers. The password overloads derive the key and IV from the password and one
    /// fixed salt, so a given password and plaintext always give the same output. That output is
    /// what the matching Decrypt overload expects.
    /// </summary>
    public class Encryptor
    {
        /// <summary>
        /// Changing these salt bytes changes every derived key and IV. Anything encrypted before
        /// the change can then no longer be decrypted with the same password.
        /// </summary>
        private static readonly byte[] PasswordSalt = Encoding.ASCII.GetBytes("PASSWORD_SALT_PLACEHOLDER");

        #region Encrypt Methods

        /// <summary>
        /// Encrypt a byte array into a byte array using a key and an IV 
        /// </summary>
        /// <param name="clearData">
        /// Clear data to be encrypted.
        /// </param>
        /// <param name="Key">
        /// Key used to encrypt the data.
        /// </param>
        /// <param name="IV">
        /// IV used to encrypt the data.
        /// </param>
        /// <returns>
        /// Data encrypted.
        /// </returns>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            // Create a MemoryStream to accept the encrypted bytes 
            MemoryStream ms = new MemoryStream();

            // Create a symmetric algorithm for encryption.
            Rijndael alg = Rijndael.Create();
            // The key must be 16, 24 or 32 bytes and the IV 16 bytes for the default 128-bit
            // block; otherwise the setters throw CryptographicException.
            alg.Key = Key;
            alg.IV = IV;

            // Create a CryptoStream through which we are going to be pumping our data. 
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the encryption 
            cs.Write(clearData, 0, clearData.Length);

            // Close the CryptoStream.
            cs.Close();

            // Create the encrypted array and return it 
            byte[] encryptedData = ms.ToArray();

            // With the default PKCS7 padding, the output is the input rounded up to the next
            // multiple of 16, always adding at least one byte. For example, 20 bytes become 32 and
            // 32 bytes become 48.
            return encryptedData;
        }

        /// <summary>
        /// Encrypt a string into a string using a password.
        /// </summary>
        /// <param name="clearText">
        /// Text to be encrypted.
        /// </param>
        /// <param name="Password">
        /// Password used to encrypt the data.
        /// </param>
        /// <returns>
        /// Data encrypted.
        /// </returns>
        public static string Encrypt(string clearText, string Password)
        {
            // Encoding.Unicode is UTF-16LE, two bytes per character. Decrypt(string, string)
            // decodes with the same encoding. For example, "abc" gives 6 bytes, 16 encrypted
            // bytes, and 24 Base64 characters.
            byte[] clearData = Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pwd = new PasswordDeriveBytes(Password, PasswordSalt);
            // The order of the GetBytes calls matters: the first 32 bytes become the key and the
            // next 16 the IV. Every overload uses this order on a fresh PasswordDeriveBytes, so
            // their results are interchangeable.
            byte[] encryptedData = Encryptor.Encrypt(clearData, pwd.GetBytes(32), pwd.GetBytes(16));

            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Encrypt a byte array into a byte array using a password. 
        /// </summary>
        /// <param name="clearData">
        /// Clear data to be encrypted.
        /// </param>
        /// <param name="Password">
        /// Password used to encrypt the data.
        /// </param>
        /// <returns>
        /// Data encrypted.
        /// </returns>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            // We need to turn the password into Key and an IV, 
            // so we use PasswordDeriveBytes to do so
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            return Encryptor.Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Encrypt a file into another file using a password 
        /// </summary>
        /// <param name="fileIn">
        /// Source file.
        /// </param>
        /// <param name="fileOut">
        /// Target file.
        /// </param>
        /// <param name="Password">
        /// Password used to encrypt the data.
        /// </param>
        public static void Encrypt(string fileIn, string fileOut, string Password)
        {
            // First we are going to open the file streams 
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            // FileMode.Create truncates an existing fileOut before any input is read.
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);

            // Then we are going to derive a Key and an IV from the Password and create an algorithm 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            Rijndael alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);

            // Now create a crypto stream through which we are going to be pumping data. 
            // Our fileOut is going to be receiving the encrypted bytes. 
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateEncryptor(), CryptoStreamMode.Write);

            // Now will will initialize a buffer and will be processing the input file in chunks. 
            // This is done to avoid reading the whole file (which can be huge) into memory. 
            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            // The last pass reads 0 bytes and writes an empty chunk. The loop ends when Read
            // returns 0 at end of file.
            do
            {
                // read a chunk of data from the input file 
                bytesRead = fsIn.Read(buffer, 0, bufferLen);

                // encrypt it 
                cs.Write(buffer, 0, bytesRead);
            }
            while (bytesRead != 0);

            // close everything 
            // this will also close the underlying fsOut stream 
            cs.Close();
            fsIn.Close();
        }

        #endregion Encrypt Methods
        #region Decrypt Methods

        /// <summary>
        /// Decrypt a byte array into a byte array using a key and an IV 
        /// </summary>
        /// <param name="cipherData">
        /// Encrypted data to be decrypted.
        /// </param>
        /// <param name="Key">
        /// Key to decrypt the data.
        /// </param>
        /// <param name="IV">
        /// IV to decrypt the data.
        /// </param>
        /// <returns>
        /// Data decrypted.
        /// </returns>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            // Create a MemoryStream that is going to accept the decrypted bytes 
            MemoryStream ms = new MemoryStream();

            // Create a symmetric algorithm.
            Rijndael alg = Rijndael.Create();

            // Key and IV must equal those used to encrypt. A mismatch most often appears at Close
            // as a CryptographicException from the padding check, not at Write.
            alg.Key = Key;
            alg.IV = IV;

            // Create a CryptoStream through which we are going to be pumping our data. 
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the decryption 
            cs.Write(cipherData, 0, cipherData.Length);

            // Close the crypto stream (or do FlushFinalBlock). 
            //This will tell it that we have done our decryption and there is no more data coming in, 
            //and it is now a good time to remove the padding and finalize the decryption process. 
            cs.Close();

            // Now get the decrypted data from the MemoryStream. 
            // Some people make a mistake of using GetBuffer() here, 
            //which is not the right way. 
            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        /// <summary>
        /// Decrypt a string into a string using a password
        /// </summary>
        /// <param name="cipherText">
        /// Text to be decrypted.
        /// </param>
        /// <param name="Password">
        /// Password to decrypt the data.
        /// </param>
        /// <returns>
        /// Data decrypted.
        /// </returns>
        public static string Decrypt(string cipherText, string Password)
        {
            // First we need to turn the input string into a byte array. 
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            // Then, we need to turn the password into Key and IV  
            // We are using salt to make it harder to guess our key 
            // using a dictionary attack -  
            // trying to guess a password by enumerating all possible words. 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            // Now get the key/IV and do the decryption using the function that accepts byte[] arrays. 
            // Key is 32 bytes long, so we use GetBytes(32). IV is 16 bytes long, so we use GetBytes(16). 
            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            // Now we need to turn the resulting byte array into a string. 
            return Encoding.Unicode.GetString(decryptedData);
        }

        /// <summary>
        /// Decrypt a byte array into a byte array using a password.
        /// </summary>
        /// <param name="cipherData">
        /// Encrypted data to be decrypted.
        /// </param>
        /// <param name="Password">
        /// Password to decrypt the data.
        /// </param>
        /// <returns>
        /// Data decrypted.
        /// </returns>
        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            // We need to turn the password into Key and an IV, so we use PasswordDeriveBytes to do so 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            // This derives the key and IV exactly as the byte and string Encrypt overloads do, so
            // data from either of them decrypts here.
            return Encryptor.Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Decrypt a file into another file using a password
        /// </summary>
        /// <param name="fileIn">
        /// Encrypted source file.
        /// </param>
        /// <param name="fileOut">
        /// Output file.
        /// </param>
        /// <param name="Password">
        /// Password used to decrypt the data.
        /// </param>
        public static void Decrypt(string fileIn, string fileOut, string Password)
        {
            // First we are going to open the file streams
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            // fileOut is created or truncated before decryption starts, so a failure part way
            // through leaves a partial file.
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);

            // Then we are going to derive a Key and an IV from the Password and create an algorithm 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            Rijndael alg = Rijndael.Create();
            
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);

            // Now create a crypto stream through which we are going to be pumping data. 
            // Our fileOut is going to be receiving the decrypted bytes. 
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateDecryptor(), CryptoStreamMode.Write);

            // Now will will initialize a buffer and will be processing the input file in chunks. 
            // This is done to avoid reading the whole file (which can be huge) into memory. 
            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            do
            {
                // read a chunk of data from the input file 
                bytesRead = fsIn.Read(buffer, 0, bufferLen);

                // decrypt it 
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);

            // close everything 
            cs.Close(); // this will also close the unrelying fsOut stream 
            fsIn.Close();
        }

        #endregion Decrypt Methods
    }
}
