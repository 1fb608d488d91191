/*
 * Business layer for article comments. Most calls forward straight to one shared data-access
 * object. The front-end methods check the text, collect the visitor's IP, location and the
 * article's title and channel, and turn each post into HTML before storing it. A reply does not
 * create a row: it rewrites the parent row, nesting the earlier HTML inside a box and appending
 * the new reply with a higher layer number. Listing methods build " and ..." filter fragments that
 * the data layer appends to its own query, and paged lists fill recordCount from the same fragment
 * before fetching the page.
 */
using System;
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Cms.DAL;

namespace QuareNor.Cms.BLL
{
	/// <summary>
	/// Comment 的摘要说明。
    /// </summary>
    public class Comment
    {
        #region 获取/添加/修改/删除

        /// <summary>
        /// Static, so every Comment instance shares this single data-access object.
        /// </summary>
        static readonly QuareNor.Cms.DAL.Comment dal = new QuareNor.Cms.DAL.Comment();

        public CommentInfo GetCommentInfo(int id)
        {
            return dal.GetCommentInfo(id);
        }

        public bool Add(CommentInfo model)
        {
            return dal.Add(model);
        }
        //更新评论内容
        public bool UpdateContent(int id, int layer, string content)
        {
            return dal.UpdateContent(id, layer, content);
        }
        //赞
        public bool UpdateTip(int id, int tip)
        {
            return dal.UpdateTip(id, tip);
        }
        public bool UpdateLocked(int id, bool locked)
        {
            return dal.UpdateLocked(id, locked);
        }

        public bool AddTip(int id)
        {
            return dal.AddTip(id);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        #endregion
        #region 扩展功能 评论 回复 
        //前台添加评论接口
        public string AddCommentContent(int sysModelId, int articleId, string username, string content, bool locked)
        {
            // Returns an empty string on success and a message otherwise; the 1000-character limit
            // is checked on the raw text, before HTML encoding can lengthen it.
            string strErr = "";
            if (content != "")
            {
                if (content.Length <= 1000)
                {
                    CommentInfo modifyModel = new CommentInfo();

                    string ip = QuareNor.Common.Ip.GetAddress();
                    string ipArea = QuareNor.Common.Ip.GetAddressWithIP(ip);
                    string title = new QuareNor.Cms.BLL.Article().GetTitle(sysModelId, articleId);

                    #region 安全转化
                    // Empty IP, location, title and content are stored as a single space rather
                    // than an empty string.
                    modifyModel.address = (ipArea == null || ipArea == string.Empty) ? " " : ipArea;
                    // An empty name becomes "匿名"; otherwise single and double quotes are removed,
                    // and the stored username keeps this unencoded form while the markup gets an
                    // HTML-encoded copy.
                    modifyModel.username = (username == "") ? "匿名" : username.Replace("'", "").Replace("\"", "");
                    modifyModel.ip = (ip == null || ip == string.Empty) ? " " : ip;
                    modifyModel.title = (title == null || title == string.Empty) ? " " : title;

                    modifyModel.locked = locked;

                    // The floor number shown in the markup is whatever layer value a newly
                    // constructed CommentInfo holds, since nothing here sets it.
                    string newContent = ReAddContent(System.Web.HttpUtility.HtmlEncode(content), System.Web.HttpUtility.HtmlEncode(modifyModel.username), modifyModel.layer.ToString());
                    modifyModel.sys_model_id = sysModelId;
                    // Title and channel are looked up through Article with the same model and
                    // article ids, so both describe the article being commented on.
                    modifyModel.channel_id = new QuareNor.Cms.BLL.Article().GetChannelId(sysModelId, articleId);

                    modifyModel.article_id = articleId;

                    modifyModel.content = (newContent == null || newContent == string.Empty) ? " " : newContent;
                    #endregion

                    if (!Add(modifyModel))
                    {
                        strErr = "添加评论失败";
                    }
                }
                else
                {
                    strErr = "内容长度不能超过1000，评论失败！";
                }
            }
            else
            {
                strErr = "内容为空，评论失败！";
            }
            return strErr;
        }

        //  回复评论
        public string UpdateCommenteContent(int sysModelId, int articleId, int reid, string username, string content)
        {
            // Replies rewrite the parent row identified by reid instead of adding a new one;
            // success is reported as an empty string.
            string strErr = "";
            if (content != "")
            {
                if (content.Length <= 1000)
                {
                    CommentInfo commentInfo = GetCommentInfo(reid);
                    if (commentInfo != null)
                    {
                        // A comment at layer 0 is one visitors may not reply to, so the reply is
                        // refused with a message.
                        if (commentInfo.layer != 0)
                        {
                            // Layers run up to 36: a comment at layer 35 accepts one more reply
                            // and becomes 36, after which further replies are rejected.
                            if (commentInfo.layer < 36)
                            {
                                int layer = commentInfo.layer + 1;
                                commentInfo.address = QuareNor.Common.Ip.GetAddressWithIP(QuareNor.Common.Ip.GetAddress());
                                commentInfo.username = (username == "") ? "匿名" : username.Replace("'", "").Replace("\"", "");

                                // The stored content is already HTML, so it is nested as is and
                                // only the new text and name are encoded; each reply therefore
                                // wraps all earlier ones, e.g. a layer-2 comment gets its whole
                                // body boxed and the reply appended with floor 3.
                                string newContent = ReUpdateContent(false, commentInfo.content, System.Web.HttpUtility.HtmlEncode(content), System.Web.HttpUtility.HtmlEncode(commentInfo.username), layer.ToString());

                                // Only the id, the new layer and the rebuilt content are passed to
                                // the data layer.
                                if (!dal.UpdateContent(reid, layer, newContent))
                                {
                                    strErr = "回复评论失败！";
                                }
                            }
                            else
                            {
                                strErr = "回复已经达到上限，回复失败！";
                            }
                        }
                        else
                        {
                            strErr = "您没有权限回复管理员的评论，回复失败！";
                        }
                    }
                }
                else
                {
                    strErr = "内容长度不能超过1000，评论失败！";
                }
            }
            else
            {
                strErr = "内容为空，回复失败！";
            }
            return strErr;
        }

        public string ReAddContent(string newstring, string author, string layer)
        {
            string strin;
            // Builds the first-post markup, an info line with author and floor followed by the
            // paragraph; nothing is escaped here, so callers pass already-encoded text.
            strin = "<div class=\"commentInfo\"><span class=\"author\">" + author + "的原贴：</span> <span class=\"floorCount\">" + layer + "</span></div>" +
                "<p class=\"content\">" + newstring + "</p>";
            return strin;
        }

        public string ReUpdateContent(bool isadminer, string oldstring, string newstring, string author, string layer)
        {
            string strin;
            // When isadminer is true the author name is prefixed with "管理员"; the old markup sits
            // in a commentBox div ahead of the new reply.
            strin = "<div class=\"commentBox\">" + oldstring + "</div>" +
                "<div class=\"commentInfo\"><span class=\"author\">" + ((isadminer == true) ? "管理员" : "") + author + "回复</span> <span class=\"floorCount\">" + layer + "</span></div>" +
                "<p class=\"content\">" + newstring + "</p>";
            return strin;
        }


        #endregion

        #region 获取列表

        public DataTable GetList(int sysModelId, string andWhere)
        {
            // andWhere is passed through untouched and must begin with " and" to fit the data
            // layer's query.
            return dal.GetList(sysModelId, andWhere);
        }

        // 评论列表
        public DataTable GetList(int sysModelId, int topCount, int articleId, int locked)//locked：-1 全部，0 未审核，1 已审核
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();
            // locked is tri-state here: -1 adds no filter, 1 selects locked=1, and any other value
            // selects locked=0, so 2 behaves like 0.
            strB.Append(" and [article_id]=" + articleId);
            if (locked != -1)
            {
                strB.Append(" and [locked]= " + ((locked == 1) ? "1" : "0"));
            }

            return dal.GetList(sysModelId, topCount, strB.ToString());
        }

