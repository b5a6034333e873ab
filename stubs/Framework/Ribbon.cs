// Stand-in for the add-in framework's ribbon controls and Excel application events (AddinExpress.MSO).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace AddinExpress.MSO
{
    public interface IRibbonControl
    {
        string Id { get; }
    }

    /// <summary>Common part of the ribbon components: the properties a designer sets, and child controls.</summary>
    public abstract class ADXRibbonComponent : Component, IRibbonControl
    {
        protected ADXRibbonComponent(IContainer container)
        {
            container?.Add(this);
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public List<ADXRibbonComponent> Controls { get; } = new List<ADXRibbonComponent>();
        public bool Shared { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public Icon Glyph { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class ADXRibbonTab : ADXRibbonComponent
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonComponent
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonBox : ADXRibbonComponent
    {
        public ADXRibbonBox(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton(IContainer container) : base(container) { }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>Host side: the user clicks the button; a disabled button ignores the click.</summary>
        public void PerformClick(bool pressed = false)
        {
            if (Enabled)
                OnClick?.Invoke(this, this, pressed);
        }
    }

    public class ADXExcelAppEvents : Component
    {
        public ADXExcelAppEvents(IContainer container)
        {
            container?.Add(this);
        }

        public event ADXHostActiveObject_EventHandler WorkbookActivate;

        /// <summary>Host side: a workbook became the active one.</summary>
        public void RaiseWorkbookActivate(object workbook) => WorkbookActivate?.Invoke(this, workbook);
    }
}
