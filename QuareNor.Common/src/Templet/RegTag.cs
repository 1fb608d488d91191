/*
 * Holds one tag match from RegTemplet: its attributes, enclosed text and full matched text.
 */
namespace QuareNor.Common.Templet
{
    public class RegTag
    {
        public string Attributes;
        public string InnerText;
        public string OuterText;
    }
}
