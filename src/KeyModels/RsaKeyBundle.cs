using System;

namespace KeyModels
{
    /// <summary>
    /// RSA key pair and the 3DES key encrypted with its public part.
    /// </summary>
    [Serializable]
    class RsaKeyBundle
    {
        public string EncryptedKey;
        public string PublicKey;
        public string PrivateKey;
    }
}
