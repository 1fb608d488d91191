namespace QuareNor.Database.Utility
{
    /// <summary>
    /// 数据库操作类接口(由DbFactory按数据库类型创建)
    /// </summary>
    public interface IDbHelper
    {
    }
}
