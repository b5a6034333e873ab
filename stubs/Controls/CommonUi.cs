// Stand-in for the maker's shared UI helpers (AddinExpress.AddIns.Common): DPI scaling, small drawn images, wizard step markers, delayed UI callbacks, progress interface.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AddinExpress.AddIns.Common
{
    public interface IProgressControl
    {
        int Minimum { get; set; }
        int Maximum { get; set; }
        int Position { get; set; }
        int Step { get; set; }
        void PerformStep();
    }

    public static class DPIUtils
    {
        private static int dpi;

        public static int DPI
        {
            get
            {
                if (dpi == 0)
                {
                    try
                    {
                        using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            dpi = (int)Math.Round(g.DpiX);
                        }
                    }
                    catch (NotSupportedException)
                    {
                        dpi = 96; // no display (Mono without an X server)
                    }
                }
                return dpi;
            }
        }

        public static int GetSizeFromDpiInt(int size)
        {
            return size * DPI / 96;
        }

        // Ribbon tabs get short captions when the window's screen is narrow in 96-DPI units; never without a display.
        public static bool IsShortRibbonTabNames(IntPtr windowHandle)
        {
            try
            {
                Screen screen = windowHandle == IntPtr.Zero ? Screen.PrimaryScreen : Screen.FromHandle(windowHandle);
                return screen.Bounds.Width * 96 / DPI < 1280;
            }
            catch (TypeInitializationException)
            {
                return false;
            }
        }
    }

    public static class DPIImages
    {
        private static Image dots3, grip;

        // "..." on a 16x16 (DPI-scaled) transparent bitmap.
        public static Image Dots3
        {
            get
            {
                if (dots3 == null)
                {
                    int s = DPIUtils.GetSizeFromDpiInt(16), d = Math.Max(2, s / 8);
                    Bitmap b = new Bitmap(s, s);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            g.FillRectangle(Brushes.Black, s / 2 - 3 * d + i * 2 * d + d / 2, s / 2 + d, d, d);
                        }
                    }
                    dots3 = b;
                }
                return dots3;
            }
        }

        // Size grip: a triangle of dots for the bottom-right corner.
        public static Image Grip
        {
            get
            {
                if (grip == null)
                {
                    int d = Math.Max(2, DPIUtils.GetSizeFromDpiInt(2)), s = d * 6;
                    Bitmap b = new Bitmap(s, s);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            for (int x = 2 - y; x < 3; x++)
                            {
                                g.FillRectangle(Brushes.Gray, x * 2 * d, y * 2 * d, d, d);
                            }
                        }
                    }
                    grip = b;
                }
                return grip;
            }
        }
    }

    // Draws the wizard's step markers (1..count, the steps up to LineStep filled) under the page header.
    public class StepsPainter
    {
        private Control paintControl;
        private int lineStep;
        private readonly int stepsCount;
        private readonly bool showNumbers;

        public StepsPainter(Control paintControl, int lineStep, int stepsCount, bool showNumbers)
        {
            this.paintControl = paintControl;
            this.lineStep = lineStep;
            this.stepsCount = stepsCount;
            this.showNumbers = showNumbers;
        }

        public int LineStep
        {
            get { return lineStep; }
            set { lineStep = value; paintControl?.Invalidate(); }
        }

        public Control PaintControl
        {
            get { return paintControl; }
            set { paintControl = value; paintControl?.Invalidate(); }
        }

        public void OnPaint(PaintEventArgs e)
        {
            int r = DPIUtils.GetSizeFromDpiInt(8), y = DPIUtils.GetSizeFromDpiInt(62);
            int left = DPIUtils.GetSizeFromDpiInt(26), right = DPIUtils.GetSizeFromDpiInt(548);
            int step = stepsCount > 1 ? (right - left) / (stepsCount - 1) : 0;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen done = new Pen(Color.FromArgb(33, 115, 70), 2), todo = new Pen(Color.Silver, 2))
            using (Brush fill = new SolidBrush(Color.FromArgb(33, 115, 70)))
            using (Font font = new Font(SystemFonts.DefaultFont.FontFamily, 7f))
            {
                for (int i = 0; i < stepsCount; i++)
                {
                    int x = left + i * step;
                    bool passed = i < lineStep;
                    if (i > 0)
                    {
                        g.DrawLine(passed ? done : todo, x - step + r, y, x - r, y);
                    }
                    Rectangle c = new Rectangle(x - r, y - r, 2 * r, 2 * r);
                    if (passed)
                    {
                        g.FillEllipse(fill, c);
                    }
                    else
                    {
                        g.FillEllipse(Brushes.White, c);
                        g.DrawEllipse(todo, c);
                    }
                    if (showNumbers)
                    {
                        TextRenderer.DrawText(g, (i + 1).ToString(), font, c, passed ? Color.White : Color.Gray,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                    }
                }
            }
        }
    }

    // Runs callbacks on the UI thread after a delay; a callback posted again under the same name replaces the pending one.
    public class AsyncDispatcher : IDisposable
    {
        private readonly Dictionary<string, Timer> pending = new Dictionary<string, Timer>();

        public void PostCallback(string name, Action<object> callback, object param, int delay)
        {
            Cancel(name);
            Timer timer = new Timer { Interval = Math.Max(1, delay) };
            timer.Tick += (s, e) =>
            {
                Cancel(name);
                callback(param);
            };
            pending[name] = timer;
            timer.Start();
        }

        public void Cancel(string name)
        {
            if (pending.TryGetValue(name, out Timer timer))
            {
                pending.Remove(name);
                timer.Dispose();
            }
        }

        public void Dispose()
        {
            foreach (string name in new List<string>(pending.Keys))
            {
                Cancel(name);
            }
        }
    }
}
