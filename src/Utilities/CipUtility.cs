/*
 * Wraps a cipher manager that is built once per instance and initialised with a named scheme, and
 * exposes encode and decode for strings and byte arrays that forward to its ECB encrypt and
 * decrypt calls. When the manager is null, string methods return an empty string and byte methods
 * return null.
 */
namespace CyviNia.Utilities
{
    public class CipUtility
    {
        Component.CipUtility.Entity.Interfaces.ICipherManager cipherManager;
        public CipUtility()
        {
            cipherManager = Component.CipUtility.Entity.Factories.CipherManagerFactory.BuildCipherManager();
            // Initialisation happens here because the encode and decode methods call the manager
            // with no setup of their own.
            cipherManager.InitCipherManager("Blowfish_V1", "");
        }

        public string encode(string str)
        {
            string retValue = string.Empty;
            if (cipherManager != null)
            {
                retValue = cipherManager.Encrypt_ECB(str);
            }
            return retValue;
        }
        public byte[] encode(byte[] data)
        {
            byte[] retValue = null;
            if (cipherManager != null)
            {
                retValue = cipherManager.Encrypt_ECB(data);
            }
            return retValue;
        }

        public string decode(string str)
        {
            string retValue = string.Empty;
            if (cipherManager != null)
            {
                retValue = cipherManager.Decrypt_ECB(str);
            }

            return retValue;
        }

        public byte[] decode(byte[] data)
        {
            byte[] retValue = null;
            if (cipherManager != null)
            {
                retValue = cipherManager.Decrypt_ECB(data);
            }

            return retValue;
        }
    }
}
