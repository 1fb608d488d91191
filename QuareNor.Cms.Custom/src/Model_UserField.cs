/*
 * Serializable member field definition. UserConfig.InitFields fills it from each user.config item:
 * the name attribute becomes fieldName, type becomes fieldType, and the inner XML becomes
 * fieldTrueName.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 会员字段定义
    /// </summary>
    [Serializable]
    public class Model_UserField
    {
        public string fieldType;//Type
        public string fieldName;//Name
        public string fieldTrueName;
        public Model_UserField()
        { }
        public Model_UserField(string _fieldType, string _fieldName, string _fieldTrueName)
        {
            fieldType = _fieldType;
            fieldName = _fieldName;
            fieldTrueName = _fieldTrueName;
        }
    }
}
