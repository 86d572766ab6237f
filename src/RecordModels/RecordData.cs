/*
 * Serializable records pairing a name with an RSA key bundle, gathered into one list for batch
 * storage.
 */
using System;
using System.Collections.Generic;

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
