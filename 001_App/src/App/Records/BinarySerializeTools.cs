/*
 * Serializable records pairing a name with an RSA key bundle, gathered into one list for batch
 * storage.
 */
using System;
using System.Collections.Generic;

namespace App.Records
{
    [Serializable]
    class RecordEntry
    {
        public KeyModels.RsaKeyBundle Keys;
        public string Name;
    }
}
namespace App.Batches
{
    [Serializable]
    class RecordData {
        public List<App.Records.RecordEntry> Records;
        /// <summary>
        /// Starts Records as an empty list so entries can be added right away.
        /// </summary>
        public RecordData() {
            Records = new List<App.Records.RecordEntry>();
        }
    }
}
