namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 字段数据处理类型
    /// </summary>
    public enum Type_FieldAction
    {
        /// <summary>
        /// 增加
        /// </summary>
        add,
        /// <summary>
        /// 更新
        /// </summary>
        update,
        /// <summary>
        /// 删除
        /// </summary>
        delete,
    }

    /// <summary>
    /// 管理后台提示信息类型
    /// </summary>
    public enum Type_Message
    {
        /// <summary>
        /// Result kind shown in admin-page messages.
        /// </summary>
        Error,
        Ok,
        Unknown
    }
}
