/*
 * Business layer for ads, where most methods hand straight over to DAL.Ad. GetAdCoder turns one
 * AdInfo into a block of JavaScript that fills a page element with the ad's HTML during the ad's
 * time window. The script declares a string variable and start and end dates named after the ad,
 * and appends markup for the ad type. It then places that string into the element named by
 * target_html_id. GetCDataList turns a class id into a filter for the data layer.
 */
using System;
using System.Text;
using System.Data;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 广告管理
    /// </summary>
    public class Ad
    {
        /// <summary>
        /// One data-access instance serves every instance method; the classId overload of
        /// RemoveAdLinks calls a static DAL method instead.
        /// </summary>
        private readonly DAL.Ad dal = new DAL.Ad();

        /// <summary>
        /// 按照广告样式id创建广告标签文件（注：serial为file_name）
        /// </summary>
        public string CreateAdLinks(int classId)
        {
            return dal.CreateAdLinks(classId);
        }

        /// <summary>
        /// 删除所有的广告文件
        /// </summary>
        public void RemoveAdLinks()
        {
            dal.RemoveAdLinks();
        }
        /// <summary>
        /// 根据广告样式ID，删除相应的js文件
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public bool RemoveAdLinks(int classId)
        {
            return DAL.Ad.RemoveAdLinks(classId);
        }

        /// <summary>
        /// 得到一个AdInfo实体类
        /// </summary>
        public AdInfo GetAdInfo(int id)
        {
            return dal.GetAdInfo(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(QuareNor.Cms.Model.AdInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(QuareNor.Cms.Model.AdInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        /// <summary>
        /// 根据广告样式Id,删除广告数据
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public bool DeleteByClassId(int classId)
        {
            return dal.DeleteByClassId(classId);
        }

        /// <summary>
        /// 返回广告代码
        /// </summary>
        /// <param name="ainfo"></param>
        /// <returns></returns>
        public string GetAdCoder(QuareNor.Cms.Model.AdInfo ainfo)
        {
            if (ainfo.disabled == true)
            {
                return "";
            }

            // A saved ad uses its id as the name suffix, and an ad with id 0 uses its no value; id
            // 7 gives the variables plugad_7, plugad_stime_7 and plugad_etime_7.
            string no = ainfo.id == 0 ? ainfo.no : ainfo.id.ToString();
            // plugad_gtime is not declared in the generated script, so it must already exist as a
            // global when the script runs.
            string gtime = "plugad_gtime";
            string stime = "plugad_stime_" + no;
            string etime = "plugad_etime_" + no;
            string build = "plugad_" + no;

            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("\n\n");
            strTemp.Append("var plugad_" + no + "='';\n");
            // Start and end times become numeric arguments to the JavaScript Date constructor, in
            // year, month, day, hour, minute, second order.
            strTemp.Append("var plugad_stime_" + no + "=new Date(" + ainfo.start_time.ToString("yyyy,MM,dd,HH,mm,ss") + ");\n");
            strTemp.Append("var plugad_etime_" + no + "=new Date(" + ainfo.end_time.ToString("yyyy,MM,dd,HH,mm,ss") + ");\n");
            // A non-empty target_url wraps the ad in a link that opens in a new window; for type
            // 1, a disabled button sits inside the link around the object.
            if (ainfo.target_url != "")
            {
                strTemp.Append(build + "+='<a href=\"{0}\" title=\"{1}\" target=\"_blank\">';\n");
                if (ainfo.type == 1)
                {
                    strTemp.Append(build + "+='<button disabled=\"disabled\" style=\"width:100%; height:100%; margin:0px; padding:0px; border:0px;\">';\n");
                }
            }
            // Type 1 emits object and embed markup for the file in {2}, type 2 emits an image, and
            // any other type emits the description as text.
            if (ainfo.type == 1)
            {
                strTemp.Append(build + "+='<object classid=\"clsid:D27CDB6E-AE6D-11CF-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,40,0\" width=\"{3}\" height=\"{4}\">';\n");
                strTemp.Append(build + "+='<param name=\"movie\" value=\"{2}\">';\n");
                strTemp.Append(build + "+='<param name=\"quality\" value=\"high\">';\n");
                strTemp.Append(build + "+='<param name=\"wmode\" value=\"{5}\">';\n");
                strTemp.Append(build + "+='<param name=\"menu\" value=\"false\">';\n");
                strTemp.Append(build + "+='<embed src=\"{2}\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\" width=\"{3}\" height=\"{4}\" quality=\"High\" wmode=\"{5}\">';\n");
                strTemp.Append(build + "+='</embed>';\n");
                strTemp.Append(build + "+='</object>';\n");
            }
            else if (ainfo.type == 2)
            {
                strTemp.Append(build + "+='<img src=\"{2}\" width=\"{3}\" height=\"{4}\" border=\"0\">';\n");
            }
            else
            {
                strTemp.Append(build + "+=' {1} ';\n");
            }

            // Closing tags are added in the reverse order of the opening ones, so the button
            // closes before the link.
            if (ainfo.target_url != "")
            {
                if (ainfo.type == 1)
                {
                    strTemp.Append(build + "+='</button>';\n");
                }
                strTemp.Append(build + "+='</a>';\n");
            }
            strTemp.Append("if(typeof(document.getElementById('" + ainfo.target_html_id + "'))!='undefined'){\n");
            // The ad shows only strictly between start and end; outside that window, including at
            // either bound, the element gets a fixed not-in-use message.
            strTemp.Append("  if(" + gtime + ">" + stime + " && " + gtime + "<" + etime + "){\n");
            strTemp.Append("    document.getElementById('" + ainfo.target_html_id + "').innerHTML=" + build + ";\n");
            strTemp.Append("  }else{\n");
            strTemp.Append("    document.getElementById('" + ainfo.target_html_id + "').innerHTML='该广告不在使用期内！';\n");
            strTemp.Append("  }\n");
            strTemp.Append("}\n");

            // Placeholders are filled only after the whole script is built; the URL, description
            // and file path are JavaScript-string-encoded, so quotes and backslashes in them are
            // escaped inside the single-quoted literals.
            string tempStr = strTemp.ToString();
            tempStr = tempStr.Replace("{0}", System.Web.HttpUtility.JavaScriptStringEncode(ainfo.target_url));
            tempStr = tempStr.Replace("{1}", System.Web.HttpUtility.JavaScriptStringEncode(ainfo.description));
            tempStr = tempStr.Replace("{2}", System.Web.HttpUtility.JavaScriptStringEncode(ainfo.file_path));
            tempStr = tempStr.Replace("{3}", ainfo.width.ToString());
            tempStr = tempStr.Replace("{4}", ainfo.height.ToString());
            // wmode is transparent when the ad is linked and opaque otherwise.
            tempStr = tempStr.Replace("{5}", ainfo.target_url != "" ? "transparent" : "opaque");

            return tempStr;
        }

        /// <summary>
        /// <model>广告图片</model>
        /// </summary>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="currPageCount">页码</param>
        /// <param name="classId">类别Id</param>
        /// <param name="orderBy">排序</param>
        /// <param name="recordCount">返回记录总数</param>
        /// <returns></returns>
        public DataTable GetCDataList(int pageSize, int currPageCount, int classId, string orderBy, out int recordCount)
        {
            StringBuilder andWhere = new StringBuilder();
            // A classId of 0 or less applies no class filter, so ads of every class are listed.
            if (classId > 0)
            {
                andWhere.Append(" and [class_id]=" + classId);
            }
            return dal.GetCDataList(pageSize, currPageCount, andWhere.ToString(), orderBy, out recordCount);
        }


    }
}
