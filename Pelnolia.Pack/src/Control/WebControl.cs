/*
 * Adds settings for a hint popup shown when paging to the standard web control: title, HTML body,
 * offsets, height and show direction. All are plain properties over private fields, and nothing
 * here renders them. IWebControl declares five of these properties and leaves out HintShowType.
 */
using System.Web.UI;


namespace Pelnolia.Pack.Control
{
    /// <summary>
    /// Rendering, styling and attributes come unchanged from the ASP.NET WebControl; the added
    /// members only store values.
    /// </summary>
    public class WebControl : System.Web.UI.WebControls.WebControl,IWebControl
    {
                /// <summary>
        /// “翻页时”显示提示窗口的标题
        /// </summary>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Bindable(true)]
        public string HintTitle
        {
            get { return _hintTitle; }
            set { _hintTitle = value; }
        }
        /// <summary>
        /// The initial value matches the DefaultValue attribute, so the designer treats an
        /// untouched property as default and does not write it to markup. Keep the two in step when
        /// changing either.
        /// </summary>
        private string _hintTitle = "";

        /// <summary>
        /// “翻页时”显示提示窗口的信息
        /// </summary>
        /// <remarks>
        /// HintInfo属性中能够添加html代码,但请不要使用单引号('),否则html代码将无法生效!<BR/>
        /// 如果想显示单引号,请使用html代码: &amp;rsquo; <BR/>
        /// 如果想进行换行,请使用html代码&lt;br/&gt
        /// </remarks>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Bindable(true)]
        public string HintInfo
        {
            get { return _hintInfo; }
            set { _hintInfo = value; }
        }
        private string _hintInfo = "";

        /// <summary>
        /// “翻页时”显示提示窗口的左偏移量
        /// </summary>
        /// <remarks>
        /// 请传入一个整数<BR/>
        /// 可以使用负数,使鼠标移动到相应位置时，出现的窗口向左偏移一定位置
        /// </remarks>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(0), System.ComponentModel.Bindable(true)]
        public int HintLeftOffSet
        {
            get { return _hintLeftOffSet; }
            set { _hintLeftOffSet = value; }
        }
        private int _hintLeftOffSet = 0;

        /// <summary>
        /// “翻页时”显示提示窗口的上偏移量
        /// </summary>
        /// <remarks>
        /// 请传入一个整数<BR/>
        /// 可以使用负数,使鼠标移动到相应位置时，出现的窗口向上偏移一定位置
        /// </remarks>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(0), System.ComponentModel.Bindable(true)]
        public int HintTopOffSet
        {
            get { return _hintTopOffSet; }
            set { _hintTopOffSet = value; }
        }
        private int _hintTopOffSet = 0;

        /// <summary>
        /// “翻页时”显示提示窗口显示的方式(上翻还是下翻)
        /// </summary>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue("up"), System.ComponentModel.Bindable(true)]
        public string HintShowType
        {
            get { return _hintShowType; }
            set { _hintShowType = value; }
        }
        /// <summary>
        /// Defaults to "up", and the setter accepts any string without checking it against a set of
        /// allowed values.
        /// </summary>
        private string _hintShowType = "up";

        /// <summary>
        /// “翻页时”显示提示窗口的窗口高度
        /// </summary>
        [System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(50), System.ComponentModel.Bindable(true)]
        public int HintHeight
        {
            get { return _hintHeight; }
            set { _hintHeight = value; }
        }
        /// <summary>
        /// Like the other fields, this is held only in memory and not in ViewState. A value set in
        /// code must be set again on each request unless page markup supplies it.
        /// </summary>
        private int _hintHeight = 50;
    }
    /// <summary>
    /// Implemented by WebControl. Code that needs the popup direction must go through the class,
    /// because that property is not part of this contract.
    /// </summary>
    public interface IWebControl
    {
        /// <summary>
        /// “翻页时”显示提示窗口的标题
        /// </summary>
        string HintTitle { get; set; }

        /// <summary>
        /// “翻页时”显示提示窗口的信息
        /// </summary>
        /// <remarks>
        /// HintInfo属性中能够添加html代码,但请不要使用单引号('),否则html代码将无法生效!<BR/>
        /// 如果想显示单引号,请使用html代码: &amp;rsquo; <BR/>
        /// 如果想进行换行,请使用html代码&lt;br/&gt
        /// </remarks>
        string HintInfo { get; set; }

        /// <summary>
        /// “翻页时”显示提示窗口的左偏移量
        /// </summary>
        /// <remarks>
        /// 请传入一个整数<BR/>
        /// 可以使用负数,使鼠标移动到相应位置时，出现的窗口向左偏移一定位置
        /// </remarks>
        int HintLeftOffSet { get; set; }

        /// <summary>
        /// “翻页时”显示提示窗口的上偏移量
        /// </summary>
        /// <remarks>
        /// 请传入一个整数<BR/>
        /// 可以使用负数,使鼠标移动到相应位置时，出现的窗口向上偏移一定位置
        /// </remarks>
        int HintTopOffSet { get; set; }

        /// <summary>
        /// “翻页时”显示提示窗口的窗口高度
        /// </summary>
        int HintHeight { get; set; }

    }
}
