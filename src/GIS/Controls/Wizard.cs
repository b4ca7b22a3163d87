/*
 * Builds a wizard control from WizardPage panels, showing one page at a time in a single host
 * panel. Next asks the current page's CanLeave check and its NextPage function, and pushes the
 * page left onto a history stack that Back pops, so Back retraces the path actually taken. Next is
 * enabled only on pages with a NextPage function, Finish only on pages without one. Finish and
 * Cancel only raise events for the host to act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GIS.Controls
{
    // A page of a Wizard: its header, sub title, the page after it (null: the last one) and a check before leaving it forward
    public class WizardPage : Panel
    {
        public string Header = "", SubTitle = "";
        /// <summary>
        /// Called each time Next is pressed, so the following page can depend on choices made here;
        /// a null result keeps the wizard on this page.
        /// </summary>
        public Func<WizardPage> NextPage;
        /// <summary>
        /// Null means the page can always be left; Next and Finish check it, Back does not.
        /// </summary>
        public Func<bool> CanLeave;
    }

    // Pages shown one at a time under a header, with Help / Back / Next / Finish / Cancel buttons
    public class Wizard : UserControl
    {
        Label header_label, subtitle_label;
        Panel page_host;
        Button help_btn, back_btn, next_btn, finish_btn, cancel_btn;
        /// <summary>
        /// Pages left through Next, the most recent on top.
        /// </summary>
        readonly Stack<WizardPage> _history = new Stack<WizardPage>();

        public WizardPage Current { get; private set; }
        public event EventHandler Finish, Cancel;

        public string HelpButtonText { get => help_btn.Text; set => help_btn.Text = value; }
        public string BackButtonText { get => back_btn.Text; set => back_btn.Text = value; }
        public string NextButtonText { get => next_btn.Text; set => next_btn.Text = value; }
        public string FinishButtonText { get => finish_btn.Text; set => finish_btn.Text = value; }
        public string CancelButtonText { get => cancel_btn.Text; set => cancel_btn.Text = value; }

        public Wizard()
        {
            var head = new Panel { Dock = DockStyle.Top, Height = 52, BackColor = SystemColors.Window };
            header_label = new Label { Name = "header_label", Location = new Point(10, 8), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            subtitle_label = new Label { Name = "subtitle_label", Location = new Point(20, 28), AutoSize = true };
            head.Controls.AddRange(new Control[] { header_label, subtitle_label });
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            help_btn = newButton("help_btn", "Help", 8, AnchorStyles.Left);
            cancel_btn = newButton("cancel_btn", "Cancel", 0, AnchorStyles.Right);
            finish_btn = newButton("finish_btn", "Finish", 0, AnchorStyles.Right);
            next_btn = newButton("next_btn", "Next >", 0, AnchorStyles.Right);
            back_btn = newButton("back_btn", "< Back", 0, AnchorStyles.Right);
            buttons.Controls.AddRange(new Control[] { help_btn, back_btn, next_btn, finish_btn, cancel_btn });
            buttons.Layout += (s, e) =>
            {
                int x = buttons.Width - 8;
                // Lays the right-hand buttons out from the right edge with 6-pixel gaps, e.g.
                // width 500 puts Cancel at 412, Finish at 326, Next at 240 and Back at 154.
                foreach (var b in new[] { cancel_btn, finish_btn, next_btn, back_btn }) { x -= b.Width; b.Left = x; x -= 6; }
            };
            page_host = new Panel { Name = "page_host", Dock = DockStyle.Fill, Padding = new Padding(12) };
            Controls.AddRange(new Control[] { page_host, buttons, head });

            // Shows the current page's sub title in a message box captioned with its header.
            help_btn.Click += (s, e) => { if (Current != null) MessageBox.Show(this, Current.SubTitle, Current.Header); };
            back_btn.Click += (s, e) => { if (_history.Count > 0) show(_history.Pop()); };
            next_btn.Click += (s, e) => GoNext();
            // Same CanLeave check as Next, so a page can block finishing too.
            finish_btn.Click += (s, e) => { if (Current == null || Current.CanLeave == null || Current.CanLeave()) Finish?.Invoke(this, EventArgs.Empty); };
            cancel_btn.Click += (s, e) => Cancel?.Invoke(this, EventArgs.Empty);
        }

        Button newButton(string name, string text, int x, AnchorStyles anchor)
        {
            return new Button { Name = name, Text = text, Location = new Point(x, 8), Size = new Size(80, 24), Anchor = AnchorStyles.Top | anchor };
        }

        // all the pages (hidden but the shown one), the first one shown
        public void Start(params WizardPage[] pages)
        {
            // Forgets the old path so that Back is disabled on the first page.
            _history.Clear();
            foreach (var p in pages) { p.Dock = DockStyle.Fill; p.Visible = false; if (!page_host.Controls.Contains(p)) page_host.Controls.Add(p); }
            // At least one page is needed; an empty call throws here.
            show(pages[0]);
        }

        public void GoNext()
        {
            if (Current == null || Current.NextPage == null) return;
            if (Current.CanLeave != null && !Current.CanLeave()) return;
            var next = Current.NextPage();
            // A null page leaves the wizard and its history unchanged.
            if (next == null) return;
            _history.Push(Current);
            show(next);
        }

        // the header and sub title of the shown page (they may change with the labels)
        public void ShowTitles(WizardPage page)
        {
            // Ignored for pages not on screen, so page code may call it whenever it changes Header
            // or SubTitle.
            if (page != Current) return;
            header_label.Text = page.Header;
            subtitle_label.Text = page.SubTitle;
        }

        void show(WizardPage page)
        {
            // Pages not passed to Start are added on first show, so NextPage may return pages made
            // later.
            if (!page_host.Controls.Contains(page)) { page.Dock = DockStyle.Fill; page_host.Controls.Add(page); }
            // Hides every hosted page but this one.
            foreach (Control c in page_host.Controls) c.Visible = c == page;
            Current = page;
            ShowTitles(page);
            // Back follows the history, while Next and Finish follow whether this page has a
            // NextPage function.
            back_btn.Enabled = _history.Count > 0;
            next_btn.Enabled = page.NextPage != null;
            finish_btn.Enabled = page.NextPage == null;
        }
    }
}
