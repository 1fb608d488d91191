/*
 * Wraps a string-keyed Dictionary for template data. The indexer adds or replaces on set, and on
 * get throws KeyNotFoundException naming the key when the value is missing or null.
 * TryGetValueString returns an empty string in those same cases.
 */
using System.Collections.Generic;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 封装了Dictionary<string,T>
    /// 主要是将索引器未找到关键字的异常抛出来,方便开发
    /// </summary>
    public class TplDictionary<T>
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public TplDictionary()
        {
            dicList = new Dictionary<string, T>();
        }

        private Dictionary<string, T> dicList;


        /// <summary>
        /// 索引器
        /// </summary>
        public T this[string key]
        {
            get
            {
                T temp;
                dicList.TryGetValue(key, out temp);
                // A key stored with a null value is treated like a missing key and also throws.
                if (temp == null)
                {
                    throw new KeyNotFoundException("模板中不存在‘" + key + "’的关键字！");
                }
                else
                {
                    return temp;
                }
            }
            set
            {
                if (dicList.ContainsKey(key))
                    dicList[key] = value;
                else
                    dicList.Add(key, value);
            }
        }

        /// <summary>
        /// 获取值的字符串形式
        /// </summary>
        public string TryGetValueString(string key)
        {
            T temp;
            dicList.TryGetValue(key, out temp);
            // Missing keys and null values both give an empty string; any other value gives its
            // ToString result.
            if (temp == null)
            {
                return "";
            }
            return temp.ToString();
        }

    }
}
