/*
 * Keeps a user's login information as named values in one dictionary, which the constructor
 * creates. AddField only inserts names not yet present, and SetField only changes names already
 * present, so a name must be added before it can be set. Each returns whether it changed anything.
 * GetField returns null for an unknown name, and GetFieldToString turns that null into an empty
 * string. GetDictionary hands out the same dictionary, so changes made through it skip these
 * checks.
 */
using System;
using System.Collections.Generic;


namespace QuareNor.Cms.Model
{
    /// <summary>
    /// 类名：BaseUserInfo
    /// 描述：用户登陆基本信息类
    /// </summary>
    public class BaseUserInfo
    {
        /// <summary>
        /// 保存字段列表信息
        /// </summary>
        private Dictionary<string, object> fdList = null;

        /// <summary>
        /// 初始化
        /// </summary>
        public BaseUserInfo() 
        {
            //初始化数据字典
            fdList = new Dictionary<string, object>();
        }

        /// <summary>
        /// 返回字典容器
        /// </summary>
        public Dictionary<string, object> GetDictionary() 
        {
            return this.fdList;
        }

        /// <summary>
        /// 添加一个字段信息数据
        /// </summary>
        public Boolean AddField(string fieldName, object objValue) 
        {
            bool blFlag = false;
            // A duplicate name returns false and keeps the first value, where Dictionary.Add would
            // throw. A null name still throws ArgumentNullException.
            if (!this.fdList.ContainsKey(fieldName))
            {
                this.fdList.Add(fieldName, objValue);
                blFlag = true;
            }
            return blFlag;
        }

        /// <summary>
        /// 设置字段值
        /// </summary>
        public Boolean SetField(string fieldName, object objValue)
        {
            bool blFlag = false;
            // An unknown name is not created here: the call returns false and the dictionary is
            // unchanged.
            if (this.fdList.ContainsKey(fieldName))
            {
                this.fdList[fieldName] = objValue;
                blFlag = true;
            }
            return blFlag;
        }

        /// <summary>
        /// 取得字段值
        /// </summary>
        public string GetFieldToString(string fieldName)
        {
            object objValue = GetField(fieldName);
            // A missing name and a name stored with a null value both give an empty string.
            if(objValue==null)
                return "";
            else
                return objValue.ToString();
        }

        /// <summary>
        /// 取字段值
        /// </summary>
        public object GetField(string fieldName)
        {
            object objValue = null;
            // TryGetValue leaves objValue null when the name is absent, so unknown names do not
            // throw.
            this.fdList.TryGetValue(fieldName, out objValue);
            return objValue;
        }
    }
}
