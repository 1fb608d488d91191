/*
 * Serves an HTTP handler that answers AJAX calls to list a member's account flow records and to
 * start a recharge, replying with hand-built JSON strings. ProcessRequest first accepts only
 * requests whose referrer host is localhost, SiteConfig.DoMain or a subdomain of it; without a
 * referrer, the request's own host is tested instead. It then copies the QuareNor_User session
 * value into userName and dispatches on the "a" parameter. Both actions treat a non-null
 * QuareNor_User session entry as being logged in, and they resolve that name to a numeric user id
 * before touching data. ShowFlow returns one page of Flow records with a total count, while
 * PayMoney stores a pending InchargeInfo record and returns the payment details for it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Data;

using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.App.Payment.BLL;
using QuareNor.App.Payment.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.App.Payment.Web
{
    /// <summary>
    /// IRequiresSessionState gives the handler access to Session, which the login check and the
    /// user name both depend on.
    /// </summary>
    public class Ajax : IHttpHandler, IRequiresSessionState
    {
        private string quarenorCookieUcode = "QuareNor_UserCode";/*QuareNor_User Cookies名称*/
        /// <summary>
        /// ProcessRequest fills this from the session before dispatch, and PayMoney reads it for
        /// the account lookup. It stays empty when no user is in the session.
        /// </summary>
        private string userName = "";/*用户名称*/


        public void ProcessRequest(HttpContext context)
        {
            //是否本域请求过来
            Uri uri = context.Request.UrlReferrer;
            // A request without a Referer header falls back to its own URL, so the host check
            // below still has a value to test.
            if (uri == null)
            {
                uri = context.Request.Url; //将URL分解成几个属性
            }
            if (uri != null)
            {
                // The host is lowercased, but SiteConfig.DoMain is compared as stored, so it must
                // be lowercase to match. Because of the leading dot in EndsWith, with a DoMain of
                // d the host shop.d passes while shopd does not.
                string ss = uri.Host.ToLower();
                if (ss == "localhost" || ss == SiteConfig.DoMain || ss.EndsWith("." + SiteConfig.DoMain))
                {
                    string action = context.Request["a"];
                    // This stays the response when the action is missing or is not one of the two
                    // known values.
                    string json = "{\"success\": false, \"error\": \"操作失败，参数错误！\"}";
                    if (context.Session["QuareNor_User"] != null)
                        userName = context.Session["QuareNor_User"].ToString();

                    switch (action)
                    {
                        case "shw_flow":
                            json = ShowFlow(context);
                            break;
                        case "pay_money":
                            json = PayMoney(context);
                            break;
                        default:
                            break;
                    }

                    context.Response.Write(json);
                }
                else
                {
                    context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法请求！\"}");
                }
            }
            else
            {
                context.Response.Write("{\"success\": false, \"error\": \"操作失败，非法访问！\"}");
            }
        }

        public bool IsReusable
        {
            get
            {
                // Returning false tells ASP.NET not to reuse this instance for another request, so
                // the userName field does not carry over between requests.
                return false;
            }
        }

        /// <summary>
        /// 显示记录
        /// </summary>
        private string ShowFlow(HttpContext context)
        {
            // Neither action runs without the session entry that IsLogined checks.
            if (!IsLogined(context))
            {
                return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
            }

            //检测账户是否存在
            string user_id = IUser.GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(GetUserName(context)));

            // When the lookup by user name gives no numeric id, the account is treated as not
            // existing and nothing is queried.
            if (!Utils.IsNumeric(user_id))
            {
                return "{\"success\": false, \"error\": \"显示记录失败，您的账号不存在！\"}";
            }

            // Each paging input is trimmed and must be numeric, or its default applies: type -1,
            // page 0, pagesize 10. For example, page=" 3 " gives 3 and page=abc gives 0.
            int type = context.Request["type"] != null
                && Utils.IsNumeric(context.Request["type"].Trim()) ? int.Parse(context.Request["type"].Trim()) : -1;

            int page = context.Request["page"] != null
                && Utils.IsNumeric(context.Request["page"].Trim()) ? int.Parse(context.Request["page"].Trim()) : 0;

            int pageSize = context.Request["pagesize"] != null
                && Utils.IsNumeric(context.Request["pagesize"].Trim()) ? int.Parse(context.Request["pagesize"].Trim()) : 10;

            int count = 0;
            // count receives the total number of matching records, not the number of rows on this
            // page. The rows are requested with "id" as the order column.
            DataTable dt = new Flow().GetUDataList(pageSize, page, int.Parse(user_id), type, "id", out count);

            StringBuilder jsonli = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                jsonli.Append("{\"id\":\"" + dr["id"].ToString() + "\",\"direction\":\"" + dr["direction"].ToString() + "\",\"money_operate\":\"" + dr["money_operate"].ToString() + "\",\"remark\":\"" + dr["remark"].ToString() + "\",\"create_time\":\"" + dr["create_time"].ToString() + "\"},");
            }

            // Every row was appended with a trailing comma, which Trim removes. Two rows give
            // {..},{..} inside the brackets, and no rows give an empty list.
            return "{\"success\": true, \"count\":" + count + ", \"list\": [" + jsonli.ToString().Trim(',') + "]}";
        }

        /// <summary>
        /// 充值
        /// </summary>
        private string PayMoney(HttpContext context)
        {
            // Any exception in the steps below is reported as one generic failure JSON instead of
            // propagating.
            try
            {
                if (!IsLogined(context))
                {
                    return "{\"success\": false, \"error\": \"您未登录，请先登陆！\"}";
                }

                string user_name = GetUserName(context);

                //检测账户是否存在
                string user_id = IUser.GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));

                if (!Utils.IsNumeric(user_id))
                {
                    return "{\"success\": false, \"error\": \"支付失败，您的账号不存在！\"}";
                }

                // A missing or non-numeric amount becomes -1 and a missing id becomes 0, so the
                // positive check that follows rejects both.
                double pay_money = context.Request["pay_money"] != null
                    && Utils.IsDouble(context.Request["pay_money"].Trim()) ? double.Parse(context.Request["pay_money"].Trim()) : -1;

                int pay_id = context.Request["pay_id"] != null
                    && Utils.IsNumeric(context.Request["pay_id"].Trim()) ? int.Parse(context.Request["pay_id"].Trim()) : 0;

                //检测参数是否正确
                if (pay_id > 0 && pay_money > 0)
                {
                    //检测支付方式
                    PayonlineInfo payModel = new Payonline().GetPayonlineInfo(pay_id);
                    // pay_id must name an existing online payment record; otherwise nothing is
                    // stored.
                    if (payModel != null)
                    {
                        // The recharge is stored as a new record with state 0, type 1 and admin_id
                        // 0, and its number comes from SysManager.GetNoString.
                        InchargeInfo model = new InchargeInfo();
                        model.admin_id = 0;
                        model.no = SysManager.GetNoString();
                        model.user_id = int.Parse(user_id);
                        model.type = 1;
                        model.payonline_id = pay_id;
                        model.money = pay_money;
                        model.state = 0;
                        model.create_time = DateTime.Now;

                        Incharge bll = new Incharge();
                        if (bll.Add(model))//若提交充值信息成功
                        {
                            // On success the reply carries the payment record's key, the new
                            // record number, the user name and the amount.
                            return "{\"success\": true, \"payment_id\": " + pay_id + ", \"key\":\"" + payModel.key + "\", \"pay_order_no\":\"" + model.no + "\", \"pay_user_name\": \"" + user_name + "\", \"pay_order_amount\": " + model.money + ", \"pay_subject\": \"会员充值\"}";
                        }
                        else
                        {
                            return "{\"success\": false, \"error\": \"充值失败！\"}";
                        }
                    }
                    else
                    {
                        return "{\"success\": false, \"error\": \"充值失败，支付插件不存在！\"}";
                    }
                }
                else
                {
                    return "{\"success\": false, \"error\": \"充值失败，参数错误！\"}";
                }
            }
            catch
            {
                return "{\"success\": false, \"error\": \"充值异常！\"}";
            }
        }

        #region

        /// <summary>
        /// 判断会员登录
        /// </summary>
        /// <returns></returns>
        private bool IsLogined(HttpContext context)
        {
            string cookieName = "QuareNor_User";
            // Being logged in means only that the QuareNor_User session entry is non-null.
            return context.Session[cookieName] != null;
        }

        /// <summary>
        /// 获取用户名
        /// </summary>
        private string GetUserName(HttpContext context)
        {
            string cookieName = "QuareNor_User";
            // Returns an empty string when the session entry is absent.
            return context.Session[cookieName] != null ? context.Session[cookieName].ToString() : "";
        }
        #endregion
    }
}
