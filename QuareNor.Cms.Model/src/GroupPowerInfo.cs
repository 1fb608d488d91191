/*
 * Plain data holder for one group_power row: an identity id, a permission name and an is_readonly
 * flag kept as an int. Its identity marker is written with the full namespace, and it is the same
 * Field attribute the other models reach through their using directive.
 */
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Model
{
    // 表:group_power
    /// <summary>
    /// GroupPowerInfo
    /// </summary>
    [Table("group_power")]
    public class GroupPowerInfo
    {
        public GroupPowerInfo() { }
        #region Model

        private int _id;
        private int _is_readonly;
        private string _power_name;
        // 自动编号
        [QuareNor.Cms.Custom.Field(IsIdentity = true)]
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        // 是只读
        public int is_readonly
        {
            set { _is_readonly = value; }
            get { return _is_readonly; }
        }
        // 权限名称
        public string power_name
        {
            set { _power_name = value; }
            get { return _power_name; }
        }
        #endregion Model

    }
}
