/*
 * Limits the control IDs the designer offers for an ID property to those of AspNetPager controls
 * on the page.
 */
using System.Web.UI;


namespace Pelnolia.Pack.Control
{
	internal class AspNetPagerIDConverter : System.Web.UI.WebControls.ControlIDConverter
	{
		public AspNetPagerIDConverter()
		{ }
        

		protected override bool FilterControl(System.Web.UI.Control control)
		{
			if (control is AspNetPager)
				return true;
			else
				return false;
		}

	}
}
