/*
 * Saves and loads whole objects as files, either as plain serializer output or, when mode is 1,
 * through the cipher's encrypting and decrypting streams. Mode 1 uses the cipher set by Initialize
 * or ReInitialize, so one of them must run first, and a file needs the key that wrote it to be
 * read back.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using BinaryReading;
using ObjectSerialization;
using TripleDesStreams;

namespace BinarySaveTools
{
    /// <summary>
    /// 存档读写入口：不带模式为明文，模式1为用InitializeKey密钥的3DES加密
    /// </summary>
    public class SaveDataControler
    {
        public static SaveDataControler instance = new SaveDataControler();

        private TripleDesCipher cipher;

        /// <summary>
        /// 读取或创建名为keyName的密钥
        /// </summary>
        public void Initialize(string keyName)
        {
            cipher = new TripleDesCipher();
            cipher.InitializeKey(keyName, false);
        }

        /// <summary>
        /// 删除旧密钥记录，重新创建密钥
        /// </summary>
        public void ReInitialize(string keyName)
        {
            cipher = new TripleDesCipher();
            cipher.InitializeKey(keyName, true);
        }

        public void Serialize(object data, string path, int mode = 0)
        {
            using (FileStream fileStream = File.Open(path, FileMode.OpenOrCreate))
            {
                // OpenOrCreate keeps the old bytes, so truncating to zero stops a shorter save
                // from leaving stale data at the end.
                fileStream.SetLength(0);
                if (mode == 1)
                {
                    using (CryptoStream writeStream = cipher.CreateEncryptStreamWithKey(fileStream))
                    {
                        new ObjectSerializer(writeStream).WriteObject(data);
                        // Pushes the cipher's last block into the file before the streams close.
                        writeStream.FlushFinalBlock();
                    }
                }
                else
                {
                    new ObjectSerializer(fileStream).WriteObject(data);
                }
            }
        }

        /// <summary>
        /// 读出与template同类型的对象；文件不存在抛出"文件不存在"，其余失败抛出"反序列化失败"
        /// </summary>
        public object DeSerialize(object template, string path, int mode = 0)
        {
            if (!File.Exists(path)) throw new Exception("文件不存在");
            object data;
            try
            {
                using (FileStream fileStream = File.OpenRead(path))
                {
                    Stream readStream = mode == 1 ? cipher.DecryptStream(fileStream) : fileStream;
                    data = new ObjectDeserializer(readStream).ReadObject(template);
                }
            }
            catch (Exception)
            {
                // Any failure inside, including a missing cipher or a read error, becomes this
                // same message.
                throw new Exception("反序列化失败");
            }
            // An empty file reads a zero presence byte and also ends here.
            if (data == null) throw new Exception("反序列化失败");
            return data;
        }
    }
}
