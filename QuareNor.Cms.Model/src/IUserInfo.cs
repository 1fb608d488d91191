namespace QuareNor.Cms.Model
{
    /// <summary>
    /// 会员字段信息类
    /// </summary>
    public class IUserInfo : BaseUserInfo
    {
    }
}
