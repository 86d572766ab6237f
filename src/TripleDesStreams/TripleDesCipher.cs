/*
 * Manages a TripleDES key and IV that persist through the record store, and builds encrypting or
 * decrypting streams with them. InitializeKey loads the record. When no entry exists for the name,
 * it stores the random key and IV as Base64 text encrypted with a new RSA key pair. It then
 * decrypts that entry with its private key and installs the key and IV. The stream methods either
 * take an explicit key and IV or use the instance's current ones.
 */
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
            // A fresh random key and IV are made here; they are kept only if InitializeKey stores
            // them in a new entry.
            tripleDes.GenerateIV();
            tripleDes.GenerateKey();
        }

        public CryptoStream CreateEncryptStream(System.IO.Stream stream, byte[] key, byte[] IV)
        {
            // The target is truncated first, so it must be writable and seekable. The caller must
            // flush the final block or close the returned stream to write the padding.
            stream.SetLength(0);
            CryptoStream encryptStream = new CryptoStream(stream,
                new TripleDESCryptoServiceProvider().CreateEncryptor(key, IV),
                CryptoStreamMode.Write);
            return encryptStream;
        }


        public CryptoStream CreateEncryptStreamWithKey(System.IO.Stream stream)
        {
            stream.SetLength(0);
            CryptoStream encryptStream = new CryptoStream(stream,
                new TripleDESCryptoServiceProvider().CreateEncryptor(tripleDes.Key, tripleDes.IV),
                CryptoStreamMode.Write);
            return encryptStream;
        }

        public System.IO.Stream DecryptStream(System.IO.Stream input)
        {
            return DecryptStreamWithKey(input, tripleDes.Key, tripleDes.IV);
        }


        public System.IO.Stream DecryptStreamWithKey(System.IO.Stream input, byte[] key, byte[] IV)
        {
            using (ICryptoTransform decryptor = new TripleDESCryptoServiceProvider().CreateDecryptor(key, IV))
            using (CryptoStream decryptStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read, true))
            {
                // The input is left open, and the buffer is sized to the whole ciphertext, which
                // is never shorter than the unpadded plaintext. For example, 48 ciphertext bytes
                // holding 45 bytes of data give total 45.
                byte[] msArray = new byte[input.Length];
                int total = 0, read;
                while (total < msArray.Length && (read = decryptStream.Read(msArray, total, msArray.Length - total)) > 0)
                    total += read;
                return new System.IO.MemoryStream(msArray, 0, total);
            }
        }


        private void CreateEntry(String keyName)
        {
            string keyBase64 = GetKeyBase64();
            KeyModels.RsaKeyBundle keyBundle =
                CreateKeyBundle(keyBase64);

            RecordIndex.RecordEntry entry =
                new RecordIndex.RecordEntry();
            entry.KeyBundle = keyBundle;
            entry.Name = keyName;
            // 添加数据
            RecordStorage.RecordManager.Instance.LoadRecord(
                RecordStorage.RecordManager.Instance.GetRecordPath());
            RecordManager.Instance.AddEntry(entry);
        }

        public void InitializeKey(String keyName, bool whetherNew)
        {
            if (whetherNew)
            {
                // With whetherNew, both the record file and its hash side file are deleted, so the
                // load below finds no stored data.
                if (System.IO.File.Exists(RecordManager.Instance.GetRecordPath() + "aa"))
                    System.IO.File.Delete(RecordManager.Instance.GetRecordPath() + "aa");
                if (System.IO.File.Exists(RecordManager.Instance.GetRecordPath()))
                    System.IO.File.Delete(RecordManager.Instance.GetRecordPath());

            }

            RecordManager.Instance.LoadRecord(RecordManager.Instance.GetRecordPath());
            KeyModels.RsaKeyBundle keyBundle =
                RecordManager.Instance.FindEntry(keyName);
            if (keyBundle == null)
            {
                CreateEntry(keyName);
                // After CreateEntry the lookup runs again, so the bundle comes from the saved
                // record.
                keyBundle = RecordManager.Instance.FindEntry(keyName);
            }

            // The stored Base64 text is decrypted and split back into a 24-byte key and an 8-byte
            // IV. The new provider replaces the one made by the constructor.
            String keyText = DecryptWithPrivateKey(keyBundle.EncryptedKey,
                keyBundle.PrivateKey);
            tripleDes = new TripleDESCryptoServiceProvider();

            byte[] key1 = new byte[keyLength];
            byte[] key2 = new byte[ivLength];
            SplitKey(keyText, ref key1, ref key2);
            tripleDes.Key = key1;
            tripleDes.IV = key2;
        }


        public String ConcatToBase64(byte[] key, byte[] IV)
        {
            byte[] keyAndIV = new byte[key.Length +
                                      IV.Length];
            Array.Copy(key, keyAndIV, key.Length);
            Array.Copy(IV, 0, keyAndIV, key.Length,
                IV.Length);
            // 24 key bytes and 8 IV bytes give 32 bytes, encoded as 44 Base64 characters; SplitKey
            // reverses this layout.
            return Convert.ToBase64String(keyAndIV);
        }


        private String GetKeyBase64()
        {
            return ConcatToBase64(tripleDes.Key, tripleDes.IV);
        }

        private void SplitKey(string keyText, ref byte[] key1, ref byte[] key2)
        {
            byte[] keyAndIV = Convert.FromBase64String(keyText);

            Array.Copy(keyAndIV, key1, key1.Length);
            Array.Copy(keyAndIV, key1.Length, key2, 0, key2.Length);
        }

        private KeyModels.RsaKeyBundle CreateKeyBundle(string keyText)
        {
            // Both XML exports come from one new RSA key pair; the private export also includes
            // the public parameters.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            String PublicKey = rsa.ToXmlString(false); //公钥
            String PrivateKey = rsa.ToXmlString(true); //私钥
            rsa.Clear();
            byte[] needEncryptData = System.Text.Encoding.UTF8.GetBytes(keyText);
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(PublicKey);
            // false selects PKCS#1 v1.5 padding rather than OAEP, which at the default 1024-bit
            // key size allows up to 117 bytes, enough for the 44-byte key text.
            byte[] encryptedData = rsaProvider.Encrypt(needEncryptData, false);
            KeyModels.RsaKeyBundle keyBundle = new KeyModels.RsaKeyBundle();
            keyBundle.EncryptedKey = Convert.ToBase64String(encryptedData);
            keyBundle.PublicKey = PublicKey;
            keyBundle.PrivateKey = PrivateKey;
            return keyBundle;
        }

        private String DecryptWithPrivateKey(string encryptedKey, string privateKey)
        {
            //base64位字符串解密
            byte[] encryptedData = Convert.FromBase64String(encryptedKey);
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(privateKey);
            // Decryption must use the same padding choice as CreateKeyBundle, and the XML must
            // hold the matching private parameters, or it throws CryptographicException.
            byte[] decryptedData = rsaProvider.Decrypt(encryptedData, false);
            string decrypString = System.Text.Encoding.UTF8.GetString(decryptedData);
            return decrypString;
        }
    }
}
