using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 字段实体类
    /// </summary>
    [Serializable]
    public class Model_Field
    {
        /// <summary>
        /// 字段类型
        /// </summary>
        public string fieldType;

        /// <summary>
        /// 字段名
        /// </summary>
        public string fieldName;

        /// <summary>
        /// 字段值
        /// </summary>
        public string fieldValue;

        /// <summary>
        /// 无参构造
        /// </summary>
        public Model_Field() { }

        /// <summary>
        /// 有参构造
        /// </summary>
        /// <param name="_fieldType">字段类型</param>
        /// <param name="_fieldName">字段名</param>
        /// <param name="_fieldValue">字段值</param>
        public Model_Field(string _fieldType, string _fieldName, string _fieldValue)
        {
            // The constructor stores the values exactly as given. Type is expected to be one of
            // the Type_Field names, but this is not checked.
            fieldType = _fieldType;
            fieldName = _fieldName;
            fieldValue = _fieldValue;
        }
    }
}
