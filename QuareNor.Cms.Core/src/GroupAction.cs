/*
 * Reads GroupActionInfo records through a BaseMaper that is created on first use and kept per
 * instance.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Safe;
using QuareNor.Common;

namespace QuareNor.Cms.Core
{
  public class GroupAction
  {
    private BaseMaper<GroupActionInfo> _maper = null;

    /// <summary>
    /// Resolved once per type, so every instance shares the same table name.
    /// </summary>
    internal static string currTableName = BaseMaper<GroupActionInfo>.GetTableName();

    private BaseMaper<GroupActionInfo> maper
    {
      get
      {
        // Created on first access; later calls reuse the same BaseMaper.
        if (_maper == null)
        {
          _maper = new BaseMaper<GroupActionInfo>();
        }
        return _maper;
      }
    }

    #region  公共方法
    public DataTable GetList(string andWhereOrderBy)
    {
      return maper.GetList(-1, "*", andWhereOrderBy);
    }

    #endregion
  }
}
