/*
 * Extends the inherited system model with integer settings for user points and daily count,
 * channel layer, topic and reply page sizes, and an image-verification flag. ArrBind fills them
 * from the inherited comma-separated arr_str, where each field's position in the string is set by
 * the order of its assignment.
 */
using System;
using QuareNor.Common;

namespace QuareNor.App.Bbs.Model
{
    /// <summary>
    /// 业务模型类
    /// </summary>
    public class BbsModelInfo : QuareNor.Cms.Model.SysModelInfo
    {
        //user表
        public int user_add_topic_integral = 0;
        public int user_add_reply_integral = 0;
        public int user_del_topic_integral = 0;
        public int user_del_reply_integral = 0;
        public int user_today_count = 0;
        public int channel_layer = 0;
        //bbsset表
        public int topic_pagesize = 0;
        public int reply_pagesize = 0;
        //safebbs表
        public int verify_imager=0;
        /// <summary>
        /// A position past the end of the string, or an entry rejected by Utils.IsNumeric, leaves
        /// that field at 0. For example, "5,,3" gives user_add_topic_integral 5,
        /// user_add_reply_integral 0, user_del_topic_integral 3 and 0 for the rest.
        /// </summary>
        public override void ArrBind()
        {
            string[] tempArray = arr_str.Split(',');int tempArrayLength=tempArray.Length;int jj=0;
            user_add_topic_integral = tempArrayLength>jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            // Each ++jj moves to the next position, so inserting or reordering a line shifts the
            // position of every field after it.
            user_add_reply_integral = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            user_del_topic_integral = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            user_del_reply_integral = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            user_today_count = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            channel_layer = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            topic_pagesize = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            reply_pagesize = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
            verify_imager = tempArrayLength>++jj ? Utils.IsNumeric(tempArray[jj]) ? int.Parse(tempArray[jj]) : 0 : 0;
        }
    }
}
