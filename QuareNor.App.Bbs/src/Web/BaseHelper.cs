/*
 * Declares an empty public helper class with no members or behavior.
 */
namespace QuareNor.App.Bbs.Web
{
    public class BaseHelper
    {
    }
}
