namespace xlSplitTableWizard
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class TooltipRes
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal TooltipRes()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((object.ReferenceEquals(resourceMan, null) == true))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("xlSplitTableWizard.TooltipRes", typeof(TooltipRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		internal static global::System.Drawing.Bitmap split_table
		{
			get
			{
				object obj = ResourceManager.GetObject("split_table", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Tooltip_Info_11x11
		{
			get
			{
				object obj = ResourceManager.GetObject("Tooltip_Info_11x11", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Tooltip_Info_11x11_blue_theme
		{
			get
			{
				object obj = ResourceManager.GetObject("Tooltip_Info_11x11_blue_theme", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Tooltip_Info_16x16
		{
			get
			{
				object obj = ResourceManager.GetObject("Tooltip_Info_16x16", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Tooltip_Info_16x20
		{
			get
			{
				object obj = ResourceManager.GetObject("Tooltip_Info_16x20", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Tooltip_Info_16x23
		{
			get
			{
				object obj = ResourceManager.GetObject("Tooltip_Info_16x23", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
