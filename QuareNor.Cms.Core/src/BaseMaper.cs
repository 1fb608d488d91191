/*
 * Maps an entity type T, marked with TableAttribute and with optional FieldAttribute on its
 * properties, to SQL against one table, and runs that SQL through DbHelper. Every operation first
 * calls LoadFieldAttr, which reads T's table name, public properties and field attributes once per
 * instance into dictionaries keyed by property name. Property names serve as column names and as
 * parameter names. Insert and Update build parameterized statements through the GetDbParamInfoBy*
 * builders, which also accept objects of other types whose properties match T's by name and type.
 * Queries append caller-supplied clause text after "where 1=1", and GetModel copies the first row
 * of a reader back into a new T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.Core
{
    /// <summary>
    /// An instance holds no connection, only the reflection cache below, which is filled on first
    /// use and then reused for the instance's lifetime.
    /// </summary>
    public class BaseMaper<T>
    {
        /// <summary>
        /// Doubles as the loaded flag: LoadFieldAttr fills the caches only while this is still
        /// empty.
        /// </summary>
        private string _tableName = string.Empty;

        /// <summary>
        /// Public properties of T as returned by reflection; they define the column set for T-typed
        /// entities.
        /// </summary>
        private PropertyInfo[] propertys = null;
        /// <summary>
        /// Holds only properties that carry a FieldAttribute; a missing key is later treated as a
        /// default FieldAttribute.
        /// </summary>
        private Dictionary<string, FieldAttribute> proFields = null;
        /// <summary>
        /// Declared type of every property of T, used to check objects of other types passed to the
        /// insert and update builders.
        /// </summary>
        private Dictionary<string, Type> proTypes = null;

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                // Reading the name triggers loading, so the value is valid even before any query
                // has run.
                LoadFieldAttr();
                return _tableName;
            }
            internal set
            {
                _tableName = value;
            }
        }

        /// <summary>
        /// 是否验证列名
        /// </summary>
        public bool IsVerifyColumn = false;


        /// <summary>
        /// Reads the attribute on every call without touching an instance cache, which lets static
        /// initializers such as GroupRule.currTableName use it; a missing attribute or an empty
        /// name throws.
        /// </summary>
        public static string GetTableName()
        {
            Type type = typeof(T);
            TableAttribute table = TableAttribute.GetTableName(type);
            if (table == null)
            {
                throw new Exception("实体类必须先设置TableAttribute属性！");
            }
            if (table.TableName == string.Empty)
            {
                throw new Exception("实体类必须先设置表名！");
            }
            return table.TableName;
        }

        /// <summary>
        /// 读取对象
        /// </summary>
        /// <param name="topCount">读取行数</param>
        /// <param name="colNames">列名，逗号分隔</param>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>IDataReader</returns>
        internal IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            // Loads the cache first, because both VerifyColumn and _tableName depend on it.
            LoadFieldAttr();      
            if (IsVerifyColumn)
            {
                VerifyColumn(colNames);
            }            
            StringBuilder strSql = new StringBuilder();
            // "where 1=1" lets andWhereOrderBy be empty or start with "and"; e.g. topCount 5,
            // colNames "id,title", clause " and id>3 order by id" gives "select <start> id,title
            // from T where 1=1 and id>3 order by id<end>", where start and end come from SqlHelper
            // for topCount.
            strSql.Append("select " + SqlHelper.GetTopStartCondition(topCount) + " " + colNames + " from " + _tableName + "  where 1=1 " + andWhereOrderBy + SqlHelper.GetTopEndCondition(topCount));
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), strSql.ToString()); };
            // The caller receives an open reader and must Close it, as GetModel and GetArray do.
            return DbHelper.GetDataReader(strSql.ToString());
        }

        /// <summary>
        /// 读取字段属性
        /// </summary>
        private void LoadFieldAttr()
        {
            // Runs only on the first call per instance; later calls return at once.
            if (_tableName == string.Empty)
            {
                Type type = typeof(T);
                propertys = typeof(T).GetProperties();
                TableAttribute table = TableAttribute.GetTableName(type);
                if (table == null)
                {
                    throw new Exception("实体类" + _tableName + "必须先设置TableAttribute属性！");
                }
                _tableName = table.TableName;
                if (_tableName == string.Empty)
                {
                    throw new Exception("实体类必须先设置表名！");
                }

                // An entity with no public properties has no columns to map, so it is rejected.
                if (propertys == null || propertys.Length == 0)
                {
                    throw new Exception("实体类" + _tableName + "至少需要一个属性！");
                }

                // proTypes receives every property, while proFields receives only the attributed
                // ones; both are keyed by the exact property name.
                proFields = new Dictionary<string, FieldAttribute>();
                proTypes = new Dictionary<string, Type>();
                foreach (PropertyInfo info in propertys)
                {
                    proTypes.Add(info.Name, info.PropertyType);
                    FieldAttribute field = FieldAttribute.GetFieldAttribute(info);
                    if (field != null)
                    {
                        proFields.Add(info.Name, field);
                    }
                }
            }
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否成功</returns>
        public bool Insert(object entity)
        {
            // Succeeds when the statement reports at least one affected row.
            DbParamInfo dpi = GetDbParamInfoByInsert(entity);
            return 0<DbHelper.ExecuteSql(dpi.SqlString, dpi.ParameterArray);
        }
        
        /// <summary>
        /// 返回增加数据的DbParamInfo
        /// 2010-12-18日 新增
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>DbParamInfo</returns>
        internal DbParamInfo GetDbParamInfoByInsert(object entity)
        {
            LoadFieldAttr();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            List<DbParameter> sqlParams = new List<DbParameter>();
            bool isVerifyBefore = false;
            PropertyInfo[] propertyInfos = null;
            // A T-typed entity uses the cached property list; any other object is checked property
            // by property against T. This lets a smaller object, such as an anonymous type with
            // just a string Title, insert only that column if T has a string Title.
            if (entity is T)
            {
                propertyInfos = propertys;
            }
            else
            {
                isVerifyBefore = true;
                propertyInfos = entity.GetType().GetProperties();
            }
            foreach (PropertyInfo info in propertyInfos)
            {
                if (isVerifyBefore)
                {
                    Type type = null;
                    // A property unknown to T, or one whose type differs even by nullability (int
                    // vs int?), throws before any SQL is built.
                    if(!proTypes.TryGetValue(info.Name,out type))
                    {
                        throw new Exception("实体类" + _tableName + "没有" + info.Name + "属性！");
                    }
                    if (!info.PropertyType.Equals(type))
                    {
                        throw new Exception("实体类" + _tableName + "属性" + info.Name + "的类型不同！");
                    }
                }

                //属性处理
                FieldAttribute field = null;
                // An unattributed property gets a fresh FieldAttribute, so its default flags
                // decide how the property is handled below.
                if(!proFields.TryGetValue(info.Name,out field))
                {
                    field = new FieldAttribute();//不存在未附加处理的属性，直接新建个属性并使用默认值
                }
                // Read-only and undefined columns are skipped before their value is even read.
                if (field.IsDbReadonly || field.IsDbUndefined)
                {
                    //不加入自动添加列表
                    continue;
                }
                object v = info.GetValue(entity, null);
                // Identity columns are left out so the database generates their values.
                if (!field.IsIdentity)//不是自增列方可插入
                {
                    Type type = info.PropertyType;
                    // Only a Nullable<> property with no value boxes to null here, so such columns
                    // are omitted and the database default applies; reference-type nulls are still
                    // passed to MakeParam.
                    if (type.IsValueType && v == null)
                    {
                        continue;
                    }
                    // Each column and placeholder gets a leading comma; TrimStart(',') removes the
                    // first one when the statement is assembled.
                    strSql1.Append(",[");
                    strSql1.Append(info.Name);
                    strSql1.Append("]");

                    strSql2.Append(",@");
                    strSql2.Append(info.Name);

                    // DateTime values are sent as their ToString() text under the current culture;
                    // all other values are passed as they are.
                    DbParameter dtp = ParamHelper.MakeParam("@" + info.Name, v is DateTime ? v.ToString() : v);
                    sqlParams.Add(dtp);
                }
            }

            // E.g. identity Id plus Title and Hits give "insert into T([Title],[Hits])
            // values(@Title,@Hits)" with two parameters in the same order.
            string sqlString = "insert into " + _tableName + "(" + strSql1.ToString().TrimStart(',') + ") values(" + strSql2.ToString().TrimStart(',') + ")";
            
            // Only the logged copy has placeholders replaced by values; string and DateTime values
            // pass through SqlHelper.FieldFilter first, and the returned SQL stays parameterized.
            if (SysManager.IsLogDebug)
            {
                string tmp = sqlString.ToString();
                foreach (DbParameter sqlParam in sqlParams)
                {
                    string value = string.Empty;
                    if (sqlParam.Value is string || sqlParam.Value is DateTime)
                    {
                        value = SqlHelper.FieldFilter(sqlParam.Value.ToString());
                    }
                    else
                    {
                        value = sqlParam.Value.ToString();
                    }
                    tmp = tmp.Replace(sqlParam.ParameterName, value);
                }
                SysManager.LogDebugWriteln(GetType(), tmp);
            }

            // Insert executes this pair directly, and internal callers can take the text and
            // parameters to execute them elsewhere.
            return new DbParamInfo(sqlString, sqlParams.ToArray());
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="entity">实体</param>
        /// <param name="andWhere">附加条件语句</param>
        /// <returns>是否成功</returns>
        public bool Update(object entity,string andWhere=null)
        {
            // Normalizes null so the builder sees an empty string, which means "no caller
            // condition".
            if (andWhere==null)
            {
                andWhere = String.Empty;
            }
            DbParamInfo dpi=GetDbParamInfoByUpdate(entity, andWhere);
            return 0 < DbHelper.ExecuteSql(dpi.SqlString, dpi.ParameterArray);
        }

        /// <summary>
        /// 返回更新数据的DbParamInfo
        /// 2010-12-18日 新增
        /// </summary>
        /// <param name="entity">实体</param>
        /// <param name="andWhere">附加条件语句</param>
        /// <returns>DbParamInfo</returns>
        internal DbParamInfo GetDbParamInfoByUpdate(object entity, string andWhere = null)
        {
            // From here on, an empty andWhere selects key-based WHERE generation from identity and
            // IsModifyWhere properties.
            if (string.IsNullOrEmpty(andWhere))
            {
                andWhere = String.Empty;
            }
            LoadFieldAttr();
            StringBuilder strSql = new StringBuilder();
            List<DbParameter> sqlParams = new List<DbParameter>();
            // WHERE parameters are kept apart and appended after the SET parameters at the end, so
            // the parameter order matches the order of placeholders in the text, which matters to
            // providers that bind by position.
            List<DbParameter> sqlEndParams = new List<DbParameter>();
            string tmpWhere = String.Empty;
            bool isVerifyBefore = false;
            PropertyInfo[] propertyInfos = null;
            if (entity is T)
            {
                propertyInfos = propertys;
            }
            else
            {
                isVerifyBefore = true;
                propertyInfos = entity.GetType().GetProperties();
            }
            foreach (PropertyInfo info in propertyInfos)
            {
                if (isVerifyBefore)
                {
                    Type type = null;
                    if (!proTypes.TryGetValue(info.Name, out type))
                    {
                        throw new Exception("实体类" + _tableName + "没有" + info.Name + "属性！");
                    }
                    if (!info.PropertyType.Equals(type))
                    {
                        throw new Exception("实体类" + _tableName + "属性" + info.Name + "的类型不同！");
                    }
                }

                //属性处理
                FieldAttribute field = null;
                if (!proFields.TryGetValue(info.Name, out field))
                {
                    field = new FieldAttribute();//不存在未附加处理的属性，直接新建个属性并使用默认值
                }
                // Unlike insert, update also skips IsAllowModifyUndefined properties, so they are
                // never written by an update.
                if (field.IsDbReadonly || field.IsDbUndefined || field.IsAllowModifyUndefined)
                {
                    //不加入自动添加列表
                    continue;
                }
                object v = info.GetValue(entity, null);
                if (!field.IsIdentity)//不是自增列方可插入
                {

                    Type type = info.PropertyType;
                    // A Nullable<> property with no value is left out of SET, so the column keeps
                    // its stored value instead of becoming NULL.
                    if (type.IsValueType && v==null)
                    {
                        continue;
                    }

                    // An IsModifyWhere property acts as a key: it is used only when the caller
                    // gave no andWhere, and otherwise it is ignored entirely.
                    if (field.IsModifyWhere)
                    {
                        //不加入update语句中的set，而是使用@andWhere附加条件来处理
                        //加入附加条件
                        if (andWhere == string.Empty)
                        {
                            // The first key starts the condition and later keys are joined with "
                            // and ".
                            if (tmpWhere == string.Empty)
                            {
                                tmpWhere = "[" + info.Name + "]=@" + info.Name;
                            }
                            else
                            {
                                tmpWhere = tmpWhere + " and [" + info.Name + "]=@" + info.Name;
                            }
                            DbParameter dtp = ParamHelper.MakeParam("@" + info.Name, v is DateTime ? v.ToString() : v);
                            sqlEndParams.Add(dtp);
                        }
                    }
                    else
                    {

                        strSql.Append(",[");
                        strSql.Append(info.Name);
                        strSql.Append("]");
                        strSql.Append("=@");
                        strSql.Append(info.Name);
                        DbParameter dtp = ParamHelper.MakeParam("@" + info.Name, v is DateTime ? v.ToString() : v);
                        sqlParams.Add(dtp);
                    }
                }
                else
                {
                    //加入附加条件
                    if (andWhere == string.Empty)
                    {
                        // Identity columns are never set; like IsModifyWhere properties, they
                        // become key conditions only when there is no caller condition.
                        if (tmpWhere == string.Empty)
                        {
                            tmpWhere = "[" + info.Name + "]=@" + info.Name;
                        }
                        else
                        {
                            tmpWhere = tmpWhere + " and [" + info.Name + "]=@" + info.Name;
                        }

                        DbParameter dtp = ParamHelper.MakeParam("@" + info.Name, v is DateTime ? v.ToString() : v);
                        sqlEndParams.Add(dtp);
                    }
                }
            }

            // E.g. identity Id=7 and Title="a" give "update T set [Title]=@Title where [Id]=@Id",
            // with parameters @Title and then @Id.
            string sqlString = "update " + _tableName + " set " + strSql.ToString().TrimStart(',');
            // At most one of the two WHERE forms applies, because tmpWhere is only built when
            // andWhere is empty; with neither, no WHERE is added and every row is updated.
            if (tmpWhere != string.Empty)
            {
                sqlString = sqlString + " where " + tmpWhere;
            }
            if (andWhere != string.Empty)
            {
                sqlString = sqlString + " where 1=1 " + andWhere;
            }

            // The logged text substitutes only SET values, so key placeholders such as @Id remain
            // as names.
            if (SysManager.IsLogDebug)
            {
                string tmp = sqlString.ToString();
                foreach (DbParameter sqlParam in sqlParams)
                {
                    string value = string.Empty;
                    if (sqlParam.Value is string || sqlParam.Value is DateTime)
                    {
                        value = SqlHelper.FieldFilter(sqlParam.Value.ToString());
                    }
                    else
                    {
                        value = sqlParam.Value.ToString();
                    }
                    tmp = tmp.Replace(sqlParam.ParameterName, value);
                }
                SysManager.LogDebugWriteln(GetType(), tmp);
            }

            if (sqlEndParams.Count > 0)
            {
                sqlParams.AddRange(sqlEndParams.ToArray());
            }
            return new DbParamInfo(sqlString, sqlParams.ToArray());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="andWhere">条件语句</param>
        /// <returns>是否成功</returns>
        public bool Delete(string andWhere)
        {
            // Executes with a null parameter array, because the condition is plain text.
            DbParamInfo dpi= GetDbParamInfoByDelete(andWhere);
            return 0 < DbHelper.ExecuteSql(dpi.SqlString, dpi.ParameterArray);
        }

        /// <summary>
        /// 返回删除数据的DbParamInfo
        /// 2010-12-18日 新增
        /// </summary>
        /// <param name="andWhere">条件语句</param>
        /// <returns>DbParamInfo</returns>
        internal DbParamInfo GetDbParamInfoByDelete(string andWhere)
        {
            LoadFieldAttr();
            // andWhere is appended as raw text; an empty condition yields "where 1=1" and removes
            // every row.
            string sqlString = "delete from " + _tableName + " where 1=1 " + andWhere;
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(),sqlString.ToString()); };
            return new DbParamInfo(sqlString, null);
        }

        /// <summary>
        /// 得到一个实体
        /// </summary>
        /// <param name="andWhere">条件语句</param>
        /// <returns>实体</returns>
        public T GetModel(string andWhere)
        {
            LoadFieldAttr();
            string fieldName = string.Empty;
            try
            {
                // Requests one row with all columns; VerifyColumn accepts "*" unchecked when
                // IsVerifyColumn is set.
                IDataReader dr = GetReader(1, "*", andWhere);
                if (dr != null)
                {
                    // The entity is created before the read, so T needs a parameterless
                    // constructor; a failure here surfaces as the conversion exception below.
                    T entity = System.Activator.CreateInstance<T>();
                    bool flag = false;
                    if (dr.Read())
                    {
                        // Every property not marked IsDbUndefined must have a column of the same
                        // name in the result, or the reader indexer throws.
                        foreach (PropertyInfo info in propertys)
                        {
                            //属性处理
                            fieldName = info.Name;
                            FieldAttribute field = null;
                            if (proFields.TryGetValue(fieldName, out field))
                            {
                                if (field.IsDbUndefined)
                                {
                                    continue;
                                }
                            }
                            // DBNull is turned into a null property value.
                            if (dr[info.Name] == System.DBNull.Value)
                            {
                                info.SetValue(entity, null, null);
                            }
                            else
                            {
                                // The reader's value is assigned without explicit conversion, so
                                // the property type has to accept the provider's value type.
                                info.SetValue(entity, dr[info.Name], null);
                            }
                        }
                        flag = true;
                    }
                    dr.Close();
                    if (flag)
                    {
                        return entity;
                    }
                }
                // With no row, or with no reader, the result is default(T), which is null for a
                // class entity.
                return default(T);
            }
            catch
            {
                // Any failure is rethrown naming the property being processed at the time, or an
                // empty name if the failure came before the loop.
                throw new Exception("字段" + fieldName + "处出现转换错误！");
            }
        }
        

        /// <summary>
        /// 校验字段是否有效
        /// </summary>
        /// <param name="colNames"></param>
        private void VerifyColumn(string colNames)
        {
            // "*" skips checking. Otherwise each requested name must equal a non-undefined
            // property name, ignoring case and surrounding spaces.
            if (colNames.Trim() != "*")
            {
                string[] cns = colNames.Split(',');
                if (propertys != null)
                {
                    // Builds ",id,title," from properties Id and Title, so the search ",title,"
                    // cannot match a mere prefix such as "tit". A request of "Title, hits" passes
                    // for Title and throws for hits.
                    StringBuilder sb = new StringBuilder(",");
                    foreach (PropertyInfo info in propertys)
                    {
                        FieldAttribute field = null;
                        if (proFields.TryGetValue(info.Name, out field))
                        {
                            if (field.IsDbUndefined)
                            {
                                continue;
                            }
                        }
                        sb.Append(info.Name);
                        sb.Append(",");
                    }
                    string cnsStr = sb.ToString().ToLower();
                    foreach (string cn in cns)
                    {
                        // Names must be bare property names; brackets, aliases or expressions do
                        // not match and throw.
                        if (!cnsStr.Contains("," + cn.Trim().ToLower() + ","))
                        {
                            throw new Exception("数据表“" + this.TableName + "”不存在字段名“" + cn + "”！");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取一列的值
        /// </summary>
        /// <param name="colName">列名</param>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>object</returns>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            LoadFieldAttr();
            if (IsVerifyColumn)
            {
                VerifyColumn(colName);
            }
            StringBuilder strSql = new StringBuilder();
            // Limits the query to one row and returns whatever DbHelper.GetSingle yields for it.
            strSql.Append("select " + SqlHelper.GetTopStartCondition(1) + colName + " from " + _tableName + "  where 1=1 " + andWhereOrderBy + SqlHelper.GetTopEndCondition(1));
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), strSql.ToString()); };
            return DbHelper.GetSingle(strSql.ToString());
        }

        /// <summary>
        /// 获取一行列数组
        /// </summary>
        /// <param name="colNames">列名，逗号分隔</param>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>string[]</returns>
        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            LoadFieldAttr();          
            if (IsVerifyColumn)
            {
                VerifyColumn(colNames);
            }

            // Strips brackets so the names can index the reader; e.g. "[id], title" gives "id" and
            // " title", trimmed at lookup.
            string[] cols = colNames.Replace("[", "").Replace("]", "").Split(',');
            int colLength = cols.Length;
            if (colLength == 0)
            {
                return null;
            }
            bool hasRead = false;
            string[] attrs = new string[colLength];

            IDataReader dr = GetReader(1, colNames, andWhereOrderBy);
            if (dr != null)
            {
                if (dr.Read())
                {
                    hasRead = true;
                    for (int i = 0; i < colLength; i++)
                    {
                        // Values are stored as text; DBNull.ToString() yields an empty string.
                        attrs[i] = dr[cols[i].Trim()].ToString();
                    }
                }
                dr.Close();
            }
            // Returns null when no row matched, so callers can tell "no row" apart from empty
            // values.
            return hasRead ? attrs : null;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>DataTable</returns>
        public DataTable GetList(string andWhereOrderBy=null)
        {
            LoadFieldAttr();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + _tableName);
            // Null and empty both leave out the WHERE, returning every row and every column.
            if (!String.IsNullOrEmpty(andWhereOrderBy))
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), strSql.ToString()); };
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="topCount">读取行数</param>
        /// <param name="colNames">列名，逗号分隔</param>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>DataTable</returns>
        public DataTable GetList(int topCount, string colNames, string andWhereOrderBy)
        {
            LoadFieldAttr();            
            if (IsVerifyColumn)
            {
                VerifyColumn(colNames);
            }
            StringBuilder strSql = new StringBuilder();
            // Builds the same statement as GetReader, but returns the result filled into a
            // DataTable.
            strSql.Append("select " + SqlHelper.GetTopStartCondition(topCount) + " " + colNames + " from " + _tableName + "  where 1=1 " + andWhereOrderBy + SqlHelper.GetTopEndCondition(topCount));
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), strSql.ToString()); };
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 分页获得的数据列表
        /// </summary>
        /// <param name="pageSize">每页显示行数</param>
        /// <param name="currPageCount">当前页数</param>
        /// <param name="recordCount">记录总数</param>
        /// <param name="colNames">列名，逗号分隔</param>
        /// <param name="andWhere">附加条件语句</param>
        /// <param name="orderBy">排序语句，例如：id asc</param>
        /// <returns>DataTable</returns>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            LoadFieldAttr();
            if (IsVerifyColumn)
            {
                VerifyColumn(colNames);
            }
            StringBuilder strSql = new StringBuilder();
            // The base query carries no ORDER BY; orderBy goes to SqlHelper.GetPagingString
            // separately, together with pageSize, the current page and the total count, which the
            // caller supplies, e.g. from GetCount with the same andWhere.
            strSql.Append("select " + colNames + " from " + _tableName);
            if (!String.IsNullOrEmpty(andWhere))
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            //得到sql字符串
            string sqlString = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy);
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), sqlString); };
            return DbHelper.GetDataTable(sqlString);
        }


        /// <summary>
        /// 分页获得的数据列表
        /// </summary>
        /// <param name="pageSize">每页显示行数</param>
        /// <param name="currPageCount">当前页数</param>
        /// <param name="recordCount">记录总数</param>
        /// <param name="colNames">列名，逗号分隔</param>
        /// <param name="andWhere">附加条件语句</param>
        /// <param name="orderBy">排序语句，例如：id asc</param>
        /// <param name="joinAsTableName">同一个数据库内其他表名为XXXX则使用0_XXXX</param>
        /// <param name="joinColNames">联合列名，逗号分隔</param>
        /// <param name="joinOn">联合语句，例如：table.id=table2.id</param>
        /// <returns>DataTable</returns>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy, string joinAsTableName, string joinColNames, string joinOn)
        {
            LoadFieldAttr();
            if (IsVerifyColumn)
            {
                VerifyColumn(colNames);
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + colNames + " from " + _tableName);
            // Only "" skips the clause; null also passes the check and concatenates as empty text.
            if (andWhere != "")
            {
                strSql.Append(" where 1=1 " + andWhere);
            }
            //得到sql字符串
            string sqlString = SqlHelper.GetPagingString(pageSize, currPageCount, recordCount, strSql.ToString(), orderBy);
            // The paged text is wrapped by SqlHelper.Join, with the join condition extended by the
            // ORDER BY that SqlHelper.GetJoinOrderBy derives from orderBy for the joined table.
            sqlString = SqlHelper.Join(sqlString, joinAsTableName, joinColNames, joinOn + SqlHelper.GetJoinOrderBy(orderBy, joinAsTableName));
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), sqlString); };
            return DbHelper.GetDataTable(sqlString);
        }

        /// <summary>
        /// 获得total统计数量
        /// </summary>
        /// <param name="andWhereOrderBy">条件语句和排序语句，例如：and id=xxx and xxx order by ordernumber asc</param>
        /// <returns>总数</returns>
        public int GetCount(string andWhereOrderBy = null)
        {
            LoadFieldAttr();
            if (andWhereOrderBy==null)
            {
                andWhereOrderBy = string.Empty;
            }
            // Unlike the other queries, this one brackets the table name; the count comes back
            // through DbHelper.GetSingle and is parsed from its text.
            string sqlString = "select count(1) from [" + _tableName + "] where 1=1 " + andWhereOrderBy;
            if (SysManager.IsLogDebug) { SysManager.LogDebugWriteln(GetType(), sqlString); };
            return int.Parse(DbHelper.GetSingle(sqlString).ToString());
        }
    }
}
