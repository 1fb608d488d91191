/*
 * Enumerations for field actions, message results, table kinds and password schemes.
 */
namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 字段操作类型枚举
    /// </summary>
    public enum FieldActionType
    { 
        add,
        update,
        delete
    }

    /// <summary>
    /// 消息类型枚举
    /// </summary>
    public enum MessageType
    { 
        /// <summary>
        /// Error has value 0, so an unset MessageType reads as Error.
        /// </summary>
        Error,
        Ok,
        Unknown
    }

    /// <summary>
    /// 数据表类型枚举
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// Values follow declaration order, Article 0 to TopicReply 16; inserting a member
        /// renumbers every member after it.
        /// </summary>
        Article,
        Comment,
        Adminer,
        Category,
        Channel,
        Field,
        Friendlink,
        FriendlinkClass,
        Groupadmin,
        Grouppages,
        Sys,
        Tables,
        User,
        Feedback,
        Ad,
        AdClass,
        TopicReply
    }

    /// <summary>
    /// 用户密码加密方式
    /// </summary>
    public enum UsersPassType 
    {
        standard,custom,other
    }
}
