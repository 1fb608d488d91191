/*
 * Serializable triple of field type, name and value strings. The parameterless constructor leaves
 * all three null; the other sets them in type, name, value order.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 文档类型
    /// </summary>
    [Serializable]
    public class Model_Field
    {
        public string fieldType;//Type
        public string fieldName;//Name
        public string fieldValue;

        public Model_Field()
        { }
        public Model_Field(string _fieldType, string _fieldName, string _fieldValue)
        {
            fieldType = _fieldType;
            fieldName = _fieldName;
            fieldValue = _fieldValue;
        }
    }
}
