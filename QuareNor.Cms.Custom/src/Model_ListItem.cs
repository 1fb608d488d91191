/*
 * Serializable option entry for a select list. Enabled starts true and Selected starts false. The
 * one-argument constructor uses the text as the value too, so new Model_ListItem("A") has Value
 * "A".
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 符合UI7输出的选择下拉列表的配置
    /// </summary>
    [Serializable]
    public class Model_ListItem
    {
        public string Text;
        public string Value;
        public string Attr;
        public bool Selected;
        public bool Enabled = true;

        public Model_ListItem()
        {
        }
        public Model_ListItem(string _text)
        {
            Text = _text;
            Value = _text;
        }
        public Model_ListItem(string _text, string _vale)
        {
            Text = _text;
            Value = _vale;
        }
    }
}
