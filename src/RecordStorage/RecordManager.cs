/*
 * Keeps a record list in memory and stores it in a TripleDES-encrypted file whose key is built
 * from the device identifier. SaveRecord drops three random characters from the device seed and
 * writes the MD5 hash of the rest to a side file named after the record path plus aa. It then
 * encrypts the serialized record with that text's bytes. LoadRecord reads the side file and tries
 * every ordered choice of three characters to drop until a hash matches, then uses the recovered
 * text as the key. On any failure it starts from an empty record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TripleDesStreams;
using ObjectSerialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace RecordStorage
{
    internal class RecordManager
    {
        public static RecordManager Instance = Instance == null ? new RecordManager() : Instance;
        private RecordModels.RecordData recordData;
        private string storedKeyHash;
        private string recoveredKey;

        private string recordPath = Application.persistentDataPath + "//record.data";

        public string GetRecordPath()
        {
            return recordPath;
        }


        /// <summary>
        /// keyFound stops MatchPermutation's recursion after the first match; ReadKeyFromHash
        /// resets it before each search.
        /// </summary>
        private bool keyFound = false;

        public RecordManager()
        {
            recordData = new RecordModels.RecordData();
        }

        /// <summary>
        /// 存储数据到文件
        /// </summary>
        public void SaveRecord(string path)
        {
            FileStream fileStream = File.Open(path, FileMode.OpenOrCreate);
            fileStream.SetLength(0);
            fileStream.Position = 0;


            // Each save picks new random characters and rewrites the side file to match.
            byte[] key = Encoding.UTF8.GetBytes(RemoveRandomChars(GetDeviceSeed()));
            WriteKeyHash(key, path + "aa");


            // The key text must encode to at least 32 UTF-8 bytes: the first 24 are the TripleDES
            // key and the next 8 the IV, and Array.Copy throws on fewer.
            byte[] key1 = new byte[24];
            byte[] key2 = new byte[8];
            Array.Copy(key, key1, 24);
            Array.Copy(key, 24, key2, 0, 8);

            CryptoStream writeStream = new CryptoStream(
                fileStream, new TripleDESCryptoServiceProvider().CreateEncryptor(key1, key2), CryptoStreamMode.Write);
            ObjectSerializer binaryWriter = new ObjectSerializer(writeStream);
            binaryWriter.WriteObject(recordData);
            // FlushFinalBlock writes the last padded block before the streams are closed.
            writeStream.FlushFinalBlock();
            writeStream.Close();
            fileStream.Dispose();
            fileStream.Close();
        }

        private void WriteKeyHash(byte[] data, string hashPath)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] MD5HashCode = md5.ComputeHash(data);
            // The side file is truncated before writing, so it holds only the 16-byte MD5 hash.
            FileStream fileStream = File.Open(hashPath, FileMode.OpenOrCreate);
            fileStream.SetLength(0);
            fileStream.Write(MD5HashCode, 0, MD5HashCode.Length);
            fileStream.Flush();
            fileStream.Dispose();
            fileStream.Close();
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        public void LoadRecord(string path)
        {
            FileStream fileStream = File.Open(path, FileMode.OpenOrCreate);


            // A null key means the side file was empty or no candidate matched; the built-in
            // fallback arrays are then used as they are.
            byte[] key = ReadKeyFromHash(path + "aa");
            // recoveredKey is cleared once its bytes are taken, so it does not outlive this load.
            recoveredKey = null;

            byte[] key1 = new byte[]
            {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B,
                0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18,
            };
            byte[] key2 = new byte[8];
            if (key != null)
            {
                Array.Copy(key, key1, 24);
                Array.Copy(key, 24, key2, 0, 8);
            }


            TripleDesCipher cipher = new TripleDesCipher();
            try
            {
                BinaryReading.ObjectDeserializer binaryReader =
                    new BinaryReading.ObjectDeserializer(cipher.DecryptStreamWithKey(fileStream, key1, key2));
                // Any exception while decrypting or reading leaves recordData null, and the check
                // below replaces it with an empty record instead of rethrowing.
                recordData = (RecordModels.RecordData)binaryReader.ReadObject(recordData);
            }
            catch (Exception)
            {
                // 密钥无法恢复时记录不可读，重新建立记录
                recordData = null;
            }
            finally
            {
                fileStream.Flush();
                fileStream.Dispose();
                fileStream.Close();
            }
            if (recordData == null) recordData = new RecordModels.RecordData();
        }


        private byte[] ReadKeyFromHash(string hashPath)
        {
            FileStream fileStream = File.Open(hashPath, FileMode.OpenOrCreate);
            if (fileStream.Length == 0)
            {
                fileStream.Dispose();
                fileStream.Close();
                return null;
            }

            byte[] MD5HashCode = new byte[fileStream.Length];

            fileStream.Read(MD5HashCode, 0, (int)fileStream.Length);
            // The hash bytes are turned into a string with UTF-8, and candidates are decoded the
            // same way, so the comparison in MatchPermutation stays consistent.
            storedKeyHash = Encoding.UTF8.GetString(MD5HashCode);
            keyFound = false;
            // Three characters are tried because RemoveRandomChars drops three. The search checks
            // up to n·(n-1)·(n-2) candidates; for example, a 12-character seed gives 1320.
            MatchPermutation(3, GetDeviceSeed(), "");
            storedKeyHash = null;

            fileStream.Dispose();
            fileStream.Close();
            if (String.IsNullOrEmpty(recoveredKey))
            {
                Debug.LogError("RSA 解密失败！");
                return null;
            }

            // The side file is marked hidden and system only after a key has been recovered from
            // it.
            File.SetAttributes(hashPath, FileAttributes.Hidden | FileAttributes.System);
            return Encoding.UTF8.GetBytes(recoveredKey);
        }

        /// <summary>
        ///  模拟全排列的MD5 加密后的字符串匹配原文
        /// </summary>
        private void MatchPermutation(int removeCount, string str, string removed)
        {
            if (keyFound) return;
            // Each level removes one character at every position in turn and recurses with one
            // fewer to remove. At zero, the remaining text is hashed and compared. Because order
            // counts, the same set of characters can be tried more than once.
            if (removeCount == 0)
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] MD5HashCode = md5.ComputeHash(Encoding.UTF8.GetBytes(str));

                if (storedKeyHash == Encoding.UTF8.GetString(MD5HashCode))
                {
                    recoveredKey = str;
                    keyFound = true;
                }
            }
            else
            {
                string remaining;
                string removedNow;
                for (var i = 0; i < str.Length; i++)
                {
                    removedNow = removed;
                    removedNow += str[i];
                    remaining = str.Remove(i, 1);
                    MatchPermutation(removeCount - 1, remaining, removedNow);
                }
            }
        }


        /// <summary>
        /// 添加数据
        /// </summary>
        public void AddEntry(RecordIndex.RecordEntry entry)
        {
            // Adding is skipped when FindEntry returns a bundle for the name, so an entry whose
            // KeyBundle is null does not block a duplicate. The file is saved either way.
            if (FindEntry(entry.Name) == null)
                recordData.Entries.Add(entry);

            SaveRecord(GetRecordPath());
        }


        /// <summary>
        /// 根据名字读取数据
        /// </summary>
        public KeyModels.RsaKeyBundle FindEntry(string name)
        {
            // Linear scan returning the first matching entry's bundle, or null when none matches.
            List<RecordIndex.RecordEntry> list = recordData.Entries;
            foreach (RecordIndex.RecordEntry entry in list)
            {
                if (entry.Name == name)
                {
                    return entry.KeyBundle;
                }
            }

            return null;
        }


        private string GetDeviceSeed()
        {
            // If the device identifier changes, no candidate built from the new seed matches the
            // stored hash on load.
            return "不要随意修改计算机名称" + SystemInfo.deviceUniqueIdentifier + "会导致无法正常读取数据";
        }

        /// <summary>
        /// 随机去掉三个字符
        /// </summary>
        private string RemoveRandomChars(string source)
        {
            int removeCount = 3;
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] randomBytes = new byte[4];
                for (var i = 0; i < removeCount; i++)
                {
                    random.GetBytes(randomBytes);
                    // Each index is taken modulo the current, shrinking length; for 40 characters
                    // the bounds are 40, 39 and 38. A source with fewer than three characters
                    // reaches length zero and throws DivideByZeroException.
                    int index = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)source.Length);
                    source = source.Remove(index, 1);
                }
            }

            return source;
        }
    }
}
