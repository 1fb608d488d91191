/*
 * Renders Razor page templates to HTML strings. GetFile loads a template by site-relative path and
 * recursively inlines its tmp:include tags down to a given depth. RenderResult then either
 * compiles that text with a model or runs an already cached template. The static constructor
 * registers one shared TemplateService with Razor and adds the configured namespaces, so every
 * render goes through that service and its cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RazorEngine.Templating;
using RazorEngine;
using RazorEngine.Text;
using QuareNor.Cms.Custom;
using System.Web;
using System.IO;
using QuareNor.Common.Templet;
using QuareNor.Common;

/******************************************
 * 处理模板文件
 * 支持文件的嵌套
 */
namespace System.Sealed
{
    public class TplEngine
    {
        // 模板文件的扩展名
        public const string fileExtName = ".htm";
        // razor模板生成的程序集保存的扩展名
        public const string assemExtName = ".assem";

        // 引入的名称空间
        private static List<string> _namespaceImports;
        // 模板服务(编译与缓存)
        private static readonly TemplateService templateService = new TemplateService();
        public static List<string> NamespaceImports
        {
            // Null or empty lists are ignored, and the new list is only stored: nothing here
            // passes it to the template service.
            set
            {
                if (value == null || value.Count == 0)
                {
                    return;
                }
                _namespaceImports = value;
            }
        }

        /// <summary>
        /// Runs once before first use; names that are blank after trimming are skipped.
        /// </summary>
        static TplEngine()
        {
            Razor.SetTemplateService(templateService);
            // 从配制文件或数据库中读取名称空间
            _namespaceImports = SiteConfig.RazorNamespace;
            if (_namespaceImports != null)
            {
                foreach (string name in _namespaceImports)
                {
                    if (name.Trim() != string.Empty)
                    {
                        templateService.AddNamespace(name);
                    }
                }
            }
        }

        // 解析include文件
        // 需要对得到内容处理其中的include 这是一个递归的过程
        public static string GetFile(string filepath, int includeIndex)
        {
            // 模板标签中的key
            string key = "tmp:include";
            // 路径在标签中的属性
            string attr = "src";

            // 加载文件
            string fullPath = HttpContext.Current.Server.MapPath(filepath);
            // 文件是否存在
            if (File.Exists(fullPath) == true)
            {
                string content = Utils.ReadFile(fullPath);
                // 解析html结果集
                List<RegTag> list = RegTemplet.GetRegTagsDistinct(content, key);
                // Tags are distinct, and Replace swaps every occurrence of each tag's text, so a
                // file included twice is loaded once per distinct tag.
                foreach (RegTag tag in list)
                {
                    // 标签属性中此属性的值
                    string val = RegTemplet.GetAttribute(tag.Attributes, attr);
                    if (string.IsNullOrEmpty(val) == true)
                    {
                        content = content.Replace(tag.OuterText, "未找到文件，文件路径为空！");
                    }
                    else
                    {
                        // 检查嵌套级数
                        if (includeIndex <= 0)
                        {
                            // With includeIndex 2, the top file's includes load with 1 and theirs
                            // with 0, so the third level gets this message instead of content;
                            // this also ends self-inclusion.
                            content = content.Replace(tag.OuterText, val + "文件嵌套级数已到极限！");
                        }
                        else
                        {
                            // Paths from src go through MapPath again; a missing file inlines the
                            // text from the branch below instead of throwing.
                            string tempStr = GetFile(val, includeIndex - 1);
                            // 将标签替换为文件中的内容
                            content = content.Replace(tag.OuterText, tempStr);
                        }
                    }
                }

                return content;
            }
            else
            {
                return filepath + "文件不存在！";
            }
            
        }
        
        /***************************
         * 进行razor编译
         ***************************/
        public static bool RenderResult<T>(HttpContext context, string className, string urlPath, string templetPath, T pageModel, out string oResult)
        {
            string result = string.Empty;
            try
            {
                // 根据配置决定是否缓存编译的组件 true为缓存
                if (SiteConfig.IsCacheAssembly == false)
                {
                    // With caching off, the file is read and compiled on every call, and no name
                    // is passed, so nothing is kept under className.
                    result = Razor.Parse<T>(GetFile(templetPath, SiteConfig.RazorIncludeIndex), pageModel, null);
                }
                else
                {
                    // 判断是否存在缓存的组件 true 存在缓存
                    if (templateService.HasTemplate(className))
                    {
                        result = Razor.Run<T>(className, pageModel);
                    }
                    else
                    {
                        result = Razor.Parse<T>(GetFile(templetPath, SiteConfig.RazorIncludeIndex), pageModel, className);
                    }
                }
                oResult = result;
                return true;
            }
            catch (TemplateCompilationException ex)
            {
                StringBuilder sb = new StringBuilder();
                // One HTML block per compiler error, each naming the mapped template path; the
                // method returns false with this text instead of the page.
                foreach (var error in ex.Errors)
                {
                    sb.Append("动态编译文件错误！<br />");
                    sb.Append("模板文件：" + context.Request.MapPath(templetPath) + "<br />");
                    sb.Append("临时文件：" + error.FileName + "<br />");
                    sb.Append("编号：" + error.ErrorNumber + "<br />");
                    sb.Append("行号：" + error.Line + "<br />");
                    sb.Append("列号：" + error.Column + "<br />");
                    sb.Append("描述：" + error.ErrorText + "<br />");
                }
                oResult = sb.ToString();
                return false;
            }
        }

    }
}
