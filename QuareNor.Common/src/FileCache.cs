/*
 * Per-key file cache. SetCache uses BinaryFormatter to write an expiry time, then the entry, into
 * path/key. GetCache reads both back in that same order and returns default(T) when the file is
 * missing or expired.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace QuareNor.Common
{
    /// <summary>
    /// 文件缓存：每个键一个文件(path + key)，内容为过期时间与缓存对象
    /// </summary>
    public class FileCache<T>
    {
        /// <summary>
        /// A static field in a generic class, so each closed type T has its own lock and calls for
        /// the same T run one at a time.
        /// </summary>
        private static readonly object lockHelper = new object();

        /// <summary>
        /// 读取缓存；不存在或已过期时返回 default(T)
        /// </summary>
        public static T GetCache(string path, string key)
        {
            string fileName = Path.Combine(path, key);
            lock (lockHelper)
            {
                if (!File.Exists(fileName))
                {
                    return default(T);
                }
                using (FileStream fs = File.OpenRead(fileName))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    DateTime expires = (DateTime)bf.Deserialize(fs);
                    // Expired files stay on disk; the next SetCache for that key overwrites them.
                    if (expires < DateTime.Now)
                    {
                        return default(T);
                    }
                    // The cast throws if the file was written by a FileCache of another T.
                    return (T)bf.Deserialize(fs);
                }
            }
        }

        /// <summary>
        /// 写入缓存，到 expires 时过期
        /// </summary>
        public static void SetCache(string path, string key, T entry, DateTime expires)
        {
            lock (lockHelper)
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(path);
                using (FileStream fs = File.Create(Path.Combine(path, key)))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, expires);
                    bf.Serialize(fs, entry);
                }
            }
        }
    }
}
