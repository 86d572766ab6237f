/*
 * Holds a Name together with its KeyBundle; either may stay null.
 */
using System;

namespace RecordIndex
{
    [Serializable]
    class RecordEntry
    {
        public KeyModels.RsaKeyBundle KeyBundle;
        public string Name;
    }
}
