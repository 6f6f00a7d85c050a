// Stand-in for MonkeyCache and MonkeyCache.FileStore (not served by NuGet here): the members this app
// calls, written from its callers. A small working cache over files: one JSON file per key in a
// folder named after Barrel.ApplicationId under the directory given to Barrel.Create. An entry past
// its expiry counts as missing and its file is removed.
using System.Security.Cryptography;
using System.Text;
using MonkeyCache;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MonkeyCache
{
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        T Get<T>(string key);
        bool Exists(string key);
        void Empty(params string[] key);
    }
}

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        public static string ApplicationId { get; set; }

        readonly string _folder;
        readonly object _locker = new();

        Barrel(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        public static IBarrel Create(string cacheDirectory) =>
            new Barrel(Path.Combine(cacheDirectory, ApplicationId ?? string.Empty));

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new JObject
            {
                ["key"] = key,
                ["expires"] = (DateTime.UtcNow + expireIn).Ticks,
                ["data"] = JsonConvert.SerializeObject(data)
            };
            lock (_locker)
            {
                File.WriteAllText(FileOf(key), entry.ToString());
            }
        }

        /// <summary>
        /// The stored value, or default when the key is missing or expired.
        /// </summary>
        public T Get<T>(string key)
        {
            var data = Read(key);
            return data == null ? default : JsonConvert.DeserializeObject<T>(data);
        }

        public bool Exists(string key) => Read(key) != null;

        public void Empty(params string[] key)
        {
            lock (_locker)
            {
                foreach (var k in key)
                    File.Delete(FileOf(k));
            }
        }

        string Read(string key)
        {
            lock (_locker)
            {
                var file = FileOf(key);
                if (!File.Exists(file))
                    return null;

                var entry = JObject.Parse(File.ReadAllText(file));
                if ((long)entry["expires"] <= DateTime.UtcNow.Ticks)
                {
                    File.Delete(file);
                    return null;
                }
                return (string)entry["data"];
            }
        }

        string FileOf(string key) =>
            Path.Combine(_folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + ".json");
    }
}
