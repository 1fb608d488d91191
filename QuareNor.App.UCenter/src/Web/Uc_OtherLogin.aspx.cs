/*
 * Page class with no members of its own beyond Page.
 */
namespace QuareNor.App.UCenter.Web
{
    using System.Web.UI;

    public class Uc_OtherLogin : Page
    {
    }
}
