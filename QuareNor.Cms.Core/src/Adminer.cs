/*
 * Data access for administrators through BaseMaper<AdminerInfo>, with their log rows through
 * BaseMaper<AdminerLogInfo>. Login and ModifyPass compare passwords only after passing them
 * through Hasher, and they keep the logged-in AdminerInfo in the ASP.NET session under the key
 * QuareNor_Adminer. Both delete methods collect the user delete and the log delete into one list
 * for DbHelper.ExecuteSqlTran, and they succeed when it returns a positive count. The query
 * helpers take SQL fragments that begin with "and" and are appended after "where 1=1".
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Safe;
using QuareNor.Common;
using System.Web;


namespace QuareNor.Cms.Core
{
  /// <summary>
  /// 后台管理操作类
  /// </summary>
  public class Adminer
  {
    /// <summary>
    /// Created on first use by the maper property and then reused for the life of this instance.
    /// </summary>
    private BaseMaper<AdminerInfo> _maper = null;
    private BaseMaper<AdminerInfo> maper
    {
      get
      {
        if (_maper == null)
        {
          _maper = new BaseMaper<AdminerInfo>();
        }
        return _maper;
      }
    }

    #region  公共方法
    /// <summary>
    /// 是否存在该用户名
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    public bool Exists(string username)
    {
      // Only presence matters here: a non-null single value is taken to mean that a row with this
      // username exists.
      object reader = maper.GetSingle("id", "and username=" + SqlHelper.FieldFilter(username));
      return reader != null;
    }

    /// <summary>
    /// 增加一条数据
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public bool Add(AdminerInfo model)
    {
      return maper.Insert(model);
    }

    /// <summary>
    /// 更新一条数据
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public bool Update(AdminerInfo model)
    {
      return maper.Update(model, null);
    }

    /// <summary>
    /// 删除一条数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool Delete(int id)
    {
      List<QuareNor.Database.Common.DbParamInfo> myList = new List<QuareNor.Database.Common.DbParamInfo>();
      //删除用户日志（先于用户，子查询才能取到用户名）
      myList.Add(new BaseMaper<AdminerLogInfo>().GetDbParamInfoByDelete("and username=" + string.Format("(select top 1 [username] from {0} where id={1})", maper.TableName, id) + ""));

      //删除用户
      myList.Add(maper.GetDbParamInfoByDelete("and id=" + id + ""));
      return DbHelper.ExecuteSqlTran(myList) > 0;
    }

    /// <summary>
    /// 删除一条数据
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    public bool DeleteByUsername(string username)
    {
      // Here the order of the two statements does not matter, because both filter on the given
      // username itself rather than on a subquery.
      List<QuareNor.Database.Common.DbParamInfo> myList = new List<QuareNor.Database.Common.DbParamInfo>();
      //删除用户
      myList.Add(maper.GetDbParamInfoByDelete("and username=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(username) + ""));

      //删除用户日志
      myList.Add(new BaseMaper<AdminerLogInfo>().GetDbParamInfoByDelete("and username=" + QuareNor.Cms.Custom.SqlHelper.FieldFilter(username) + ""));
      return DbHelper.ExecuteSqlTran(myList) > 0;
    }

    /// <summary>
    /// 得到一个对象实体
    /// </summary>
    /// <returns></returns>
    public AdminerInfo GetModel(string andWhere)
    {
      return maper.GetModel(andWhere);
    }

    /// <summary>
    /// 获取总记录数
    /// </summary>
    /// <returns></returns>
    public int GetCount(string andWhereOrderBy)
    {
      return maper.GetCount(andWhereOrderBy);
    }

    /// <summary>
    /// 获得数据列表
    /// </summary>
    /// <returns></returns>
    public DataTable GetList(string colNames, string andWhereOrderBy)
    {
      return maper.GetList(-1, colNames, andWhereOrderBy);
    }

    /// <summary>
    /// 获取用户日志
    /// </summary>
    /// <param name="pageSize">页尺寸.</param>
    /// <param name="currPageCount">当前页码.</param>
    /// <param name="recordCount">总记录数.</param>
    /// <param name="colNames">字段列表.</param>
    /// <param name="andWhere">查询条件.</param>
    /// <param name="orderBy">排序条件.</param>
    /// <returns></returns>
    public DataTable GetLogList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
    {
      return new BaseMaper<AdminerLogInfo>().GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
    }

    /// <summary>
    /// 获取用户日志总记录数
    /// </summary>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public int GetLogCount(string andWhereOrderBy)
    {
      return new BaseMaper<AdminerLogInfo>().GetCount(andWhereOrderBy);
    }

    /// <summary>
    /// 获取管理员列表及其权限名称
    /// </summary>
    /// <param name="andWhere">查询条件.</param>
    /// <returns></returns>
    public DataTable GetJoinGroupPowerList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
    {
      StringBuilder strSql = new StringBuilder();
      // andWhere must begin with " and", since it is appended after "where 1=1". It must not be
      // null, because andWhere.ToString() below would throw.
      strSql.Append("select * from " + maper.TableName + " where 1=1 ");
      if (andWhere != "")
      {
        strSql.Append(andWhere);
      }
      //获取总记录数
      recordCount = maper.GetCount(andWhere.ToString());
      string myPagingQuerySqlString = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy);
      // Join wraps the paged select as alias a and left-joins the group power table on
      // group_power_id to add power_name. An adminer with no matching group therefore gets a null
      // power_name. The order by is re-applied with the a prefix.
      myPagingQuerySqlString = SqlHelper.Join(pageSize, myPagingQuerySqlString, "as a", "a.*,b.[power_name]", "left join " + GroupPower.currTableName + " as b on a.group_power_id=b.id " + SqlHelper.GetJoinOrderBy(orderBy, "a"));
      return DbHelper.GetDataTable(myPagingQuerySqlString);
    }
    
    /// <summary>
    /// 获取Listforgrouppower
    /// </summary>
    /// <param name="andWhereOrderBy"></param>
    /// <returns></returns>
    public DataTable GetListForGroupPowerId(string andWhereOrderBy = null)
    {
      // A null filter becomes empty so the SQL stays valid. Each distinct group_power_id comes
      // back once.
      andWhereOrderBy = andWhereOrderBy ?? string.Empty;
      return DbHelper.GetDataTable("select distinct group_power_id from " + maper.TableName + " where 1=1 " + andWhereOrderBy);
    }

    /// <summary>
    /// 管理员登陆
    /// </summary>
    /// <param name="context"></param>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public bool Login(HttpContext context, string username, string password, out string error)
    {
      error = String.Empty;
      // The password is hashed before the apostrophe check, so that check looks at the hash, not
      // at what the user typed.
      password = Hasher(password);
      if (username.IndexOf("'") != -1 || password.IndexOf("'") != -1)
      {
        error = "登录失败，请不要包含特殊字符！";
        return false;
      }
      AdminerInfo model = maper.GetModel("and username=" + SqlHelper.FieldFilter(username));
      // Checks run in this order: unknown name, wrong password, then disabled account (isavailable
      // 0). Each sets its own message and returns without touching the session.
      if (model == null)
      {
        error = "登录失败，用户名不存在！";
        return false;
      }
      if (model.password != password)
      {
        error = "登录失败，密码错误！";
        return false;
      }
      if (model.isavailable == 0)
      {
        error = "登录失败，您的帐号已禁用！";
        return false;
      }
      string sessionName = "QuareNor_Adminer";
      // Any earlier entry is removed before the new model is added, so the session holds only the
      // latest login.
      if (context.Session[sessionName] != null)
      {
        context.Session.Remove(sessionName);
      }
      // The client IP is stamped on the model kept in session, not written to the database here.
      var ip = Utils.GetRealIP();
      model.ipcode = ip;
      context.Session.Add(sessionName, model);
      return true;
    }

    /// <summary>
    /// 添加用户日志
    /// </summary>
    /// <param name="aLogInfo"></param>
    /// <returns></returns>
    public bool AddLog(AdminerLogInfo aLogInfo)
    {
      // A long fromurl is refused, not truncated: at 255 or more on Access, and at 900 or more on
      // any database. A URL of length 300 is refused on Access and stored elsewhere.
      int myStrLength = Utils.GetStringLength(aLogInfo.fromurl);
      if ((SiteConfig.IsAccess) && (myStrLength >= 255))
      {
        return false;
      }
      if (myStrLength >= 900)
      {
        return false;
      }
      return new BaseMaper<AdminerLogInfo>().Insert(aLogInfo);
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    /// <param name="context"></param>
    /// <param name="username"></param>
    /// <param name="oldPass"></param>
    /// <param name="newPass"></param>
    /// <returns></returns>
    public bool ModifyPass(HttpContext context, string username, string oldPass, string newPass)
    {
      AdminerInfo model = maper.GetModel("and username=" + SqlHelper.FieldFilter(username));
      string newPass_new = Hasher(newPass);

      // An unknown username and a wrong old password both return false before any update runs.
      if (model == null || model.password != Hasher(oldPass))
      {
        return false;
      }
      string sessionName = "QuareNor_Adminer";
      if (maper.Update(new { password = newPass_new }, "and username=" + SqlHelper.FieldFilter(username)))
      {
        // When a session model is present, its password is replaced with the new hash so the
        // session copy matches the stored value.
        if (context.Session[sessionName] != null)
        {
          AdminerInfo myModel = (AdminerInfo)context.Session[sessionName];
          myModel.password = newPass_new;
          context.Session[sessionName] = myModel;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// MD5加密程序
    /// </summary>
    /// <param name="hashText">要加密字符串</param>
    /// <returns></returns>
    public string Hasher(string hashText)
    {
      // Every password comparison in this class goes through this call, so changing it stops
      // existing stored passwords from matching.
      return Encrypter.MD5(hashText);
    }
    #endregion
  }
}
