namespace QuareNor.App.Payment.Web {
    
    
    public partial class Pre_Flow {
        
        /// <summary>
        /// Repeater_admin 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater Repeater_admin;
        
        /// <summary>
        /// litPager 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal litPager;
        
        /// <summary>
        /// Repeater_payment 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater Repeater_payment;
    }
}
