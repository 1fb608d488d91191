/*
 * Business rules for forum replies, sitting over a single DAL.Reply instance. Most methods pass
 * their arguments straight to that instance. The targeted updates each build a Model_Field list
 * with a condition of the form "and [id]=N" and send it to the DAL's field-wise Update. AddContent
 * and the second UpdateContent both check the text, optionally wrap it in HTML through
 * ReAddContent or ReUpdateContent, fill a new ReplyInfo and insert it as a new row. A fresh
 * comment gets layer 1, and each reply to an existing reply adds one to its parent's layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QuareNor.Cms.Custom;
using QuareNor.Common;
using QuareNor.App.Bbs.Model;

namespace QuareNor.App.Bbs.BLL
{
    /// <summary>
    /// Reply
    /// </summary>
    public class Reply
    {
        /// <summary>
        /// Created once per Reply object and shared by every instance method. GetCount is the
        /// exception: it calls a static DAL method instead.
        /// </summary>
        readonly DAL.Reply dal = new DAL.Reply();
        public Reply()
        { }

        #region  成员方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(ReplyInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(ReplyInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 更新一条或多条数据
        /// </summary>
        public bool Update(List<Model_Field> fields, string andWhere)
        {
            return dal.Update(fields, andWhere);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public ReplyInfo GetReplyInfo(int id)
        {
            return dal.GetReplyInfo(id);
        }

        /// <summary>
        /// 得到一个实体对象
        /// </summary>
        public ReplyInfo GetReplyInfo(System.Collections.Specialized.NameValueCollection requests)
        {
            return dal.GetReplyInfo(requests);
        }

        /// <summary>
        /// 获取数据组
        /// </summary>
        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return dal.GetArray(colNames, andWhereOrderBy);
        }
        /// <summary>
        /// 获取数据组
        /// </summary>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            return dal.GetSingle(colName, andWhereOrderBy);
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(string andWhere)
        {
            return dal.Exists(andWhere);
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }

        /// <summary>
        /// 获取前多少行记录
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            return dal.GetList(topCount, andWhereOrderBy);
        }

        /// <summary>
        /// 获取分页组织列表
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return dal.GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetUDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            return dal.GetUDataList(pageSize, currPageCount, andWhere, orderBy, out recordCount);
        }

        /// <summary>
        /// 获得记录数量
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            // Static call, so the dal field plays no part here.
            return DAL.Reply.GetCount(andWhereOrderBy);
        }

        /// <summary>
        /// 更新内容
        /// </summary>
        public bool UpdateContent(int id, int layer, string content)
        {
            List<Model_Field> fields = new List<Model_Field>();
            // Content goes through SqlHelper.StrFilter before it is stored, and layer is
            // overwritten in the same update. The condition starts with "and", the same andWhere
            // form used elsewhere; for example, id 42 gives "and [id]=42".
            fields.Add(new Model_Field("string", "content", SqlHelper.StrFilter(content)));
            fields.Add(new Model_Field("integer", "layer", layer.ToString()));
            return dal.Update(fields, "and [id]=" + id);
        }

        /// <summary>
        /// 更新举报
        /// </summary>
        public bool UpdateTip(int id, int tip)
        {
            var fields = new List<Model_Field>();
            fields.Add(new Model_Field("integer", "tip", tip.ToString()));
            return dal.Update(fields, "and [id]=" + id);
        }

        /// <summary>
        /// 更新锁定
        /// </summary>
        public bool UpdateLocked(int id, bool locked)
        {
            var fields = new List<Model_Field>();
            // The flag is stored as an integer column, with true written as 1 and false as 0.
            fields.Add(new Model_Field("integer", "locked", locked ? "1" : "0"));
            return dal.Update(fields, "and [id]=" + id);
        }
        /// <summary>
        /// 增加举报
        /// </summary>
        public bool AddTip(int id)
        {
            var fields = new List<Model_Field>();
            // The value is the text tip+1, not a number, so whether this increments depends on how
            // the DAL places integer-typed values into its statement.
            fields.Add(new Model_Field("integer", "tip", "tip+1"));
            return dal.Update(fields, "and [id]=" + id);
        }

        /// <summary>
        /// 删除一条回复
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 添加评论
        /// </summary>
        public bool AddContent(int topicId, int userId, string title, string content, int replyStyle, bool locked, out string error)
        {
            // Set up front, so on success callers get an empty string rather than an unassigned
            // value.
            error = "";
            // A new top-level comment always starts at layer 1.
            var layer = 1;

            // Only the empty string is caught by the first test; a null content passes it and then
            // throws on Length. The 1000-character limit applies to the raw text before any HTML
            // wrapping, so the stored html can be longer.
            if (content == "")
            {
                error = "内容为空，评论失败！";
                return false;
            }
            else if (content.Length > 1000)
            {
                error = "内容长度不能超过1000，评论失败！";
                return false;
            }

            ReplyInfo model = new ReplyInfo();
            string ip = Utils.GetRealIP();
            string html = content;
            // Only replyStyle 1 wraps the text in markup; any other value stores the content as
            // given.
            if (replyStyle == 1)
            {
                // The author shown in the markup is the nickname looked up by userId, and the
                // floor label is "1".
                html = ReAddContent(content, QuareNor.Cms.BLL.IUser.GetUserNickname(userId), layer.ToString());
            }
            model.no = SysManager.GetNoString();
            model.user_id = userId;
            // Null or empty ip, title and html are replaced by a single space, so these columns
            // never receive an empty value.
            model.ip = (ip == null || ip == string.Empty) ? " " : ip;
            model.title = (title == null || title == string.Empty) ? " " : title;
            model.locked = locked ? 1 : 0;
            model.layer = layer;
            model.addtime = System.DateTime.Now;
            model.topic_id = topicId;
            model.content = (html == null || html == string.Empty) ? " " : html;

            // A failed insert is reported through error and a false return.
            if (!dal.Add(model))
            {
                error = "添加评论失败";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 更新评论
        /// </summary>
        public bool UpdateContent(int topicId, int replyId, int userId, string content, int replyStyle, bool locked, out string error)
        {
            error = "";

            if (content == "")
            {
                error = "内容为空，回复失败！";
                return false;
            }
            else if (content.Length > 1000)
            {
                error = "内容长度不能超过1000，回复失败！";
                return false;
            }

            // Despite the name, this inserts a new reply row; the reply identified by replyId is
            // only read, to serve as the parent.
            ReplyInfo oldModel = GetReplyInfo(replyId);
            if (oldModel == null)
            {
                error = "回复的帖子不存在，回复失败！";
                return false;
            }

            // Layer 0 cannot be replied to. The cap works like this: a parent at layer 35 yields a
            // new layer 36, while a parent at 36 is refused, so 36 is the deepest layer.
            if (oldModel.layer == 0)
            {
                error = "您没有权限回复管理员的评论，回复失败！";
                return false;
            }
            if (oldModel.layer >= 36)
            {
                error = "回复已经达到上限，回复失败！";
                return false;
            }

            var layer = oldModel.layer + 1;
            ReplyInfo model = new ReplyInfo();
            string ip = Utils.GetRealIP();
            string html = content;
            if (replyStyle == 1)
            {
                // isAdminer is passed as false. Because the parent's whole content is quoted, each
                // level nests all earlier levels inside its own markup.
                html = ReUpdateContent(false, oldModel.content, content, QuareNor.Cms.BLL.IUser.GetUserNickname(userId), layer.ToString());
            }
            model.no = SysManager.GetNoString();
            model.user_id = userId;
            model.ip = (ip == null || ip == string.Empty) ? " " : ip;
            // The reply inherits the parent's title instead of taking a new one.
            model.title = oldModel.title;
            model.locked = locked ? 1 : 0;
            model.layer = layer;
            model.addtime = System.DateTime.Now;
            model.topic_id = topicId;
            model.content = (html == null || html == string.Empty) ? " " : html;

            if (!dal.Add(model))
            {
                error = "添加评论失败";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加回帖
        /// </summary>
        public string ReAddContent(string content, string author, string layer)
        {
            // Author and layer are HTML-encoded before being placed in the info line; content
            // follows in a paragraph.
            return "<div class=\"commentInfo\"><span class=\"author\">" + System.Net.WebUtility.HtmlEncode(author) + "的原贴：</span> <span class=\"floorCount\">" + System.Net.WebUtility.HtmlEncode(layer) + "</span></div><p class=\"content\">" + content + "</p>";
        }

        /// <summary>
        /// 添加回帖
        /// </summary>
        public string ReUpdateContent(bool isAdminer, string oldContent, string content, string author, string layer)
        {
            // The previous content sits in a commentBox div above the new info line. When
            // isAdminer is true, an admin prefix is put before the author.
            return "<div class=\"commentBox\">" + oldContent + "</div><div class=\"commentInfo\"><span class=\"author\">" + (isAdminer ? "管理员" : "") + System.Net.WebUtility.HtmlEncode(author) + "回复</span> <span class=\"floorCount\">" + System.Net.WebUtility.HtmlEncode(layer) + "</span></div><p class=\"content\">" + content + "</p>";
        }

        #endregion
    }
}
