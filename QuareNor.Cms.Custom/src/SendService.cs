/*
 * Groups four public string constants, each value spelled the same as its field name.
 */
namespace QuareNor.Cms.Custom
{
    public class SendService
    {
        public const string general = "general";
        public const string shentong = "shentong";
        public const string yuantong = "yuantong";
        public const string shunfeng = "shunfeng";
    }
}
