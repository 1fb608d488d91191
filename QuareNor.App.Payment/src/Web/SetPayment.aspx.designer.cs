namespace QuareNor.App.Payment.Web {
    
    
    public partial class SetPayment {
        
        protected global::System.Web.UI.WebControls.TextBox txtId;
        
        protected global::System.Web.UI.WebControls.TextBox txtKey;
        
        protected global::System.Web.UI.WebControls.TextBox txtName;
        
        protected global::System.Web.UI.WebControls.TextBox txtAccount;
        
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        
        protected global::System.Web.UI.WebControls.TextBox txtFare;
        
        /// <summary>
        /// rblType 控件(手续费方式，值为整数)
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblType;
        
        /// <summary>
        /// rblEnable 控件(值为"1"/"0")
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblEnable;
        
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        
        protected global::System.Web.UI.WebControls.TextBox txtArrStr;
        
        protected global::System.Web.UI.WebControls.HiddenField hidAction;
        
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
