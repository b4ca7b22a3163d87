// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.Windows (palette set as a WinForms tool window, ZWCAD colour dialog).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZwSoft.ZwCAD.Windows
{
    [Flags] public enum DockSides { None = 0, Left = 0x1000, Right = 0x2000, Top = 0x4000, Bottom = 0x8000 }

    [Flags]
    public enum PaletteSetStyles
    {
        ShowPropertiesMenu = 2, ShowAutoHideButton = 4, ShowCloseButton = 8, ShowTabForSingle = 64,
        EnableAutoRollUp = 1024,
    }

    public enum PaletteSetTitleBarLocation { Left = 0, Right = 1 }

    public enum StateEventIndex { Hide = 0, Show = 1 }

    public partial class PaletteSetStateEventArgs : EventArgs
    {
        internal PaletteSetStateEventArgs(StateEventIndex state) { NewState = state; }
        public StateEventIndex NewState { get; }
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    // A tool window with a tab per added control; closing it hides it, as CAD palettes do.
    public partial class PaletteSet : IDisposable
    {
        readonly Form form;
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Name = "tabs" };
        DockSides dock;

        public PaletteSet(string name)
        {
            form = new Form { Text = name, Name = name, FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Size = new Size(300, 500) };
            form.Controls.Add(tabs);
            form.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Visible = false; } };
        }

        public event PaletteSetStateEventHandler StateChanged;

        /// <summary>
        /// Style, DockEnabled and TitleBarLocation are only stored in this stub and change nothing
        /// about the window.
        /// </summary>
        public PaletteSetStyles Style { get; set; }
        public DockSides DockEnabled { get; set; } = DockSides.Left | DockSides.Right | DockSides.Top | DockSides.Bottom;
        public PaletteSetTitleBarLocation TitleBarLocation { get; set; }

        public Size Size { get => form.Size; set { form.Size = value; Place(); } }

        public DockSides Dock { get => dock; set { dock = value; Place(); } }

        /// <summary>
        /// Only Left and Right move the window, to the primary screen's working-area edge at full
        /// height; Top, Bottom and None leave its bounds as they were, whereas a real palette set
        /// docks into the application frame.
        /// </summary>
        void Place()
        {
            var area = Screen.PrimaryScreen.WorkingArea;
            if (dock == DockSides.Left) form.Bounds = new Rectangle(area.Left, area.Top, form.Width, area.Height);
            else if (dock == DockSides.Right) form.Bounds = new Rectangle(area.Right - form.Width, area.Top, form.Width, area.Height);
        }

        public bool Visible
        {
            get => form.Visible;
            set
            {
                if (value == form.Visible) return;
                if (value) form.Show(); else form.Hide();
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        /// <summary>
        /// In this stub the argument is ignored and true is always returned; the window's
        /// transparency never changes.
        /// </summary>
        public bool EnableTransparency(bool value) => true;

        public void Add(string name, Control control)
        {
            var page = new TabPage(name) { Name = name };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
        }

        public void Dispose() => form.Dispose();
    }

    // ZWCAD's colour picker: an ACI index (1..255) or a true colour "r,g,b".
    public partial class ColorDialog
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);

        public DialogResult ShowDialog()
        {
            using (var f = new Form { Text = "Select Color", Name = "SelectColor", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(260, 120), StartPosition = FormStartPosition.CenterScreen })
            {
                var aci = new NumericUpDown { Name = "aci", Minimum = 1, Maximum = 255, Location = new Point(90, 10), Width = 80 };
                var rgb = new TextBox { Name = "rgb", Location = new Point(90, 40), Width = 80 };
                var sample = new Panel { Name = "sample", Location = new Point(190, 10), Size = new Size(55, 55), BorderStyle = BorderStyle.FixedSingle };
                var ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(90, 80) };
                var cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(170, 80) };
                f.Controls.AddRange(new Control[] { new Label { Text = "Index color:", Location = new Point(10, 12), AutoSize = true }, aci,
                    new Label { Text = "True color:", Location = new Point(10, 42), AutoSize = true }, rgb, sample, ok, cancel });
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                if (Color.ColorMethod == Colors.ColorMethod.ByAci) aci.Value = Math.Max(aci.Minimum, Math.Min(aci.Maximum, Color.ColorIndex));
                else rgb.Text = Color.ColorValue.R + "," + Color.ColorValue.G + "," + Color.ColorValue.B;
                Colors.Color Picked()
                {
                    var p = rgb.Text.Split(',');
                    if (p.Length == 3 && byte.TryParse(p[0].Trim(), out var r) && byte.TryParse(p[1].Trim(), out var g) && byte.TryParse(p[2].Trim(), out var b))
                        return Colors.Color.FromRgb(r, g, b);
                    return Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, (short)aci.Value);
                }
                EventHandler show = (s, e) => { try { sample.BackColor = Picked().ColorValue; } catch (System.Exception) { } };
                aci.ValueChanged += show;
                rgb.TextChanged += show;
                show(null, null);
                var res = f.ShowDialog();
                if (res == DialogResult.OK) Color = Picked();
                return res;
            }
        }
    }

    // ZWCAD's own file dialog type: the plug-in only names it (a using alias).
    public partial class OpenFileDialog { }
}
