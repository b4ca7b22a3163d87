// Part of the ZWCAD stand-in: the host answers modal dialogs (own forms, MessageBox, file/folder dialogs) from the script lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SynchronizationContext = System.Threading.SynchronizationContext;
using SendOrPostCallback = System.Threading.SendOrPostCallback;
using Interlocked = System.Threading.Interlocked;

namespace ZwCADHost
{
    // While a modal form is open, a WinForms timer (it ticks inside the modal loop) feeds it the next script lines:
    //   [name]=value   sets the control named so (TextBox/ComboBox text or item (committed, as a user's pick), CheckBox/RadioButton true/false,
    //                  NumericUpDown number, ListBox/CheckedListBox items "a|b" selected/checked, TreeView node path
    //                  "A/B/C" selected and checked ("-A/B" unchecks), TabControl tab)
    //   [name]         clicks the button so named (or whose text is that); [OK]/[Cancel] = accept/cancel button;
    //                  on a MessageBox: [OK] [Yes] [No] [Cancel] [Abort] [Retry] [Ignore]
    //   a file dialog takes the next line whole: a path (relative to the current folder), or [Cancel].
    // If the next line is not for the dialog (not in [..] form) or the input has ended, the dialog's title and text are
    // printed and it is closed with its default button (MessageBox) or Cancel.
    // A line's async handler (async void, e.g. a click that awaits a download) runs on after its first await: the dialog's
    // next line waits until it has finished, as for a handler that runs to its end at once.
    internal static class Dialogs
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        [ThreadStatic] static Timer timer;
        static Form seen, last;
        static readonly HashSet<Form> busy = new HashSet<Form>();
        static readonly Dictionary<Form, int> closeTries = new Dictionary<Form, int>();

        internal static void Install()
        {
            if (timer != null) return;
            WindowsFormsSynchronizationContext.AutoInstall = false;   // else each new control puts a plain one back
            SynchronizationContext.SetSynchronizationContext(new Busy(new WindowsFormsSynchronizationContext()));
            timer = new Timer { Interval = 40 };
            timer.Tick += OnTick;
            timer.Start();
        }

