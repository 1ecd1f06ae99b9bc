// Stand-in for Safer, the outside cipher that TalnoZa/src/Security/BlebsGen.cs encrypts with
// (its source is not in the project). Written from that caller: new Safer(hexKey) and
// EncryptStream(input, output). It implements the published block cipher SAFER+ (128-bit block,
// 128/192/256-bit key, 8/12/16 rounds); the key string is read as hexadecimal, so BlebsGen's
// 64 hex digits give a 256-bit key. Blocks are enciphered one by one (ECB) and a last partial
// block is padded with zero bytes.
using System;
using System.IO;

namespace TalnoZa.Security
{
    internal class Safer
    {
        private const int BLOCK_SIZE = 16;

        private static readonly byte[] EXP = new byte[256];
        private static readonly byte[] LOG = new byte[256];
        private static readonly int[] SHUFFLE = { 8, 11, 12, 15, 2, 1, 6, 5, 10, 9, 14, 13, 0, 7, 4, 3 };

        private byte[][] mbytSubKeys;
        private int mintRounds;

        static Safer()
        {
            // EXP[i] = 45^i mod 257, where 256 is stored as 0; LOG is its inverse.
            int value = 1;
            for (int i = 0; i < 256; i++)
            {
                EXP[i] = (byte)(value & 0xFF);
                LOG[EXP[i]] = (byte)i;
                value = (value * 45) % 257;
            }
        }

        public Safer(string key)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            if (key.Length % 2 != 0)
                throw new ArgumentException("A chave deve ter um número par de dígitos hexadecimais.", "key");

            byte[] bytKey = new byte[key.Length / 2];
            for (int i = 0; i < bytKey.Length; i++)
                bytKey[i] = Convert.ToByte(key.Substring(i * 2, 2), 16);

            ExpandKey(bytKey);
        }

        private void ExpandKey(byte[] key)
        {
            switch (key.Length)
            {
                case 16: mintRounds = 8; break;
                case 24: mintRounds = 12; break;
                case 32: mintRounds = 16; break;
                default: throw new ArgumentException("A chave deve ter 128, 192 ou 256 bits.", "key");
            }

            // The key register is the key plus one parity byte (the XOR of all key bytes).
            byte[] register = new byte[key.Length + 1];
            for (int i = 0; i < key.Length; i++)
            {
                register[i] = key[i];
                register[key.Length] ^= key[i];
            }

            mbytSubKeys = new byte[2 * mintRounds + 1][];
            mbytSubKeys[0] = new byte[BLOCK_SIZE];
            Array.Copy(key, mbytSubKeys[0], BLOCK_SIZE);

            for (int p = 2; p <= 2 * mintRounds + 1; p++)
            {
                for (int i = 0; i < register.Length; i++)
                    register[i] = (byte)((register[i] << 3) | (register[i] >> 5));

                byte[] subKey = new byte[BLOCK_SIZE];
                for (int i = 0; i < BLOCK_SIZE; i++)
                {
                    // Bias words: 45^(45^(17p+i+1)) for the first 17 subkeys, 45^(17p+i+1)
                    // for the later ones (192- and 256-bit keys).
                    int exponent = (17 * p + i + 1) & 0xFF;
                    byte bias = (p <= 17) ? EXP[EXP[exponent]] : EXP[exponent];
                    subKey[i] = (byte)(register[(p - 1 + i) % register.Length] + bias);
                }
                mbytSubKeys[p - 1] = subKey;
            }
        }

        /// <summary>
        /// True for the byte positions 0, 3, 4, 7, 8, 11, 12 and 15, which take XOR then EXP in the
        /// first half of a round; the others take ADD then LOG.
        /// </summary>
        private static bool IsXorPosition(int index)
        {
            int mod = index & 3;
            return mod == 0 || mod == 3;
        }

        public void EncryptBlock(byte[] block)
        {
            byte[] temp = new byte[BLOCK_SIZE];
            for (int r = 0; r < mintRounds; r++)
            {
                byte[] k1 = mbytSubKeys[2 * r];
                byte[] k2 = mbytSubKeys[2 * r + 1];
                for (int i = 0; i < BLOCK_SIZE; i++)
                {
                    if (IsXorPosition(i))
                        block[i] = (byte)(EXP[block[i] ^ k1[i]] + k2[i]);
                    else
                        block[i] = (byte)(LOG[(byte)(block[i] + k1[i])] ^ k2[i]);
                }

                // Four layers of the pseudo-Hadamard transform with the Armenian shuffle between
                // them.
                for (int layer = 0; layer < 4; layer++)
                {
                    for (int i = 0; i < BLOCK_SIZE; i += 2)
                    {
                        byte a = block[i];
                        byte b = block[i + 1];
                        block[i] = (byte)(2 * a + b);
                        block[i + 1] = (byte)(a + b);
                    }
                    if (layer == 3)
                        break;
                    for (int i = 0; i < BLOCK_SIZE; i++)
                        temp[i] = block[SHUFFLE[i]];
                    Array.Copy(temp, block, BLOCK_SIZE);
                }
            }

            byte[] kLast = mbytSubKeys[2 * mintRounds];
            for (int i = 0; i < BLOCK_SIZE; i++)
                block[i] = IsXorPosition(i) ? (byte)(block[i] ^ kLast[i]) : (byte)(block[i] + kLast[i]);
        }

        public void EncryptStream(Stream input, Stream output)
        {
            byte[] block = new byte[BLOCK_SIZE];
            int read;
            while ((read = ReadBlock(input, block)) > 0)
            {
                for (int i = read; i < BLOCK_SIZE; i++)
                    block[i] = 0;
                EncryptBlock(block);
                output.Write(block, 0, BLOCK_SIZE);
            }
        }

        private static int ReadBlock(Stream input, byte[] block)
        {
            int total = 0;
            int read;
            while (total < BLOCK_SIZE && (read = input.Read(block, total, BLOCK_SIZE - total)) > 0)
                total += read;
            return total;
        }
    }
}
