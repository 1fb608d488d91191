/*
 * Forwards forum section reads, counters and writes to the section data-access layer. Plain reads
 * and writes go through one static DAL instance, while counters and last-post updates call static
 * methods of the DAL Section class. Recording or removing a topic or reply passes true or false to
 * UserTopic or UserReply for the author, then touches the section or topic counter. It also
 * updates or reads last-post data where needed. The legacy region maps between this module's
 * SectionInfo and the CMS SectionInfo. It also builds a two-level tree table from the view list.
 */
using System.Data;
using QuareNor;
using QuareNor.Cms.BLL;
using QuareNor.App.Bbs.DAL;
using QuareNor.App.Bbs.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Bbs.BLL
{
    /// <summary>
	/// Section
	/// </summary>
    public class Section
    {
        #region 属性
        /// <summary>
        /// Static, so every instance of this class shares one data-access object; GetSectionInfo,
        /// Add, Update, Delete and GetViewList go through it.
        /// </summary>
        private static readonly QuareNor.App.Bbs.DAL.Section dal = new QuareNor.App.Bbs.DAL.Section();
        #endregion

        #region 特有方法
        /// <summary>
        /// 根据ID获取版块信息(无缓存)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SectionInfo GetSectionInfo(int id)
        {
            // Callers should be ready for null for an unknown id, as the legacy overload below is.
            return dal.GetSectionInfo(id);
        }
        /// <summary>
        /// 论坛主题发帖总数（今日）(无缓存)
        /// </summary>
        /// <returns></returns>
        public int GetTopicTodayCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetTopicTodayCount();
        }
        /// <summary>
        /// 论坛某个版发帖总数（今日）
        /// </summary>
        /// <returns></returns>
        public int GetTopicTodayCount(int sectionId)
        {
            return QuareNor.App.Bbs.DAL.Section.GetTopicTodayCount(sectionId);
        }
        /// <summary>
        /// 论坛回复总数（今日）
        /// </summary>
        /// <returns></returns>
        public int GetReplyTodayCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetReplyTodayCount();
        }
        /// <summary>
        /// 某主题下回复总数（今日）
        /// </summary>
        /// <returns></returns>
        public int GetReplyTodayCount(int topicId)
        {
            return QuareNor.App.Bbs.DAL.Section.GetReplyTodayCount(topicId);
        }
        /// <summary>
        /// 论坛主题发帖总数（昨日）
        /// </summary>
        /// <returns></returns>
        public int GetTopicYesterdayCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetTopicYesterdayCount();
        }
        /// <summary>
        /// 论坛回复总数（昨日）
        /// </summary>
        /// <returns></returns>
        public int GetReplyYesterdayCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetReplyYesterdayCount();
        }
        /// <summary>
        /// 论坛主题发帖总数（全部）
        /// </summary>
        /// <returns></returns>
        public int GetTopicCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetTopicCount();
        }
        /// <summary>
        /// 版块发帖总数（全部）
        /// </summary>
        /// <returns></returns>
        public int GetTopicCount(int sectionId)
        {
            return QuareNor.App.Bbs.DAL.Section.GetTopicCount(sectionId);
        }
        /// <summary>
        /// 论坛回复总数（全部）
        /// </summary>
        /// <returns></returns>
        public int GetReplyCount()
        {
            return QuareNor.App.Bbs.DAL.Section.GetReplyCount();
        }
        /// <summary>
        /// 主题的回复总数（全部）
        /// </summary>
        /// <returns></returns>
        public int GetReplyCount(int topicId)
        {
            return QuareNor.App.Bbs.DAL.Section.GetReplyCount(topicId);
        }
        /// <summary>
        /// 删除主题回复计数处理
        /// </summary>
        /// <param name="rInfo"></param>
        public void RemoveReplyCount(ReplyInfo rInfo)
        {
            // Reply removal passes false to UserReply for the author, then always passes true to
            // RemoveReplyCount. DAL Reply.Delete instead passes true only for replies older than
            // one day.
            QuareNor.App.Bbs.DAL.Section.UserReply(rInfo.user_id, false);
            QuareNor.App.Bbs.DAL.Section.RemoveReplyCount(rInfo.topic_id, true);
        }
        /// <summary>
        /// 设置版块最近回复
        /// </summary>
        /// <param name="rInfo"></param>
        /// <returns></returns>
        public bool SetLastReply(string userColName, ReplyInfo rInfo)
        {
            // The author counter is updated first, before the last-reply write, so it changes even
            // when SetLastReply returns false. The display string is read from column userColName
            // of the user whose id column (name from UserConfig) equals rInfo.user_id. For
            // example, id 42 gives the condition "and <id column>=42".
            QuareNor.App.Bbs.DAL.Section.UserReply(rInfo.user_id, true);
            string userNameString = IUser.GetObjectString(userColName, "and " + UserConfig.GetFieldName("id") + "=" + rInfo.user_id);
            // The method's result is only the DAL SetLastReply result.
            return QuareNor.App.Bbs.DAL.Section.SetLastReply(rInfo.topic_id, rInfo.id, rInfo.title, userNameString, rInfo.addtime);
        }
        /// <summary>
        /// 删除主题主题计数处理
        /// </summary>
        /// <param name="tInfo"></param>
        public void RemoveTopicCount(TopicInfo tInfo)
        {
            // Mirrors RemoveReplyCount: false to the author's topic counter, then true to the
            // section's topic counter.
            QuareNor.App.Bbs.DAL.Section.UserTopic(tInfo.user_id, false);
            QuareNor.App.Bbs.DAL.Section.RemoveTopicCount(tInfo.section_id, true);
        }
        /// <summary>
        /// 设置主题最近发帖
        /// </summary>
        /// <param name="tInfo"></param>
        /// <returns></returns>
        public bool SetLastTopic(string userColName, TopicInfo tInfo)
        {
            // Calls UserTopic, so a new topic moves the author's topic counter.
            QuareNor.App.Bbs.DAL.Section.UserTopic(tInfo.user_id, true);
            string userNameString = IUser.GetObjectString(userColName, "and "+UserConfig.GetFieldName("id") + "=" + tInfo.user_id);

            //版块=主题统计
            DAL.Section.RemoveTopicCount(tInfo.section_id, true);
            // Writes the section's last-topic id, title, user string and time, and returns that
            // write's result.
            return DAL.Section.SetLastTopic(tInfo.section_id, tInfo.id, tInfo.title, userNameString, tInfo.addtime);
        }
        #endregion

        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Add(SectionInfo model)
        {
            // RemoveViewList runs before the write, so it runs even when the write then returns
            // false.
            dal.RemoveViewList();
            return dal.Add(model);
        }

        /// <summary>
        /// Same order as Add: RemoveViewList first, then the DAL write.
        /// </summary>
        public bool Update(SectionInfo model)
        {
            dal.RemoveViewList();
            return dal.Update(model);
        }

        public bool Delete(int id)
        {
            dal.RemoveViewList();
            return dal.Delete(id);
        }

        /// <summary>
        /// Returns the DAL table itself; GetBindList below copies it before adding a column.
        /// </summary>
        public DataTable GetViewList()
        {
            return dal.GetViewList();
        }
        #endregion

        #region 旧版(版块按内容模型,实体为QuareNor.Cms.Model.SectionInfo)
        /// <summary>
        /// 获取版块信息(旧版实体)
        /// </summary>
        public QuareNor.Cms.Model.SectionInfo GetSectionInfo(int sysModelId, int id)
        {
            // Only id and stored fields come from storage. sys_model_id is copied from the
            // argument.
            SectionInfo info = dal.GetSectionInfo(id);
            if (info == null) return null;
            // Only the fields listed here are mapped; keywords, last topic id, title and user,
            // msg_locked, image_locked and order are not carried over.
            QuareNor.Cms.Model.SectionInfo model = new QuareNor.Cms.Model.SectionInfo();
            model.id = info.id;
            model.sys_model_id = sysModelId;
            model.title = info.title;
            model.description = info.description;
            model.parent_id = info.parent_id;
            model.user_names = info.user_names;
            model.last_topic_time = info.last_topic_time;
            model.user_look_grade = info.user_look_grade;
            model.user_add_grade = info.user_add_grade;
            model.user_upt_grade = info.user_upt_grade;
            model.user_del_grade = info.user_del_grade;
            return model;
        }

        /// <summary>
        /// 增加版块(旧版实体)
        /// </summary>
        public bool Add(QuareNor.Cms.Model.SectionInfo model)
        {
            // CopyTo does not copy id, so the new entity keeps id 0 and its defaults for every
            // unmapped field.
            return Add(CopyTo(new SectionInfo(), model));
        }

        /// <summary>
        /// 更新版块(旧版实体)
        /// </summary>
        public bool Update(QuareNor.Cms.Model.SectionInfo model)
        {
            // Loads the stored record first so fields the legacy model lacks keep their stored
            // values. The && returns false without writing when the id is not found.
            SectionInfo info = dal.GetSectionInfo(model.id);
            return info != null && Update(CopyTo(info, model));
        }

        /// <summary>
        /// Overwrites the nine shared fields on info and returns the same instance; id is left as
        /// it was.
        /// </summary>
        private static SectionInfo CopyTo(SectionInfo info, QuareNor.Cms.Model.SectionInfo model)
        {
            info.title = model.title;
            info.description = model.description;
            info.parent_id = model.parent_id;
            info.user_names = model.user_names;
            info.last_topic_time = model.last_topic_time;
            info.user_look_grade = model.user_look_grade;
            info.user_add_grade = model.user_add_grade;
            info.user_upt_grade = model.user_upt_grade;
            info.user_del_grade = model.user_del_grade;
            return info;
        }

        /// <summary>
        /// 版块树(旧版,no_list_len为层级:顶级1,下级2)
        /// </summary>
        public DataTable GetBindList(int sysModelId, string channelNoList)
        {
            // Copy gives a separate table, so adding a column does not change the table returned
            // by GetViewList.
            DataTable dt = dal.GetViewList().Copy();
            // Computed column: parent_id 0 gives 1 and any other value gives 2. For example,
            // parent_id 7 gives 2, and deeper nesting still gives 2.
            dt.Columns.Add("no_list_len", typeof(int), "iif(parent_id=0,1,2)");
            return dt;
        }
        #endregion

    }
}
