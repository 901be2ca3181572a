// Stand-in for the maker's Component.CipUtility library: only the members that CyviNia calls.
// Blowfish in ECB mode with PKCS7 padding, through BouncyCastle. Strings go in as UTF-8 and come
// out as Base64; an empty key means the cipher name's own bytes are the key.
using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Component.CipUtility.Entity.Interfaces
{
    public interface ICipherManager
    {
        void InitCipherManager(string cipherName, string key);
        string Encrypt_ECB(string text);
        byte[] Encrypt_ECB(byte[] data);
        string Decrypt_ECB(string text);
        byte[] Decrypt_ECB(byte[] data);
    }
}

namespace Component.CipUtility.Entity.Factories
{
    public static class CipherManagerFactory
    {
        public static Interfaces.ICipherManager BuildCipherManager()
        {
            return new BlowfishCipherManager();
        }
    }

    internal class BlowfishCipherManager : Interfaces.ICipherManager
    {
        private KeyParameter key;

        public void InitCipherManager(string cipherName, string key)
        {
            if (cipherName != "Blowfish_V1")
                throw new NotSupportedException("Cipher not supported: " + cipherName);
            this.key = new KeyParameter(Encoding.UTF8.GetBytes(string.IsNullOrEmpty(key) ? cipherName : key));
        }

        public string Encrypt_ECB(string text)
        {
            return Convert.ToBase64String(Encrypt_ECB(Encoding.UTF8.GetBytes(text)));
        }

        public byte[] Encrypt_ECB(byte[] data)
        {
            return Process(true, data);
        }

        public string Decrypt_ECB(string text)
        {
            return Encoding.UTF8.GetString(Decrypt_ECB(Convert.FromBase64String(text)));
        }

        public byte[] Decrypt_ECB(byte[] data)
        {
            return Process(false, data);
        }

        private byte[] Process(bool encrypt, byte[] data)
        {
            PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new BlowfishEngine(), new Pkcs7Padding());
            cipher.Init(encrypt, key);
            return cipher.DoFinal(data);
        }
    }
}
