/*
 * Extends the CMS model record with shop settings unpacked from its comma-separated arr_str.
 */
using System;
using System.Data.SqlClient;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.App.Shop.Model
{
    /// <summary>
    /// 数据实体
    /// </summary>
    [Serializable]
    public class ShopModelInfo : Cms.Model.SysModelInfo
    {
        public int channel_layer = 0;
        public int wel_size = 0;
        public int index_size = 0;
        public int cart_expired_days = 0;

        public int goods_email_tmp_id = 0;

        public override void ArrBind()
        {
            string tmp_str = arr_str;
            string[] tmp = tmp_str.Split(',');
            int tmp_length = tmp.Length;
            int tmp_i = 0;
            // Entries are read by position 0 to 4, and a missing or non-numeric entry gives 0. For
            // example, "2,10,,7" gives channel_layer 2, wel_size 10, index_size 0,
            // cart_expired_days 7 and goods_email_tmp_id 0.
            channel_layer = (tmp_length >= tmp_i + 1 ? (Utils.IsNumeric(tmp[tmp_i]) ? int.Parse(tmp[tmp_i]) : 0) : 0);
            // ++tmp_i runs before the length check, so each test asks whether the array reaches
            // the next index.
            wel_size= (tmp_length >= ++tmp_i + 1 ? (Utils.IsNumeric(tmp[tmp_i]) ? int.Parse(tmp[tmp_i]) : 0) : 0);
            index_size= (tmp_length >= ++tmp_i + 1 ? (Utils.IsNumeric(tmp[tmp_i]) ? int.Parse(tmp[tmp_i]) : 0) : 0);
            cart_expired_days = (tmp_length >= ++tmp_i + 1 ? (Utils.IsNumeric(tmp[tmp_i]) ? int.Parse(tmp[tmp_i]) : 0) : 0);
            goods_email_tmp_id = (tmp_length >= ++tmp_i + 1 ? (Utils.IsNumeric(tmp[tmp_i]) ? int.Parse(tmp[tmp_i]) : 0) : 0);
        }
    }
}
