namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 字段操作类型
    /// </summary>
    public enum Type_FieldAction
    {
        /// <summary>
        /// 字段操作类型-增加
        /// </summary>
        add = 0,
        /// <summary>
        /// 字段操作类型-修改
        /// </summary>
        update = 1,
        /// <summary>
        /// 字段操作类型-删除
        /// </summary>
        delete = 2,
    }
}
