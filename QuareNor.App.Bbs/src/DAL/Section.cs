/*
 * Reads and writes forum sections in the bbs_section table, and keeps cached forum statistics:
 * topic and reply counts for today, for yesterday and in total. Every query is built as an SQL
 * string and run through DbHelper. Counts are stored in DataCache under keys that start with
 * "@bbs-"; RemoveTopicCount and RemoveReplyCount must be called after posts change so the cached
 * values are rebuilt. The full section list is cached under "@bbs_section_cache", which
 * SetLastTopic and RemoveViewList clear. SiteConfig.IsAccess switches date functions and sort
 * clauses between the Access and SQL Server dialects. The internal helpers update a section's last
 * topic, a topic's last reply, and a user's integral and post counts.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using QuareNor.Common;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.App.Bbs.Model;
using QuareNor.App.UCenter.Model;
using QuareNor.App.UCenter.BLL;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Bbs.DAL
{
	/// <summary>
    /// Section
	/// </summary>
	public class Section
	{
        #region 获得数据列表

        /// <summary>
        /// 表名
        /// </summary>
        private static readonly string currTableName = "bbs_section";

        /// <summary>
        /// 获得一个对象(实体)
        /// </summary>
        public SectionInfo GetSectionInfo( int id )
        {
            // The model starts with default field values and is handed back only if a row was
            // actually read; otherwise the method returns null.
            SectionInfo model = new SectionInfo();
            bool result = false;
            // Asks for at most one row. For id 5 the SQL ends with "where 1=1  and id=5", so the
            // result is the matching section or no row at all.
            IDataReader dr = GetReader( 1,
                "[id], [title], keywords, [description], parent_id, user_names, last_topic_id, last_topic_title, last_topic_user, last_topic_time, user_look_grade, user_add_grade, user_upt_grade, user_del_grade, msg_locked, image_locked, [order]",
                " and id=" + id );
            // GetReader's result is checked for null before reading; in that case result stays
            // false and null is returned.
            if ( dr != null )
            {
                if ( dr.Read( ) )
                {
                    // A DBNull column turns into "" through ToString, so each numeric or date
                    // field is parsed only when the column has a value and otherwise keeps its
                    // default.
                    if ( dr["id"].ToString( ) != "" )
                    {
                        model.id = int.Parse( dr["id"].ToString( ) );
                    }
                    model.title = dr["title"].ToString( );
                    model.keywords = dr["keywords"].ToString( );
                    model.description = dr["description"].ToString( );
                    if ( dr["parent_id"].ToString( ) != "" )
                    {
                        model.parent_id = int.Parse( dr["parent_id"].ToString( ) );
                    }
                    model.user_names = dr["user_names"].ToString( );
                    if ( dr["last_topic_id"].ToString( ) != "" )
                    {
                        model.last_topic_id = int.Parse( dr["last_topic_id"].ToString( ) );
                    }
                    model.last_topic_title = dr["last_topic_title"].ToString( );
                    model.last_topic_user = dr["last_topic_user"].ToString( );
                    if ( dr["last_topic_time"].ToString( ) != "" )
                    {
                        // DateTime.Parse uses the current culture, so the stored text must be in a
                        // format that culture can read.
                        model.last_topic_time = DateTime.Parse( dr["last_topic_time"].ToString( ) );
                    }
                    if ( dr["user_look_grade"].ToString( ) != "" )
                    {
                        model.user_look_grade = int.Parse( dr["user_look_grade"].ToString( ) );
                    }
                    if ( dr["user_add_grade"].ToString( ) != "" )
                    {
                        model.user_add_grade = int.Parse( dr["user_add_grade"].ToString( ) );
                    }
                    if ( dr["user_upt_grade"].ToString( ) != "" )
                    {
                        model.user_upt_grade = int.Parse( dr["user_upt_grade"].ToString( ) );
                    }
                    if ( dr["user_del_grade"].ToString( ) != "" )
                    {
                        model.user_del_grade = int.Parse( dr["user_del_grade"].ToString( ) );
                    }
                    if ( dr["msg_locked"].ToString( ) != "" )
                    {
                        model.msg_locked = int.Parse( dr["msg_locked"].ToString( ) );
                    }
                    if ( dr["image_locked"].ToString( ) != "" )
                    {
                        model.image_locked = int.Parse( dr["image_locked"].ToString( ) );
                    }
                    if ( dr["order"].ToString( ) != "" )
                    {
                        model.order = int.Parse( dr["order"].ToString( ) );
                    }
                    // Set only after every column has been copied, so a parse exception above
                    // leaves no half-filled model to return.
                    result = true;
                }
                // The reader is closed whether or not a row was found, before the result is
                // decided.
                dr.Close( );
            }
            if ( result )
            {
                return model;
            }
            return null;
        }

        /// <summary>
        /// 得到今天主题总数
        /// </summary>
        public static int GetTopicTodayCount( )
        {
            // Cache key for the site-wide count of today's topics. RemoveTopicCount clears it when
            // called with isToday set.
            string cacheString = "@bbs-topic-today-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Topic.currTableName );
                // datediff(...)=0 keeps rows whose addtime falls on the same calendar day as the
                // database's current time. Access spells the unit 'd' and uses Now(); SQL Server
                // uses day and getdate().
                strSql.Append( SiteConfig.IsAccess ? " where datediff('d',addtime,Now())=0" : " where datediff(day,addtime,getdate())=0" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                // Unlike the total counts further down, the today and yesterday counts are cached
                // with an expiry argument of 1440.
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            // The cast unboxes the cached scalar, so the value DbHelper.GetSingle returns must be
            // a boxed int.
            return ( int )obj;
        }

        /// <summary>
        /// 得到今天某板块主题总数
        /// </summary>
        public static int GetTopicTodayCount( int sectionId )
        {
            // The section id is appended to the key, so section 3 uses "@bbs-topic-today-count3".
            // Each section has its own entry next to the site-wide one.
            string cacheString = "@bbs-topic-today-count" + sectionId;
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Topic.currTableName );
                // The section filter opens the WHERE clause, so the date condition below starts
                // with "and" instead of "where".
                strSql.Append( " where section_id=" + sectionId );
                strSql.Append( SiteConfig.IsAccess ? " and datediff('d',addtime,Now())=0" : " and datediff(day,addtime,getdate())=0" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到今天回复总数
        /// </summary>
        public static int GetReplyTodayCount( )
        {
            string cacheString = "@bbs-reply-today-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Reply.currTableName );
                strSql.Append( SiteConfig.IsAccess ? " where datediff('d',addtime,Now())=0" : " where datediff(day,addtime,getdate())=0" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到今天某主题回复总数
        /// </summary>
        public static int GetReplyTodayCount( int topicId )
        {
            // Keyed per topic. For topic 12 the key is "@bbs-reply-today-count12", which
            // RemoveReplyCount(12, true) clears.
            string cacheString = "@bbs-reply-today-count" + topicId;
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Reply.currTableName );
                strSql.Append( " where topic_id=" + topicId );
                // Same date test as the topic count, joined with "and" because the topic filter
                // already opened the WHERE clause.
                strSql.Append( SiteConfig.IsAccess ? " and datediff('d',addtime,Now())=0" : " and datediff(day,addtime,getdate())=0" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到昨天主题总数
        /// </summary>
        public static int GetTopicYesterdayCount( )
        {
            // A separate key from the today count, and RemoveTopicCount never clears it, so only
            // the expiry argument on SetCache refreshes it.
            string cacheString = "@bbs-topic-yesterday-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Topic.currTableName );
                // datediff(...)=1 picks rows whose addtime is exactly one calendar day before now,
                // which means yesterday.
                strSql.Append( SiteConfig.IsAccess ? " where datediff('d',addtime,Now())=1" : " where datediff(day,addtime,getdate())=1" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到昨天回复总数
        /// </summary>
        public static int GetReplyYesterdayCount( )
        {
            // As with the topic count, RemoveReplyCount never clears this key; it relies on the
            // expiry argument.
            string cacheString = "@bbs-reply-yesterday-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Reply.currTableName );
                strSql.Append( SiteConfig.IsAccess ? " where datediff('d',addtime,Now())=1" : " where datediff(day,addtime,getdate())=1" );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj, 1440 );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到主题总数
        /// </summary>
        public static int GetTopicCount( )
        {
            // Total topic count over the whole table, with no date filter.
            string cacheString = "@bbs-topic-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Topic.currTableName );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                // Cached with no expiry argument, so the value stays until RemoveTopicCount
                // removes "@bbs-topic-count".
                DataCache.SetCache( cacheString, obj );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到某板块主题总数
        /// </summary>
        public static int GetTopicCount( int sectionId )
        {
            // Per-section total. For section 3 the key is "@bbs-topic-count3", which
            // RemoveTopicCount(3, …) clears.
            string cacheString = "@bbs-topic-count" + sectionId;
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Topic.currTableName );
                strSql.Append( " where section_id=" + sectionId );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到回复总数
        /// </summary>
        public static int GetReplyCount( )
        {
            // Total reply count across all topics. It is cleared by every RemoveReplyCount call.
            string cacheString = "@bbs-reply-count";
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Reply.currTableName );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                // No expiry argument here either; only RemoveReplyCount refreshes the value.
                DataCache.SetCache( cacheString, obj );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 得到某主题回复总数
        /// </summary>
        public static int GetReplyCount( int topicId )
        {
            // Per-topic total reply count, keyed by topic id, for example "@bbs-reply-count12".
            string cacheString = "@bbs-reply-count" + topicId;
            object obj = DataCache.GetCache( cacheString );
            if ( obj == null )
            {
                StringBuilder strSql = new StringBuilder( );
                strSql.Append( "select count(1) as tcount from " + Reply.currTableName );
                strSql.Append( " where topic_id=" + topicId );
                obj = DbHelper.GetSingle( strSql.ToString( ) );
                DataCache.SetCache( cacheString, obj );
            }
            return ( int )obj;
        }

        /// <summary>
        /// 移除缓存
        /// </summary>
        internal static void RemoveTopicCount( int sectionId, bool isToday )
        {
            // Today's keys are cleared only when the change happened today. The site-wide and
            // per-section totals are always cleared, because any add or delete changes them.
            if ( isToday )
            {
                DataCache.Remove( "@bbs-topic-today-count" );
                DataCache.Remove( "@bbs-topic-today-count" + sectionId );
            }
            // The yesterday keys are not touched here; they wait for their expiry.
            DataCache.Remove( "@bbs-topic-count" );
            DataCache.Remove( "@bbs-topic-count" + sectionId );
        }

        /// <summary>
        /// Works like RemoveTopicCount, but for the reply keys, suffixed with the topic id.
        /// </summary>
        internal static void RemoveReplyCount( int topicId, bool isToday )
        {
            if ( isToday )
            {
                DataCache.Remove( "@bbs-reply-today-count" );
                DataCache.Remove( "@bbs-reply-today-count" + topicId );
            }
            DataCache.Remove( "@bbs-reply-count" );
            DataCache.Remove( "@bbs-reply-count" + topicId );
        }

        /// <summary>
        /// 设置帖子板块最后主题
        /// </summary>
        internal static bool SetLastTopic( int sectionId,int topicId,string topicTitle,string topicUser,DateTime topicTime )
        {
            // The cached section list holds the last_topic_* columns, so it is dropped before the
            // update. This happens even when the update matches no row.
            DataCache.Remove( "@bbs_section_cache" );
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "update " + currTableName + " set " );
            strSql.Append( "last_topic_id=" + topicId + "," );
            // The filtered title is added without surrounding quotes, unlike the time value two
            // lines below, which gets its own quotes.
            strSql.Append( "last_topic_title=" + SqlHelper.FieldFilter( topicTitle ) + "," );
            strSql.Append( "last_topic_user=" + SqlHelper.FieldFilter( topicUser ) + "," );
            // The fixed "yyyy-MM-dd HH:mm:ss" format keeps the date text the same whatever the
            // server culture is.
            strSql.Append( "last_topic_time='" + topicTime.ToString( "yyyy-MM-dd HH:mm:ss" ) + "'" );
            strSql.Append( " where [id]=" + sectionId );
            // Returns true only when a section with this id existed and was updated.
            return DbHelper.ExecuteSql( strSql.ToString( ) ) > 0;
        }

        /// <summary>
        /// 设置帖子主题最后回复
        /// </summary>
        internal static bool SetLastReply( int topicId,int replyId,string topicTitle,string topicUser,DateTime topicTime )
        {
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "update " + Topic.currTableName + " set " );
            // reply_count is set to a fresh count of this topic's replies, not incremented. The
            // value is correct as of this call, so the call should come after the reply is
            // inserted or deleted.
            strSql.Append( "reply_count=" + Reply.GetCount( " and topic_id=" + topicId ) + "," );
            strSql.Append( "last_reply_id=" + replyId + "," );
            strSql.Append( "last_reply_title=" + SqlHelper.FieldFilter( topicTitle ) + "," );
            strSql.Append( "last_reply_user=" + SqlHelper.FieldFilter( topicUser ) + "," );
            // The reply's time is written in the same fixed format and quoted the same way as in
            // SetLastTopic.
            strSql.Append( "last_reply_time='" + topicTime.ToString( "yyyy-MM-dd HH:mm:ss" ) + "'" );
            strSql.Append( " where id=" + topicId );
            // True when the topic row exists and was updated; the cached reply counts are cleared
            // separately through RemoveReplyCount.
            return DbHelper.ExecuteSql( strSql.ToString( ) ) > 0;
        }
        /// <summary>
        /// 用户发表主题设置
        /// </summary>
        internal static bool UserTopic( int topicUserId, bool addOption )
        {
            // Forum settings give the points a topic adds on posting and removes on deletion. The
            // two amounts can differ.
            BbsInfo bbsInfo = BbsConfig.GetBbsInfo( );
            List<string> sqlList = new List<string>( );
            // Column names come from UserConfig.GetFieldName, so the user table can have its own
            // names. Example: adding, with user_add_topic_integral 5, for user 7 gives
            // "integral=integral+5,topic_count=topic_count+1 where id=7".
            string userSql = "update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName( "integral" ) + "=" + UserConfig.GetFieldName( "integral" ) + ( addOption ? "+" + bbsInfo.user_add_topic_integral : "-" + bbsInfo.user_del_topic_integral ) + "," + UserConfig.GetFieldName( "topic_count" ) + "=" + UserConfig.GetFieldName( "topic_count" ) + ( addOption ? "+" : "-" ) + "1 where " + UserConfig.GetFieldName( "id" ) + "=" + topicUserId;
            sqlList.Add( userSql );
            // A user message records the integral change so the user can see why the points moved.
            UMessageInfo messageInfo = new UMessageInfo( );
            messageInfo.user_id = topicUserId;
            messageInfo.type = ( int )UCenter.Type_UMessage.Integral;
            messageInfo.create_time = DateTime.Now;
            // info holds the signed amount, for example "+5" or "-3", matching the arithmetic in
            // the update above.
            messageInfo.info = addOption ? "+" + bbsInfo.user_add_topic_integral : "-" + bbsInfo.user_del_topic_integral;
            messageInfo.remark = addOption ? "发布主题所得" + bbsInfo.user_add_topic_integral + "分" : "删除主题减去" + bbsInfo.user_del_topic_integral + "分";
            // UMessage only builds the INSERT statement here; nothing runs until the transaction
            // below.
            string messageSql = UMessage.GetAddSql( messageInfo );
            sqlList.Add( messageSql );
            string errorInfo;
            // Both statements run in one transaction, so the points and the message are kept
            // together. errorInfo is ignored, and only a result above 0 counts as success.
            return DbHelper.ExecuteSqlTran( sqlList,out errorInfo ) > 0;
        }
        /// <summary>
        /// 用户发表回复设置
        /// </summary>
        internal static bool UserReply( int replyUserId, bool addOption )
        {
            // Same steps as UserTopic, but it uses the reply integral settings and the reply_count
            // column.
            BbsInfo bbsInfo = BbsConfig.GetBbsInfo( );
            List<string> sqlList = new List<string>( );
            // Example: deleting, with user_del_reply_integral 2, for user 9 gives
            // "integral=integral-2,reply_count=reply_count-1 where id=9".
            string userSql = "update " + UserConfig.UsersTableName + " set " + UserConfig.GetFieldName( "integral" ) + "=" + UserConfig.GetFieldName( "integral" ) + ( addOption ? "+" + bbsInfo.user_add_reply_integral : "-" + bbsInfo.user_del_reply_integral ) + "," + UserConfig.GetFieldName( "reply_count" ) + "=" + UserConfig.GetFieldName( "reply_count" ) + ( addOption ? "+" : "-" ) + "1 where " + UserConfig.GetFieldName( "id" ) + "=" + replyUserId;
            sqlList.Add( userSql );
            UMessageInfo messageInfo = new UMessageInfo( );
            messageInfo.user_id = replyUserId;
            messageInfo.type = ( int )UCenter.Type_UMessage.Integral;
            messageInfo.create_time = DateTime.Now;
            messageInfo.info = addOption ? "+" + bbsInfo.user_add_reply_integral : "-" + bbsInfo.user_del_reply_integral;
            // The remark names the action and the amount, matching the sign used in info above.
            messageInfo.remark = addOption ? "发布回帖所得" + bbsInfo.user_add_reply_integral + "分" : "删除回帖减去" + bbsInfo.user_del_reply_integral + "分";
            string messageSql = UMessage.GetAddSql( messageInfo );
            sqlList.Add( messageSql );
            string errorInfo;
            // One transaction for the user update and the message insert; the result is true only
            // when ExecuteSqlTran returns above 0.
            return DbHelper.ExecuteSqlTran( sqlList,out errorInfo ) > 0;
        }

        #endregion

        #region SectionInfo

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add( SectionInfo model )
        {
            // Unlike the string-built statements above, this insert uses named parameters for
            // every column, and id is left to the database.
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "insert into " );
            strSql.Append( currTableName );
            // title, keywords, description and order are bracketed; order is an SQL keyword.
            strSql.Append( "([title],[keywords],[description],parent_id,user_names,last_topic_id,last_topic_title,last_topic_user,last_topic_time,user_look_grade,user_add_grade,user_upt_grade,user_del_grade,msg_locked,image_locked,[order])" );
            strSql.Append( " values (" );
            strSql.Append( "@title,@keywords,@description,@parent_id,@user_names,@last_topic_id,@last_topic_title,@last_topic_user,@last_topic_time,@user_look_grade,@user_add_grade,@user_upt_grade,@user_del_grade,@msg_locked,@image_locked,@order)" );
            // The array follows the same order as the placeholders. That matters when the provider
            // binds by position, as OleDb does for Access.
            DbParameter[] parameters = {
                                       ParamHelper.MakeParam("@title",model.title),
					                     ParamHelper.MakeParam("@keywords",model.keywords),
					                     ParamHelper.MakeParam("@description",model.description),
					                     ParamHelper.MakeParam("@parent_id",model.parent_id),
					                     ParamHelper.MakeParam("@user_names",model.user_names),
					                     ParamHelper.MakeParam("@last_topic_id",model.last_topic_id),
					                     ParamHelper.MakeParam("@last_topic_title",model.last_topic_title),
					                     ParamHelper.MakeParam("@last_topic_user",model.last_topic_user),
					                     ParamHelper.MakeParam("@last_topic_time",model.last_topic_time.ToString()),
					                     ParamHelper.MakeParam("@user_look_grade",model.user_look_grade),
					                     ParamHelper.MakeParam("@user_add_grade",model.user_add_grade),
					                     ParamHelper.MakeParam("@user_upt_grade",model.user_upt_grade),
					                     ParamHelper.MakeParam("@user_del_grade",model.user_del_grade),
					                     ParamHelper.MakeParam("@msg_locked",model.msg_locked),
					                     ParamHelper.MakeParam("@image_locked",model.image_locked),
					                     ParamHelper.MakeParam("@order",model.order)};
            // True when one or more rows were inserted.
            return DbHelper.ExecuteSql( strSql.ToString( ), parameters ) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update( SectionInfo model )
        {
            // Overwrites every column from the model, so fields the caller leaves at default are
            // written as defaults.
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "update " );
            strSql.Append( currTableName );
            strSql.Append( " set " );
            strSql.Append( "[title]=@title," );
            strSql.Append( "keywords=@keywords," );
            strSql.Append( "[description]=@description," );
            strSql.Append( "parent_id=@parent_id," );
            strSql.Append( "user_names=@user_names," );
            strSql.Append( "last_topic_id=@last_topic_id," );
            strSql.Append( "last_topic_title=@last_topic_title," );
            strSql.Append( "last_topic_user=@last_topic_user," );
            strSql.Append( "last_topic_time=@last_topic_time," );
            strSql.Append( "user_look_grade=@user_look_grade," );
            strSql.Append( "user_add_grade=@user_add_grade," );
            strSql.Append( "user_upt_grade=@user_upt_grade," );
            strSql.Append( "user_del_grade=@user_del_grade," );
            strSql.Append( "msg_locked=@msg_locked," );
            strSql.Append( "image_locked=@image_locked," );
            strSql.Append( "[order]=@order" );
            // The row is chosen by model.id, whose parameter comes last in the array, matching its
            // position in the SQL.
            strSql.Append( " where [id]=@id " );
            DbParameter[] parameters = {
                                       ParamHelper.MakeParam("@title",model.title),
					                     ParamHelper.MakeParam("@keywords",model.keywords),
					                     ParamHelper.MakeParam("@description",model.description),
					                     ParamHelper.MakeParam("@parent_id",model.parent_id),
					                     ParamHelper.MakeParam("@user_names",model.user_names),
					                     ParamHelper.MakeParam("@last_topic_id",model.last_topic_id),
					                     ParamHelper.MakeParam("@last_topic_title",model.last_topic_title),
					                     ParamHelper.MakeParam("@last_topic_user",model.last_topic_user),
					                     ParamHelper.MakeParam("@last_topic_time",model.last_topic_time.ToString()),
					                     ParamHelper.MakeParam("@user_look_grade",model.user_look_grade),
					                     ParamHelper.MakeParam("@user_add_grade",model.user_add_grade),
					                     ParamHelper.MakeParam("@user_upt_grade",model.user_upt_grade),
					                     ParamHelper.MakeParam("@user_del_grade",model.user_del_grade),
					                     ParamHelper.MakeParam("@msg_locked",model.msg_locked),
					                     ParamHelper.MakeParam("@image_locked",model.image_locked),
					                     ParamHelper.MakeParam("@order",model.order),
					                     ParamHelper.MakeParam("@id",model.id)};
            return DbHelper.ExecuteSql( strSql.ToString( ), parameters ) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete( int id )
        {
            // Deletes only the section row; its topics and replies are not touched here.
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "delete from " + currTableName );
            strSql.Append( " where [id]=" + id );
            if ( DbHelper.ExecuteSql( strSql.ToString( ) ) > 0 )
            {
                // Called only after a row was really deleted. It clears the site-wide and this
                // id's topic-count keys, and also the reply-count keys suffixed with the same
                // number.
                RemoveTopicCount( id, true );
                RemoveReplyCount( id, true );
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IDataReader GetReader( int topCount, string colNames, string andWhereOrderBy )
        {
            StringBuilder strSql = new StringBuilder( );
            // topCount of 0 or less leaves out "top". andWhereOrderBy is added after "where 1=1",
            // so it must start with " and" or " order by". With topCount 10 the statement begins
            // "select top 10".
            strSql.Append( "select " + ( topCount > 0 ? "top " + topCount : "" ) + " " + colNames + " from " + currTableName + "  where 1=1 " + andWhereOrderBy );
            // The caller owns the returned reader and must close it, as GetSectionInfo does.
            return DbHelper.ExecuteReader( strSql.ToString( ) );
        }

        /// <summary>
        /// 移除列表缓存
        /// </summary>
        public void RemoveViewList( )
        {
            // Clears the same key that SetLastTopic clears, so the next GetViewList call reloads
            // from the table.
            DataCache.Remove( "@bbs_section_cache" );
        }
        /// <summary>
        /// 得到列表(不带分页)
        /// </summary>
        public DataTable GetViewList( )
        {
            // Reads the whole section list from the cache, and goes to the database only when
            // nothing is stored yet.
            object obj = DataCache.GetCache( "@bbs_section_cache" );
            if ( obj == null )
            {
                // SQL Server sorts ties in order by id; Access sorts by order alone.
                string append = SiteConfig.IsAccess ? " order by [order] asc" : " order by [order],id asc";
                obj = GetList( append );
                // Stored with no expiry; only RemoveViewList or SetLastTopic removes it.
                DataCache.SetCache( "@bbs_section_cache", obj );
            }
            return ( DataTable )obj;
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists( int id )
        {
            // This check uses a parameter for id, unlike the string overload below.
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "select top 1 [id] from " );
            strSql.Append( currTableName );
            strSql.Append( " where [id]=@id" );
            DbParameter[] parameters = {
					ParamHelper.MakeParam("@id",id)			};
            return DbHelper.Exists( strSql.ToString( ), parameters );
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists( string andWhereOrderBy )
        {
            // The condition text is added after "where 1=1" as given, so it needs its own leading
            // " and".
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "select top 1 [id] from " );
            strSql.Append( currTableName );
            strSql.Append( " where 1=1 " + andWhereOrderBy );
            return DbHelper.Exists( strSql.ToString( ) );
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList( string andWhereOrderBy )
        {
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "select * from " + currTableName );
            // An empty string skips the WHERE clause and loads every row. GetViewList passes an
            // order-by clause, which gives "where 1=1  order by …".
            if ( andWhereOrderBy != "" )
            {
                strSql.Append( " where 1=1 " + andWhereOrderBy );
            }
            return DbHelper.GetDataTable( strSql.ToString( ) );
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList( int topCount, string andWhereOrderBy )
        {
            StringBuilder strSql = new StringBuilder( );
            // Same top rule as GetReader: topCount of 0 or less returns every matching row.
            strSql.Append( "select " + ( topCount > 0 ? "top " + topCount : "" ) + " * from " + currTableName );
            if ( andWhereOrderBy != "" )
            {
                strSql.Append( " where 1=1 " + andWhereOrderBy );
            }
            return DbHelper.GetDataTable( strSql.ToString( ) );
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public DataTable GetList( int pageSize, int currPageCount, int recordCount, string strSql, string orderBy )
        {
            // Paging is built entirely by SqlHelper.GetPagingString from the base query, the page
            // size, the page number, the total record count and the sort clause.
            return DbHelper.GetDataTable( SqlHelper.GetPagingString( pageSize, currPageCount, recordCount, strSql, orderBy ) );
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public DataTable GetList( int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy )
        {
            // Builds the filtered base query first. andWhere is separate from orderBy here,
            // because the paging SQL needs the sort clause on its own.
            StringBuilder strSql = new StringBuilder( );
            strSql.Append( "select " + colNames + " from " + currTableName );
            if ( andWhere != "" )
            {
                strSql.Append( " where 1=1 " + andWhere );
            }
            return DbHelper.GetDataTable( SqlHelper.GetPagingString( pageSize, currPageCount, recordCount, strSql.ToString( ), orderBy ) );
        }

        /// <summary>
        /// 得到数据条数
        /// </summary>
        public int GetCount( string andWhereOrderBy )
        {
            // The table name is bracketed here, unlike in the other queries.
            string strSql = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbHelper.GetSingle( strSql );
            // A null scalar gives 0; otherwise the result is parsed from its text, so a
            // non-numeric value would throw.
            return obj != null ? int.Parse( obj.ToString( ) ) : 0;
        }

        /// <summary>
        /// 返回一个字段值
        /// </summary>
        public static object GetSingle( string colName, string andWhereOrderBy )
        {
            // Static, so no instance is needed. The column name is bracketed, and the first
            // matching row's value is returned as it comes from DbHelper.GetSingle.
            return DbHelper.GetSingle( "select top 1 [" + colName + "] from " + currTableName + " where 1=1 " + andWhereOrderBy );
        }

        #endregion
    }
}