        // 评论管理
        public DataTable GetList(int sysModelId, int pageSize, int currPage, string idOrKeyword, bool isexact, bool locked, bool isReverse, out int recordCount)
        {
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            if (idOrKeyword != "")
            {
                // A numeric search term is taken as an article id, e.g. "42" gives
                // [article_id]=42; anything else is matched against the title after SqlFilter,
                // either exactly or as a LIKE substring.
                if (QuareNor.Common.Utils.IsNumeric(idOrKeyword))
                {
                    strWhere.Append(" and [article_id]=" + idOrKeyword);
                }
                else
                {
                    if (isexact)
                    {
                        strWhere.Append(" and [title]='" + QuareNor.Safe.StringHelper.SqlFilter(idOrKeyword) + "'");
                    }
                    else
                    {
                        strWhere.Append(" and [title] like '%" + QuareNor.Safe.StringHelper.SqlFilter(idOrKeyword) + "%'");
                    }
                }
            }
            // A false value adds no filter at all, so locked and unlocked comments are both
            // listed.
            if (locked)
            {
                strWhere.Append(" and [locked]=1 ");
            }

            // The count uses the same filter as the page query, so recordCount matches the listed
            // rows across pages.
            recordCount = dal.GetCount(sysModelId, strWhere.ToString());
            return dal.GetList(sysModelId, pageSize, currPage, strWhere.ToString(), true);
        }

        // 评论回复列表 【获取某页回复】
        public DataTable GetList(int sysModelId, int pageSize, int currPage, int articleId, int locked, bool isReverse, out int recordCount)
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();
            strB.Append(" and [article_id]=" + articleId);
            if (locked != -1)
            {
                strB.Append(" and [locked]= " + ((locked == 1) ? "1" : "0"));
            }
            
            // Uses the same filter as the count, and isReverse is forwarded to choose the
            // ordering.
            recordCount = dal.GetCount(sysModelId, strB.ToString());
            return dal.GetList(sysModelId, pageSize, currPage, strB.ToString(), isReverse);
        }

        #endregion
        #region 统计赞

        public int GetCount(int sysModelId, int aid)
        {
            // Counts every comment of the article, whatever its locked state.
            return dal.GetCount(sysModelId, " and article_id="+aid.ToString());
        }

        public int GetTipCount(int sysModelId, int rid)
        {
            // Filters by comment id rather than article id, so the tip count belongs to one
            // comment within the model.
            return dal.GetTipCount(sysModelId, " and id="+rid.ToString());
        }
        #endregion
	}
}