        static void OnTick(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form f in Application.OpenForms) if (f.Modal && f.Visible && !f.IsDisposed) top = f;
            if (top == null || busy.Contains(top) || Busy.Ops > 0 && top == last) return;
            if (top != seen) { seen = top; return; }   // one tick for Load/Shown to run
            busy.Add(top);
            top.BeginInvoke(new Action(() =>
            {
                try { if (top.Visible && !top.IsDisposed) Step(top); }
                catch (System.Exception x) { Host.WriteLine("Dialog \"" + top.Text + "\": " + x.Message); }
                finally { busy.Remove(top); }
            }));
        }

        static void Step(Form f)
        {
            var owner = f.GetType().GetField("owner", Any)?.GetValue(f) as CommonDialog;
            bool msgBox = f.GetType().Name == "MessageBoxForm";
            var line = Host.PeekInput();
            bool forIt = line != null && (owner != null || line.TrimStart().StartsWith("["));
            if (!forIt) { AutoClose(f, owner, msgBox); return; }
            line = Host.ReadInput().Trim();
            Host.NewLine();
            if (msgBox) { Host.WriteLine("[MessageBox] " + f.Text + ": " + MessageText(f) + " " + line); Click(f, Buttons(f), line.Trim('[', ']')); }
            else if (owner != null) { Host.WriteLine("[" + f.Text + "] " + line); AnswerFileDialog(f, owner, line); }
            else { Host.WriteLine("[" + f.Text + "] " + line); last = f; Apply(f, line); }
        }

        // The host thread's context: counts the async void handlers still running (their builder calls OperationStarted/Completed).
        sealed class Busy : SynchronizationContext
        {
            public static int Ops;
            readonly SynchronizationContext inner;
            public Busy(SynchronizationContext inner) { this.inner = inner; }
            // an async handler's exception comes back here: printed as a command's error, and the dialog goes on
            public override void Post(SendOrPostCallback d, object state) => inner.Post(s =>
            {
                try { d(s); }
                catch (System.Exception e) { Host.PrintException("Command " + ZwSoft.ZwCAD.ApplicationServices.Core.Application.GetSystemVariable("CMDNAMES"), e); }
            }, state);
            public override void Send(SendOrPostCallback d, object state) => inner.Send(d, state);
            public override SynchronizationContext CreateCopy() => this;
            public override void OperationStarted() => Interlocked.Increment(ref Ops);
            public override void OperationCompleted() => Interlocked.Decrement(ref Ops);
        }

        static string MessageText(Form f) => (string)f.GetType().GetField("msgbox_text", Any)?.GetValue(f) ?? "";
        static Button[] Buttons(Form f) => ((Button[])f.GetType().GetField("buttons", Any)?.GetValue(f) ?? new Button[0]).Where(b => b != null).ToArray();

        static void AutoClose(Form f, CommonDialog owner, bool msgBox)
        {
            closeTries.TryGetValue(f, out int n);
            closeTries[f] = ++n;
            Host.NewLine();
            if (n > 3) { Host.WriteLine("Dialog \"" + f.Text + "\" does not close; disposed."); f.Dispose(); closeTries.Remove(f); return; }
            if (msgBox)
            {
                var buttons = Buttons(f);
                var def = (MessageBoxDefaultButton)f.GetType().GetField("msgbox_default", Any).GetValue(f);
                int i = def == MessageBoxDefaultButton.Button3 ? 2 : def == MessageBoxDefaultButton.Button2 ? 1 : 0;
                var b = buttons.Length > i ? buttons[i] : buttons.FirstOrDefault();
                Host.WriteLine("[MessageBox] " + f.Text + ": " + MessageText(f) + " -> " + (b?.Text ?? "closed"));
                if (b != null) b.PerformClick(); else f.Close();
                return;
            }
            Host.WriteLine("Dialog \"" + f.Text + "\" closed with Cancel: no script line for it.");
            if (owner == null && f.CancelButton is Button cb && cb.Enabled) cb.PerformClick();
            else f.DialogResult = DialogResult.Cancel;
        }

        static void AnswerFileDialog(Form f, CommonDialog owner, string line)
        {
            if (line.Equals("[Cancel]", StringComparison.OrdinalIgnoreCase)) { f.DialogResult = DialogResult.Cancel; return; }
            if (owner is FolderBrowserDialog fb)
            {
                typeof(FolderBrowserDialog).GetField("selectedPath", Any).SetValue(fb, Path.GetFullPath(line));
                f.DialogResult = DialogResult.OK;
                return;
            }
            var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(owner);
            if (!line.Equals("[OK]", StringComparison.OrdinalIgnoreCase)) name.Text = Path.GetFullPath(line);
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(owner, new object[] { null, EventArgs.Empty });
            if (f.Visible && f.DialogResult != DialogResult.OK) { Host.WriteLine("File dialog did not take " + line + "; cancelled."); f.DialogResult = DialogResult.Cancel; }
        }

        static void Apply(Form f, string line)
        {
            int close = line.IndexOf(']');
            if (close < 0) { Host.WriteLine("Not a dialog line: " + line); return; }
            var name = line.Substring(1, close - 1).Trim();
            var rest = line.Substring(close + 1).Trim();
            if (!rest.StartsWith("=")) { Click(f, AllButtons(f).ToArray(), name); return; }
            var value = rest.Substring(1).Trim();
            var c = f.Controls.Find(name, true).FirstOrDefault();
            if (c == null) { Host.WriteLine("No control \"" + name + "\" in the dialog."); return; }
            Set(c, value);
        }

        static IEnumerable<Button> AllButtons(Control c) => c.Controls.Cast<Control>().SelectMany(x => (x is Button b ? new[] { b } : new Button[0]).Concat(AllButtons(x)));

        static void Click(Form f, Button[] buttons, string name)
        {
            string Plain(string s) => s.Replace("&", "").Trim();
            var b = buttons.FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                 ?? buttons.FirstOrDefault(x => Plain(x.Text).Equals(name, StringComparison.OrdinalIgnoreCase));
            if (b == null && name.Equals("OK", StringComparison.OrdinalIgnoreCase)) b = f.AcceptButton as Button;
            if (b == null && name.Equals("Cancel", StringComparison.OrdinalIgnoreCase)) b = f.CancelButton as Button;
            if (b != null) { if (b.Enabled) b.PerformClick(); else Host.WriteLine("Button \"" + name + "\" is disabled."); return; }
            var other = f.Controls.Find(name, true).FirstOrDefault();
            if (other is CheckBox cb) cb.Checked = !cb.Checked;
            else if (other is RadioButton rb) rb.Checked = true;
            else if (name.Equals("OK", StringComparison.OrdinalIgnoreCase)) f.DialogResult = DialogResult.OK;
            else if (name.Equals("Cancel", StringComparison.OrdinalIgnoreCase)) f.DialogResult = DialogResult.Cancel;
            else Host.WriteLine("No button \"" + name + "\" in the dialog.");
        }

        // a node by its path of texts joined by "/" (texts may hold "/" themselves, e.g. a server address)
        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        static string NodePath(TreeNode n) => n.Parent == null ? n.Text : NodePath(n.Parent) + "/" + n.Text;

        static bool Bool(string v) => !new[] { "false", "0", "no", "off", "" }.Contains(v.ToLowerInvariant());

        static void Set(Control c, string value)
        {
            var items = value.Split('|').Select(s => s.Trim()).ToList();
            switch (c)
            {
                case CheckedListBox clb:
                    for (int i = 0; i < clb.Items.Count; i++) clb.SetItemChecked(i, items.Contains(clb.GetItemText(clb.Items[i]), StringComparer.OrdinalIgnoreCase));
                    break;
                case ListBox lb:
                    lb.ClearSelected();
                    for (int i = 0; i < lb.Items.Count; i++) if (items.Contains(lb.GetItemText(lb.Items[i]), StringComparer.OrdinalIgnoreCase)) lb.SetSelected(i, true);
                    break;
                case ComboBox cmb:
                    int k = -1;
                    for (int i = 0; i < cmb.Items.Count && k < 0; i++) if (cmb.GetItemText(cmb.Items[i]).Equals(value, StringComparison.OrdinalIgnoreCase)) k = i;
                    if (k >= 0) { cmb.SelectedIndex = k; typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", Any).Invoke(cmb, new object[] { EventArgs.Empty }); }
                    else if (cmb.DropDownStyle != ComboBoxStyle.DropDownList) cmb.Text = value;
                    else Host.WriteLine("No item \"" + value + "\" in " + c.Name + ".");
                    break;
                case CheckBox cb: cb.Checked = Bool(value); break;
                case RadioButton rb: rb.Checked = Bool(value); break;
                case NumericUpDown nud: nud.Value = decimal.Parse(value, CultureInfo.InvariantCulture); break;
                case TrackBar tb: tb.Value = int.Parse(value, CultureInfo.InvariantCulture); break;
                case TabControl tc:
                    var page = tc.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Text.Equals(value, StringComparison.OrdinalIgnoreCase) || p.Name.Equals(value, StringComparison.OrdinalIgnoreCase));
                    if (page != null) tc.SelectedTab = page; else Host.WriteLine("No tab \"" + value + "\" in " + c.Name + ".");
                    break;
                case TreeView tv:
                    bool on = !value.StartsWith("-");
                    var path = string.Join("/", value.TrimStart('-').Split('/').Select(p => p.Trim()));
                    var node = Nodes(tv.Nodes).FirstOrDefault(n => NodePath(n).Equals(path, StringComparison.OrdinalIgnoreCase));
                    if (node == null) { Host.WriteLine("No node \"" + value + "\" in " + c.Name + "."); break; }
                    tv.SelectedNode = node;
                    if (tv.CheckBoxes) node.Checked = on;
                    break;
                default: c.Text = value; break;
            }
        }
    }
}
