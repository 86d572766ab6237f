using System;
using System.Security.Cryptography;
using RecordStorage;
using UnityEngine;

namespace TripleDesStreams
{
    /// <summary>
    /// 加密解密
    /// </summary>
    class TripleDesCipher
    {
        public TripleDESCryptoServiceProvider tripleDes;
        private int keyLength = 24;
        private int ivLength = 8;


        public TripleDesCipher()
        {
            tripleDes = new TripleDESCryptoServiceProvider();
            tripleDes.GenerateIV();
            tripleDes.GenerateKey();
        }

        public CryptoStream CreateEncryptStream(System.IO.Stream stream, byte[] key, byte[] IV)
        {
            stream.SetLength(0);
            CryptoStream binWriter = new CryptoStream(stream,
                new TripleDESCryptoServiceProvider().CreateEncryptor(key, IV),
                CryptoStreamMode.Write);
            return binWriter;
        }


        public CryptoStream CreateEncryptStreamWithKey(System.IO.Stream stream)
        {
            stream.SetLength(0);
            CryptoStream binWriter = new CryptoStream(stream,
                new TripleDESCryptoServiceProvider().CreateEncryptor(tripleDes.Key, tripleDes.IV),
                CryptoStreamMode.Write);
            return binWriter;
        }

        public System.IO.Stream DecryptStream(System.IO.Stream Input)
        {
            return DecryptStreamWithKey(Input, tripleDes.Key, tripleDes.IV);
        }


        public System.IO.Stream DecryptStreamWithKey(System.IO.Stream Input, byte[] key, byte[] IV)
        {
            using (ICryptoTransform decryptor = new TripleDESCryptoServiceProvider().CreateDecryptor(key, IV))
            using (CryptoStream DecryptStream = new CryptoStream(Input, decryptor, CryptoStreamMode.Read, true))
            {
                byte[] msArray = new byte[Input.Length];
                int total = 0, read;
                while (total < msArray.Length && (read = DecryptStream.Read(msArray, total, msArray.Length - total)) > 0)
                    total += read;
                return new System.IO.MemoryStream(msArray, 0, total);
            }
        }


        private void CreateEntry(String clType)
        {
            string keyBase64 = GetKeyBase64();
            KeyModels.RsaKeyBundle keyBundle =
                CreateKeyBundle(keyBase64);

            RecordIndex.RecordEntry entry =
                new RecordIndex.RecordEntry();
            entry.KeyBundle = keyBundle;
            entry.Name = clType;
            // 添加数据
            RecordStorage.RecordManager.Instance.LoadRecord(
                RecordStorage.RecordManager.Instance.GetRecordPath());
            RecordManager.Instance.AddEntry(entry);
        }

        public void InitializeKey(String clType, bool whetherNew)
        {
            if (whetherNew)
            {
                if (System.IO.File.Exists(RecordManager.Instance.GetRecordPath() + "aa"))
                    System.IO.File.Delete(RecordManager.Instance.GetRecordPath() + "aa");
                if (System.IO.File.Exists(RecordManager.Instance.GetRecordPath()))
                    System.IO.File.Delete(RecordManager.Instance.GetRecordPath());

            }

            RecordManager.Instance.LoadRecord(RecordManager.Instance.GetRecordPath());
            KeyModels.RsaKeyBundle keyBundle =
                RecordManager.Instance.FindEntry(clType);
            if (keyBundle == null)
            {
                CreateEntry(clType);
                keyBundle = RecordManager.Instance.FindEntry(clType);
            }

            String keyText = DecryptWithPrivateKey(keyBundle.EncryptedKey,
                keyBundle.PrivateKey);
            tripleDes = new TripleDESCryptoServiceProvider();

            byte[] key1 = new byte[keyLength];
            byte[] key2 = new byte[ivLength];
            SplitKey(keyText, ref key1, ref key2);
            tripleDes.Key = key1;
            tripleDes.IV = key2;
        }


        public String ConcatToBase64(byte[] headerIdentifyBy, byte[] bodyLengthBy)
        {
            byte[] totalBy = new byte[headerIdentifyBy.Length +
                                      bodyLengthBy.Length];
            Array.Copy(headerIdentifyBy, totalBy, headerIdentifyBy.Length);
            Array.Copy(bodyLengthBy, 0, totalBy, headerIdentifyBy.Length,
                bodyLengthBy.Length);
            return Convert.ToBase64String(totalBy);
        }


        private String GetKeyBase64(
        )
        {
            return ConcatToBase64(tripleDes.Key, tripleDes.IV);
        }

        private void SplitKey(string ned, ref byte[] key1, ref byte[] key2)
        {
            byte[] frd = Convert.FromBase64String(ned);

            Array.Copy(frd, key1, key1.Length);
            Array.Copy(frd, key1.Length, key2, 0, key2.Length);
        }

        private KeyModels.RsaKeyBundle
        CreateKeyBundle(string kgIncth)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            String PublicKey = rsa.ToXmlString(false); //公钥
            String PrivateKey = rsa.ToXmlString(true); //私钥
            rsa.Clear();
            byte[] needEncryptData = System.Text.Encoding.UTF8.GetBytes(kgIncth);
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(PublicKey);
            byte[] encryptedData = rsaProvider.Encrypt(needEncryptData, false);
            KeyModels.RsaKeyBundle keyBundle = new KeyModels.RsaKeyBundle();
            keyBundle.EncryptedKey = Convert.ToBase64String(encryptedData);
            keyBundle.PublicKey = PublicKey;
            keyBundle.PrivateKey = PrivateKey;
            return keyBundle;
        }

        private String DecryptWithPrivateKey
            (string gVacS16923, string ooGnRuK10)
        {
            //base64位字符串解密
            byte[] encryptedData = Convert.FromBase64String(gVacS16923);
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(ooGnRuK10);
            byte[] decryptedData = rsaProvider.Decrypt(encryptedData, false);
            string decrypString = System.Text.Encoding.UTF8.GetString(decryptedData);
            return decrypString;
        }
    }
}
