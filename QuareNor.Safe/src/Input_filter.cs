namespace QuareNor.Safe
{
    /// <summary>
    /// 输入过滤（页面以别名 filt 引用，暂无成员被调用）
    /// </summary>
    public static class Input_filter
    {
    }
}
