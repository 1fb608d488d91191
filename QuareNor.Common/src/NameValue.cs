/*
 * Plain name/value pair whose public string fields start as empty strings rather than null.
 */
namespace QuareNor.Common
{
    public class NameValue
    {
        public NameValue()
        { }
        public NameValue(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
        public string Name = "";
        public string Value = "";
    }
}
