namespace QuareNor.Pack.Editer.Ubb
{
    /// <summary>
    /// 帖子内容转换参数
    /// </summary>
    public class PostpramsInfo
    {
        /// <summary>
        /// 是否显示图片(1=显示)
        /// </summary>
        public int Showimages;
        /// <summary>
        /// 是否关闭表情(1=关闭)
        /// </summary>
        public int Smileyoff;
        /// <summary>
        /// 帖子内容
        /// </summary>
        public string Sdetail;
    }
}
