/*
 * Designer attributes that take a resource key instead of display text, and look the key up
 * through SR the first time the designer reads the value. SR holds a single ResourceManager,
 * created on first use and shared by all three attribute types.
 */
using System;
using System.ComponentModel;

namespace Pelnolia.Pack.Control
{
	#region Attributes

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class ANPDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Set before the lookup, so the key in DescriptionValue is swapped for its resource text
		/// only once, and later reads return that text.
		/// </summary>
		private bool replaced;

		public ANPDescriptionAttribute(string text)
			: base(text)
		{
			replaced = false;
		}

		public override string Description {
			get
			{
				if (!replaced) 
				{
					replaced = true;
					DescriptionValue = SR.GetString(DescriptionValue);
				}
				return base.Description;
			} 
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class ANPCategoryAttribute : CategoryAttribute 
	{
		internal ANPCategoryAttribute(string name)
			: base(name)
		{}

		protected override string GetLocalizedString(string value)
		{
			// The base returns localized text for standard category names such as Appearance, and
			// null for any other name, which then falls back to this assembly's resources.
			string localizedCategory = base.GetLocalizedString(value);

			if (null == localizedCategory)
				localizedCategory = SR.GetString(value);

			return localizedCategory;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class ANPDefaultValueAttribute : DefaultValueAttribute
	{
		private bool localized;

		public ANPDefaultValueAttribute(string name)
			: base(name)
		{
			localized = false;
		}

		public override object Value 
		{
			get
			{
				if (!localized) 
				{
					localized = true;
					string input = (string)base.Value;
					if (!string.IsNullOrEmpty(input)) 
					{
						return SR.GetString(input);
					}
				}
				return (string)base.Value;
			}
		}
	}
	#endregion

	#region Internal class SP

	/// <summary>
	/// Lazily created single instance wrapping a ResourceManager for "Pelnolia.Web.AspNetPager" in
	/// this assembly.
	/// </summary>
	internal sealed class SR 
	{
		private System.Resources.ResourceManager _rm;

		private SR()  
		{
			_rm = new System.Resources.ResourceManager("Pelnolia.Web.AspNetPager", GetType().Assembly);
		}

		private System.Resources.ResourceManager Resources 
		{
			get 
			{
				return _rm;
			}
		}

		private static SR GetLoader() 
		{
			// Checked again inside the lock, so two threads that both saw null still create only
			// one instance.
			if (null == _loader) 
			{
				lock (_lock) 
				{
					if (null == _loader) 
						_loader = new SR();
				}
			}
			return _loader;
		}

		public static string GetString(string name) 
		{ 
			SR sys = GetLoader();
			string s = null;
			if (null != sys)
				s =  sys.Resources.GetString(name, null);
			return s;
		}

		private static SR _loader = null;
		private static object     _lock = new object();
	}

	#endregion
}
