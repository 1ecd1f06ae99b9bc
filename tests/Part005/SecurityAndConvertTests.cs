/*
 * Round-trips strings, byte arrays and files through Encryptor with a password, and checks that a
 * wrong password does not give the text back. It also round-trips a value through
 * RijnDaelEncryption with a key, and checks the Util.Convert helpers between NameValueCollection
 * and query-string text in both directions.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text;
using SoftwareERP.Lib.Security;
using SoftwareERPLib.Security;
using Xunit;
using ErpConvert = SoftwareERPLib.Util.Convert;

namespace Tests.Part005
{
    /// <summary>Encryptor and RijnDaelEncryption round trips; the Util.Convert helpers.</summary>
    public class SecurityAndConvertTests
    {
        [Fact]
        public void Encryptor_RoundTrips_StringsBytesAndFiles()
        {
            // The accented characters check that non-ASCII text survives the round trip.
            string cipher = Encryptor.Encrypt("Licença nº 42", "senha");
            Assert.NotEqual("Licença nº 42", cipher);
            Assert.Equal("Licença nº 42", Encryptor.Decrypt(cipher, "senha"));

            byte[] data = Encoding.UTF8.GetBytes("dados binários");
            Assert.Equal(data, Encryptor.Decrypt(Encryptor.Encrypt(data, "senha"), "senha"));

            string plain = Path.GetTempFileName(), encrypted = plain + ".enc", decrypted = plain + ".dec";
            // The file holds 10000 zero bytes; the encrypted file must differ from it and the
            // decrypted one must match it exactly.
            File.WriteAllBytes(plain, new byte[10000]);
            Encryptor.Encrypt(plain, encrypted, "senha");
            Encryptor.Decrypt(encrypted, decrypted, "senha");
            Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(decrypted));
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            File.Delete(plain); File.Delete(encrypted); File.Delete(decrypted);
        }

        [Fact]
        public void Encryptor_WrongPassword_DoesNotGiveTheText()
        {
            string cipher = Encryptor.Encrypt("segredo", "senha");
            string result;
            // A wrong password may throw CryptographicException or return other text; both cases
            // pass, and the null result also passes NotEqual.
            try { result = Encryptor.Decrypt(cipher, "outra"); }
            catch (System.Security.Cryptography.CryptographicException) { result = null; }
            Assert.NotEqual("segredo", result);
        }

        [Fact]
        public void RijnDael_RoundTrip_ThroughTheUrlEscaping()
        {
            string key = RijnDaelEncryption.Encrypt("123456", "CHAVE_DE_TESTE__");
            Assert.Equal("123456", RijnDaelEncryption.Decrypt(key, "CHAVE_DE_TESTE__"));
            // There is no catch here, so Decrypt with the other key must return some text rather
            // than throw.
            Assert.NotEqual("123456", RijnDaelEncryption.Decrypt(key, "OUTRA_CHAVE_____"));
        }

        [Fact]
        public void Convert_CollectionAndStringBothWays()
        {
            NameValueCollection values = new NameValueCollection { { "cnpj", "123" }, { "loja", "Centro" } };
            // Pairs keep their insertion order and are joined with "&".
            Assert.Equal("cnpj=123&loja=Centro", ErpConvert.CollectionToString(values));

            // %C3%A3 is the UTF-8 encoding of "ã", and "+" decodes to a space.
            NameValueCollection parsed = ErpConvert.StringToCollection("cnpj=123&nome=Jo%C3%A3o+Silva");
            Assert.Equal("123", parsed["cnpj"]);
            Assert.Equal("João Silva", parsed["nome"]);
        }
    }
}
