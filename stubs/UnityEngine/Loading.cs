// Stand-in for Unity's asynchronous loading: AsyncOperation, WWW and AssetBundle. A WWW reads file:// and
// local paths from disk; an AssetBundle holds the objects the download gave.
using System;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly Func<bool> done;

        internal AsyncOperation(bool finished) { done = () => finished; }

        internal AsyncOperation(Func<bool> done) { this.done = done; }

        public bool isDone { get { return done(); } }

        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class AssetBundle : Object
    {
        private readonly Object main;

        internal AssetBundle(Object main) { this.main = main; }

        public Object mainAsset { get { return main; } }

        public Object Load(string name) { return main != null && main.name == name ? main : null; }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class WWW
    {
        private readonly Task<byte[]> fetch;

        public WWW(string url)
        {
            this.url = url;
            fetch = Fetch(url);
        }

        private static Task<byte[]> Fetch(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            return Task.Run(() => File.ReadAllBytes(path));
        }

        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity's versioned download cache.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }

        public bool isDone { get { return fetch.IsCompleted; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error
        {
            get
            {
                if (!isDone || !fetch.IsFaulted) return null;
                return fetch.Exception.GetBaseException().Message;
            }
        }

        public byte[] bytes { get { return isDone && !fetch.IsFaulted ? fetch.Result : null; } }

        /// <summary>The download as a bundle whose main asset is its data.</summary>
        public AssetBundle assetBundle
        {
            // Unity parses the bytes as a built bundle; here the raw file becomes one TextAsset
            // named after the URL's file name, so Load finds only that name.
            get { return bytes == null ? null : new AssetBundle(new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(url) }); }
        }
    }
}
