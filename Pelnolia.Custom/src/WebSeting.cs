/*
 * Writes and edits site.config, the file WebConfig reads its cached settings from. Create fills a
 * built-in XML template by replacing $name$ tokens and overwrites the file. The Update methods
 * load the file, change selected nodes, save it, and then call the matching WebConfig.Init* loader
 * with null so the static values reload from disk. Every method returns "" on success or the
 * exception's message instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using Pelnolia.Common;
using System.Xml;
using System.Security;
namespace Pelnolia.Custom
{
    public class WebSeting
    {
        /// <summary>
        /// 判断配置文件是否存在
        /// </summary>
        /// <returns>是否存在</returns>
        public static bool Exists()
        {
            // Uses the folder WebConfig resolved. If ConfigPath is null, the concatenation yields
            // just "site.config", which File.Exists checks relative to the process working
            // directory.
            return File.Exists(WebConfig.ConfigPath + "site.config");
        }
        /// <summary>
        /// 创建配置文件
        /// </summary>
        /// <returns>错误信息</returns>
        public static string Create(params NameValue[] args)
        {
            try
            {
                // Each argument's Name is a token name without dollar signs: Name "sitename"
                // replaces every "$sitename$". Tokens with no matching argument stay in the file
                // literally. A repeated name has no effect after the first, because its token is
                // already gone.
                string text = GetConfigString();
                foreach (NameValue nv in args)
                {
                    // Values are XML-escaped before insertion, so markup characters are stored
                    // as text.
                    text = text.Replace("$" + nv.Name + "$", SecurityElement.Escape(nv.Value));
                }
                // With append set to false, any existing file is overwritten in UTF-8, matching
                // the template's declaration. Create does not call any WebConfig loader, so cached
                // values stay as they were until one runs.
                StreamWriter sw = new StreamWriter(WebConfig.ConfigPath + "site.config", false, Encoding.UTF8);
                sw.WriteLine(text);
                sw.Flush();
                sw.Close();
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// 修改xml
        /// </summary>
        public static string Update(params NameValue[] args)
        {
            // Only the keys in the switch can be changed here; other names, including the db and
            // session settings, are ignored. Edits are made in memory and saved once after the
            // loop, so a missing node throws before Save and the file stays unchanged.
            string msg = "";
            try
            {
                XmlDataDocument xml = new XmlDataDocument();
                xml.Load(WebConfig.ConfigPath + "site.config");
                foreach (NameValue nv in args)
                {
                    switch (nv.Name)
                    {
                        case "sitename":
                            XmlNode xmlnodesitename = xml.SelectSingleNode("/configs/sitename");
                            // Assigning InnerText escapes the value, so markup characters are
                            // stored as text.
                            xmlnodesitename.InnerText = nv.Value;
                            break;
                        case "siteurl":
                            XmlNode xmlnodesiteurl = xml.SelectSingleNode("/configs/siteurl");
                            xmlnodesiteurl.InnerText = nv.Value;
                            break;
                        case "waterimagepath":
                            XmlNode xmlnodewaterimagepath = xml.SelectSingleNode("/configs/waterimagepath");
                            xmlnodewaterimagepath.InnerText = nv.Value;
                            break;
                        case "logoimagepath":
                            XmlNode xmlnodelogoimagepath = xml.SelectSingleNode("/configs/logoimagepath");
                            xmlnodelogoimagepath.InnerText = nv.Value;
                            break;
                        case "adminversion":
                            XmlNode xmlnodeadminversion = xml.SelectSingleNode("/configs/adminversion");
                            xmlnodeadminversion.InnerText = nv.Value;
                            break;
                        case "cmspath":
                            XmlNode xmlnodecmspath = xml.SelectSingleNode("/configs/cmspath");
                            xmlnodecmspath.InnerText = nv.Value;
                            break;
                        case "uploadpath":
                            XmlNode xmlnodeuploadpath = xml.SelectSingleNode("/configs/uploadpath");
                            xmlnodeuploadpath.InnerText = nv.Value;
                            break;
                        case "indexpath":
                            XmlNode xmlnodeindexpath = xml.SelectSingleNode("/configs/indexpath");
                            xmlnodeindexpath.InnerText = nv.Value;
                            break;
                        case "commentlocked":
                            XmlNode xmlnodecommentlocked = xml.SelectSingleNode("/configs/commentlocked");
                            // Stored exactly as given. WebConfig reads only "false" in any letter
                            // case as false, so any other text turns comment locking on.
                            xmlnodecommentlocked.InnerText = nv.Value;
                            break;
                    }
                }
                // Saving must come first because InitConfig(null) re-reads the file; reloading
                // before the save would bring back the old values. If the reload throws, the file
                // is already saved but its message is still returned.
                xml.Save(WebConfig.ConfigPath + "site.config");
                xml = null;
                WebConfig.InitConfig(null);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 修改支付宝配置
        /// </summary>
        public static string UpdateAlipay(string t_alipaykey, string t_alipayselleremail, string t_alipaypartner, string t_alipaytype)
        {
            // The parameter order (key first) differs from the node order in the file (selleremail
            // first), so callers must pass arguments by this signature.
            string msg = "";
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(WebConfig.ConfigPath + "site.config");
                // Each value is encrypted with the shared WebConfig.alipaysecurity key before
                // storage; InitAlipay(null) below decrypts the saved file back into the cached
                // fields.
                xml.SelectSingleNode("configs/alipay[@name='selleremail']").InnerText = Encrypt.DESEncrypt(t_alipayselleremail, WebConfig.alipaysecurity);
                xml.SelectSingleNode("configs/alipay[@name='key']").InnerText = Encrypt.DESEncrypt(t_alipaykey, WebConfig.alipaysecurity);
                xml.SelectSingleNode("configs/alipay[@name='partner']").InnerText = Encrypt.DESEncrypt(t_alipaypartner, WebConfig.alipaysecurity);
                xml.SelectSingleNode("configs/alipay[@name='type']").InnerText = Encrypt.DESEncrypt(t_alipaytype, WebConfig.alipaysecurity);
                xml.Save(WebConfig.ConfigPath + "site.config");
                WebConfig.InitAlipay(null);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 修改模板前缀
        /// </summary>
        public static string UpdatePrefix(params NameValue[] args)
        {
            // Names other than list, show and index are ignored. An empty args array still
            // rewrites the file unchanged and reloads the prefixes.
            string msg = "";
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(WebConfig.ConfigPath + "site.config");
                foreach (NameValue nv in args)
                {
                    switch (nv.Name)
                    {
                        case "list":
                            xml.SelectSingleNode("configs/templet/prefix[@name='list']").InnerText = nv.Value;
                            break;
                        case "show":
                            xml.SelectSingleNode("configs/templet/prefix[@name='show']").InnerText = nv.Value;
                            break;
                        case "index":
                            xml.SelectSingleNode("configs/templet/prefix[@name='index']").InnerText = nv.Value;
                            break;
                    }
                }
                xml.Save(WebConfig.ConfigPath + "site.config");
                WebConfig.InitPrefix(null);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 修改自动更新配置
        /// </summary>
        public static string UpdateAutoUpdate(bool flag, string datespan)
        {
            string msg = "";
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(WebConfig.ConfigPath + "site.config");
                // Writes "True" or "False"; InitAutoUpdate lowercases before comparing, so "False"
                // turns auto-update off.
                xml.SelectSingleNode("configs/templet/autoupdate/locked").InnerText = flag.ToString();
                // Saved without range checks; WebConfig keeps the span as text.
                xml.SelectSingleNode("configs/templet/autoupdate/datespan").InnerText = datespan;
                xml.Save(WebConfig.ConfigPath + "site.config");
                WebConfig.InitAutoUpdate(null);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }
        /// <summary>
        /// 获取默认配置内容
        /// </summary>
        /// <returns>配置内容</returns>
        private static string GetConfigString()
        {
            // Create fills each $name$ token from an argument with the same name; adminversion is
            // fixed at v1 instead of being a token. Element paths and the prefix and alipay name
            // attributes must match the XPath queries in WebConfig's Init* methods, which throw on
            // any missing node.
            return @"<?xml version=""1.0"" encoding=""utf-8""?>
            <configs>
              <!-- 网站名称 -->
              <sitename>$sitename$</sitename>
              <!-- 网站地址 -->
              <siteurl>$siteurl$</siteurl>
              <!-- 水印图片-->
              <waterimagepath>$waterimagepath$</waterimagepath>
              <!--logo图片-->
              <logoimagepath>$logoimagepath$</logoimagepath>
              <!-- 数据库配置信息（只能在该文件中修改） -->
              <db>
                <dbtype>$dbtype$</dbtype>
                <connectionstring>$connectionstring$</connectionstring>
                <!-- cms表名前缀 -->
                <cmstableprefix>$cmstableprefix$</cmstableprefix>
              </db>
              <!-- 后台版本 -->
              <adminversion>v1</adminversion>
              <!-- cms文件路径 -->
              <cmspath>$cmspath$</cmspath>
              <!-- 文件上传路径 -->
              <uploadpath>$uploadpath$</uploadpath>
              <!-- 站点根目录文件夹路径(只能在该文件夹中修改文件) -->
              <filepathlist>$filepathlist$</filepathlist>
              <!--生成首页文件的路径 -->
              <indexpath>$indexpath$</indexpath>
              <!-- SessionUser -->
              <sessionuser>$sessionuser$</sessionuser>
              <!-- SessionCode -->
              <sessioncode>$sessioncode$</sessioncode>
              <!-- 锁定用户名(每个用户名后必须以,结尾) -->
              <lockusers>$lockusers$</lockusers>
              <!-- cms模板 -->
              <templet>
                <!--前缀名-->
                <prefix name=""list"">$prefixlist$</prefix>
                <prefix name=""show"">$prefixshow$</prefix>
                <prefix name=""index"">$prefixindex$</prefix>

                <!--locked-网页自动更新，datespan-0为不启用，1-7为星期一到星期天，timespan为时间间隔-->
                <autoupdate>
                  <locked>$autoupdatelocked$</locked>
                  <datespan>$autoupdatedatespan$</datespan>
                </autoupdate>

              </templet>
              <!--支付宝selleremail为帐号,key为校验码,partner为合作者身份ID(通过加密的数据)type为支付宝接口类型-->
              <alipay name=""selleremail"">$alipayselleremail$</alipay>
              <alipay name=""key"">$alipaykey$</alipay>
              <alipay name=""partner"">$alipaypartner$</alipay>
              <alipay name=""type"">$alipaytype$</alipay>
              <!--评论审核-->
              <commentlocked>$commentlocked$</commentlocked>
            </configs>";
        }
    }
}
