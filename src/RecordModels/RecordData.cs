/*
 * Serializable records pairing a name with an RSA key bundle, gathered into one list for batch
 * storage.
 */
using System;
using System.Collections.Generic;

namespace RecordIndex
{
    [Serializable]
    class RecordEntry
    {
        public KeyModels.RsaKeyBundle KeyBundle;
        public string Name;
    }
}
namespace RecordModels
{
    [Serializable]
    class RecordData {
        public List<RecordIndex.RecordEntry> Entries;
        /// <summary>
        /// Starts Entries as an empty list so entries can be added right away.
        /// </summary>
        public RecordData() {
            Entries = new List<RecordIndex.RecordEntry>();
        }
    }
}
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
