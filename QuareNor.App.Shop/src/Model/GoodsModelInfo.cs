/*
 * Turns the inherited comma-separated settings string arr_str into the typed public fields below,
 * reading one entry per field in a fixed order. The order of the statements in ArrBind defines the
 * string's layout, so adding a setting means appending both a statement and a field at the end.
 * Missing or unparsable numbers become 0, while unparsable or missing dates leave the field's
 * current value.
 */
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 商品配置表 Model
    /// </summary>
    public class GoodsModelInfo : SysModelInfo
    {
        #region 初始化
        /// <summary>
        /// 后栏目参数集绑定到属性变量 
        /// </summary>
        public override void ArrBind()
        {
            // Position decides meaning: "3,10,8" gives channel_layer 3, wel_size 10, index_size 8,
            // sets every later number to 0 and leaves both coupon dates untouched.
            string[] arr_arr = arr_str.Split(',');
            int arr_len = arr_arr.Length;
            int arr_pos = 0;
            // arr_pos advances even when an entry is invalid, so one bad value does not shift the
            // fields after it.
            channel_layer = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            wel_size = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            index_size = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            refund_expired_days = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            goods_email_tmp_id = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            // The two coupon amounts are checked with IsDouble and parsed as doubles; every other
            // numeric entry is an integer.
            coupon_mast_money = (arr_len > arr_pos) ? (Utils.IsDouble(arr_arr[arr_pos]) ? double.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            coupon_money = (arr_len > arr_pos) ? (Utils.IsDouble(arr_arr[arr_pos]) ? double.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            // Unlike the numeric entries, a bad or absent date keeps the earlier value instead of
            // resetting it.
            coupon_start_time = (arr_len > arr_pos) ? (Utils.IsDateString(arr_arr[arr_pos]) ? System.DateTime.Parse(arr_arr[arr_pos]) : coupon_start_time) : coupon_start_time; arr_pos += 1;
            coupon_end_time = (arr_len > arr_pos) ? (Utils.IsDateString(arr_arr[arr_pos]) ? System.DateTime.Parse(arr_arr[arr_pos]) : coupon_end_time) : coupon_end_time; arr_pos += 1;
            coupon_mast_integral = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            integral_type = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            goods_price_show_type = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
            kefu_show_type = (arr_len > arr_pos) ? (Utils.IsNumeric(arr_arr[arr_pos]) ? int.Parse(arr_arr[arr_pos]) : 0) : 0; arr_pos += 1;
        }
        #endregion

        public int channel_layer = 0;
        public int wel_size = 0;
        public int index_size = 0;
        public int refund_expired_days = 0;
        public int goods_email_tmp_id = 0;
        public double coupon_mast_money = 0;
        public double coupon_money = 0;
        /// <summary>
        /// Until a date is bound, the coupon window runs from MinValue to MaxValue.
        /// </summary>
        public System.DateTime coupon_start_time = System.DateTime.MinValue;
        public System.DateTime coupon_end_time = System.DateTime.MaxValue;
        public int coupon_mast_integral = 0;
        public int integral_type = 0;
        public int goods_price_show_type = 0;
        public int kefu_show_type = 0;
    }
}
