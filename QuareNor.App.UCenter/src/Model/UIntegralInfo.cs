/*
 * Plain field holder for one UIntegral record, passed to and returned from the data layer.
 */
namespace QuareNor.App.UCenter.Model
{
    using System;

    public class UIntegralInfo
    {
        public int admin_id;
        public DateTime create_time;
        public int direction;
        public int id;
        public string remark;
        public int operate;
        public string username;
    }
}
