/*
 * Holds one member record as a map from field name to value, with the set of fields decided at run
 * time. AddField only creates a field and SetField only changes an existing one, so a field must
 * be added before it can be set; GetField and GetFieldToString read values back, giving null or ""
 * for unknown names.
 */
using System.Collections.Generic;

namespace QuareNor.Cms.Model
{
    /// <summary>
    /// 会员字段类
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Created in the constructor and never replaced, so the methods below never see it null.
        /// </summary>
        private Dictionary<string, object> dictab = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserInfo()
        {
            dictab = new Dictionary<string, object>();
        }

        /// <summary>
        /// 获取字典集合
        /// </summary>
        public Dictionary<string, object> GetDictionary()
        {
            // Returns the live dictionary, so changes made through it skip the checks in AddField
            // and SetField.
            return dictab;
        }

        /// <summary>
        /// 向会员数据块添加新字段
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="objValue">字段值</param>
        public bool AddField(string fieldName, object objValue)
        {
            bool er = false;
            // An existing name is left unchanged and the call returns false.
            if (!dictab.ContainsKey(fieldName))
            {
                dictab.Add(fieldName, objValue);
                er = true;
            }
            return er;
        }

        /// <summary>
        /// 向会员数据块中设置指定字段的值
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="objValue">字段值</param>
        public bool SetField(string fieldName, object objValue)
        {
            bool er = false;
            // An unknown name is not added; the call returns false.
            if (dictab.ContainsKey(fieldName))
            {
                dictab[fieldName] = objValue;
                er = true;
            }
            return er;
        }

        /// <summary>
        /// 取指定会员字段的值字符串类型
        /// </summary>
        public string GetFieldToString(string fieldName)
        {
            object val = GetField(fieldName);
            // A missing field and a stored null both give "".
            return val == null ? "" : val.ToString();
        }

        /// <summary>
        /// 取指定会员字段的值
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        public object GetField(string fieldName)
        {
            object er = null;
            // TryGetValue leaves er null when the name is absent; a null name throws
            // ArgumentNullException.
            dictab.TryGetValue(fieldName, out er);
            return er;
        }
    }
}
