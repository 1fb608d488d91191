namespace QuareNor.App.Shop.Web
{
    public partial class Pre_OrderEdit
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litId;
        protected System.Web.UI.WebControls.Literal litUID;
        protected System.Web.UI.WebControls.Literal litMoney;
        protected System.Web.UI.WebControls.Literal litCreatetime;
        protected System.Web.UI.WebControls.Literal litContact;
        protected System.Web.UI.WebControls.Literal litAddress;
        protected System.Web.UI.WebControls.Literal litMobileTel;
        protected System.Web.UI.WebControls.Literal litOrderDelService;
        protected System.Web.UI.WebControls.Literal litRemark;
        protected System.Web.UI.WebControls.Repeater rptGoods;
        protected System.Web.UI.WebControls.Literal litOrderNo;
        protected System.Web.UI.WebControls.Literal litOrderTime;
        protected System.Web.UI.WebControls.Literal litOrderPayService;
        protected System.Web.UI.WebControls.Literal litOrderParforTime;
        protected System.Web.UI.WebControls.Literal litOrderSendTime;
        protected System.Web.UI.WebControls.Literal litOrderConfirmTime;
        protected System.Web.UI.WebControls.Literal litOrderState;
        protected System.Web.UI.WebControls.TextBox txtOrderMoney;
        protected System.Web.UI.WebControls.TextBox txtOrderExitMoney;
        protected System.Web.UI.WebControls.TextBox txtDelName;
        protected System.Web.UI.WebControls.TextBox txtDelNo;
        protected System.Web.UI.WebControls.TextBox txtOrderFare;
        protected System.Web.UI.WebControls.TextBox txtFareText;
        protected System.Web.UI.WebControls.Button btnReceipt;
        protected System.Web.UI.WebControls.Button btnRefund;
        protected System.Web.UI.WebControls.Button btnSend;
        protected System.Web.UI.WebControls.Button btnReturn;
        protected System.Web.UI.WebControls.Button btnOk;
        protected System.Web.UI.WebControls.Button btnDisabled;
    }
}
