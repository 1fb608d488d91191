namespace QuareNor.Database
{
    /// <summary>
    /// 左连接查询信息(主表别名为a)
    /// </summary>
    public class LeftJoinInfo
    {
        /// <summary>
        /// 连接表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 连接表别名
        /// </summary>
        public string AsName { get; set; } = "b";

        /// <summary>
        /// 连接条件 如：a.class_id=b.id
        /// </summary>
        public string OnString { get; set; }

        /// <summary>
        /// 连接表的查询字段列表 如：name,title
        /// </summary>
        public string ColNames { get; set; }

        /// <summary>
        /// 连接表的条件 如：and name='x'
        /// </summary>
        public string AndWhere { get; set; }

        /// <summary>
        /// 带连接表别名的查询字段列表
        /// </summary>
        public string ToJoinColumnsString()
        {
            return AsName + "." + ColNames.Replace(",", "," + AsName + ".");
        }

        /// <summary>
        /// 左连接语句
        /// </summary>
        /// <param name="andOn">附加的连接条件 如：and b.enable=1</param>
        public string ToJoinTableString(string andOn)
        {
            return " left join " + TableName + " as " + AsName + " on " + OnString + " " + andOn + " ";
        }

        /// <summary>
        /// 带连接表别名的条件
        /// </summary>
        public string ToJoinAndWhereString()
        {
            return (" " + AndWhere).Replace(" and ", " and " + AsName + ".");
        }
    }
}
