using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 会员自定义字段实体类
    /// </summary>
    [Serializable]
    public class Model_UserField
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string fieldType;

        /// <summary>
        /// 字段名
        /// </summary>
        public string fieldName;

        /// <summary>
        /// 字段说明
        /// </summary>
        public string fieldTrueName;

        /// <summary>
        /// 无参构造
        /// </summary>
        public Model_UserField() { }

        /// <summary>
        /// 有参构造
        /// </summary>
        /// <param name="_fieldType">类型</param>
        /// <param name="_fieldName">字段名</param>
        /// <param name="_fieldTrueName">字段说明</param>
        public Model_UserField(string _fieldType, string _fieldName, string _fieldTrueName)
        {
            // fieldName is used as the name attribute, and duplicates are skipped, in user.config.
            // fieldTrueName becomes the item text.
            fieldType = _fieldType;
            fieldName = _fieldName;
            fieldTrueName = _fieldTrueName;
        }
    }
}
