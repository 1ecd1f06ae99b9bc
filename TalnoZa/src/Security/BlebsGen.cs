/*
 * Builds an encrypted block from the current local time, cut down to the minute. The tick count is
 * written four times into 32 bytes, and a byte-reversed copy is hex-encoded into a key string.
 * Safer is created with that key and encrypts the unreversed bytes. Calls within the same minute
 * give the same input and the same key.
 */
using System;
using System.Text;
using System.IO;

namespace TalnoZa.Security {
    internal class BlebsGen {

        /// <summary>
        /// Two uppercase hex digits per byte, so 0x0A becomes "0A" and 32 bytes become 64
        /// characters.
        /// </summary>
        private static string ToHexString(byte[] objBuffer) {
            StringBuilder objStr = new StringBuilder();
            foreach (byte bt in objBuffer) {
                objStr.AppendFormat("{0:X2}", bt);
            }
            return objStr.ToString();
        }

        public static byte[] Generate() {
            //BLOCO 1 (32 bytes para encriptar)

            DateTime dt = DateTime.Now;
            // Seconds and milliseconds are dropped, so the ticks change only once a minute.
            DateTime dt2 = new DateTime(dt.Year, DateTime.Now.Month,
                DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            long ticks = dt2.Ticks;

            byte[] obj1 = new byte[32];
            using (BinaryWriter objWriter = new BinaryWriter(new MemoryStream(obj1))) {
                // BinaryWriter writes each long as 8 little-endian bytes, and four writes fill
                // exactly 32.
                objWriter.Write(ticks);
                objWriter.Write(ticks);
                objWriter.Write(ticks);
                objWriter.Write(ticks);
            }

            //BLOCO 2 - Inverte todos os bytes do BLOCO 1
            byte[] obj2 = new byte[32];
            int intIndex = 0;
            // Reverses the order: obj2[0] receives obj1[31], and so on down.
            for (int intI = obj2.Length - 1; intI >= 0; intI--) {
                obj2[intIndex] = obj1[intI];
                intIndex++;
            }

            //BLOCO 3 - Transforma em hexadecimal string
            string strHex = ToHexString(obj2);

            Safer objSafer = new Safer(strHex);
            MemoryStream objIn = new MemoryStream(obj1);
            MemoryStream objOut = new MemoryStream();
            // The unreversed block is the data encrypted; the reversed copy only supplies the key.
            objSafer.EncryptStream(objIn, objOut);
            return objOut.ToArray();
        }
    }
}
