/*
 * A group box with a checkable tree of GIS layers or feature type names and a toggle button
 * exposed as Inverted. The names to import are the tags of checked nodes. Display fills the tree
 * either from a nested layer hierarchy under a root node for the server address or as a flat list
 * of type names, and Data walks every level collecting checked nodes whose tag is a non-empty
 * string. User checks and the mark or unmark children menu raise NodeChecked with the fresh list;
 * checks set through Check do not.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GIS.Model;
using Library;
using WMS.View;

namespace GIS.Dialog
{
    public class Gis_DataTree : UserControl
    {
        private ITextProvider _txts;
        private TreeView tree;
        private CheckBox reverse_btn;

        public event EventHandler<DataEventArgs> NodeChecked;
        public event TreeNodeMouseClickEventHandler NodeClicked;
        public event EventHandler InvertedChanged;

        public Gis_DataTree(ITextProvider txts)
        {
            _txts = txts;
            GroupBox group = new GroupBox { Dock = DockStyle.Fill, Text = txts.get("IDS_DataGroup_label") };
            tree = new TreeView { Name = "data_tree", CheckBoxes = true, ShowNodeToolTips = true, Left = 8, Top = 19, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom };
            // Action is Unknown when the check is set from code (Check, SetChecked), so only user
            // clicks raise NodeChecked here.
            tree.AfterCheck += (s, e) => { if (e.Action != TreeViewAction.Unknown) NodeChecked?.Invoke(this, new DataEventArgs(Data())); };
            tree.NodeMouseClick += (s, e) => NodeClicked?.Invoke(this, e);
            reverse_btn = new CheckBox { Name = "reverse_btn", Appearance = Appearance.Button, Text = txts.get("IDS_DataReverse_btn_label"), Left = 8, Width = 113, Height = 23, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            reverse_btn.CheckedChanged += (s, e) => InvertedChanged?.Invoke(this, EventArgs.Empty);
            group.Controls.Add(tree);
            group.Controls.Add(reverse_btn);
            Controls.Add(group);
            // Pins the button to the bottom and fills the rest with the tree, e.g. height 200 puts
            // the button at 169 and makes the tree 144 tall.
            Resize += (s, e) => { reverse_btn.Top = Height - 8 - reverse_btn.Height; tree.Size = new System.Drawing.Size(Width - 16, reverse_btn.Top - 6 - tree.Top); };
        }

        public bool Inverted
        {
            get => reverse_btn.Checked;
            set => reverse_btn.Checked = value;
        }

        public void Display(string address, GisLayers layers)
        {
            tree.Nodes.Clear();
            // The root node has no tag, so checking it adds nothing to Data.
            TreeNode root = tree.Nodes.Add(address);
            Add(root.Nodes, layers);
            root.Expand();
        }

        public void Display(Dictionary<string, string> typenames)
        {
            tree.Nodes.Clear();
            foreach (KeyValuePair<string, string> t in typenames)
                tree.Nodes.Add(new TreeNode(t.Value) { Tag = t.Key, ToolTipText = t.Key });
        }

        public List<string> Data()
        {
            List<string> result = new List<string>();
            Collect(tree.Nodes, result);
            return result;
        }

        public bool IsValidData() => Data().Count > 0;

        public void Check(List<string> names)
        {
            Check(tree.Nodes, names);
        }

        public void ShowMarkChildrenMenu(TreeNodeMouseClickEventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // The subtree is set first and reported once, since the AfterCheck handler skips these
            // code-set checks.
            menu.Items.Add("Mark children", null, (s, a) => { SetChecked(e.Node.Nodes, true); NodeChecked?.Invoke(this, new DataEventArgs(Data())); });
            menu.Items.Add("Unmark children", null, (s, a) => { SetChecked(e.Node.Nodes, false); NodeChecked?.Invoke(this, new DataEventArgs(Data())); });
            // Disposal is deferred with BeginInvoke so that the menu is not disposed inside its
            // own Closed event.
            menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(tree, e.Location);
        }

        public void SetTooltips(ToolTip tooltip)
        {
            tooltip.SetToolTip(tree, _txts.get("IDS_Import_Data_tooltip"));
            tooltip.SetToolTip(reverse_btn, _txts.get("IDS_DataReverse_btn_tooltip"));
        }

        private void Add(TreeNodeCollection nodes, GisLayers layers)
        {
            foreach (IGisLayer l in layers.Layers)
            {
                // Shows the title when there is one, while Tag and tooltip always keep the layer
                // name used for import.
                TreeNode node = new TreeNode(string.IsNullOrEmpty(l.Title) ? l.Name : l.Title) { Tag = l.Name, ToolTipText = l.Name };
                nodes.Add(node);
                // Group layers recurse, so nested layers become child nodes.
                if (l is GisLayers group)
                    Add(node.Nodes, group);
            }
        }

        private void Collect(TreeNodeCollection nodes, List<string> result)
        {
            foreach (TreeNode n in nodes)
            {
                // Nodes without a string tag, such as the address root, are skipped, but their
                // children are still searched.
                if (n.Checked && !string.IsNullOrEmpty(n.Tag as string))
                    result.Add((string)n.Tag);
                Collect(n.Nodes, result);
            }
        }

        private void Check(TreeNodeCollection nodes, List<string> names)
        {
            foreach (TreeNode n in nodes)
            {
                // Every node is set, so names not listed become unchecked; a node whose tag is not
                // a string matches only if names holds null.
                n.Checked = names.Contains(n.Tag as string);
                Check(n.Nodes, names);
            }
        }

        private void SetChecked(TreeNodeCollection nodes, bool value)
        {
            foreach (TreeNode n in nodes)
            {
                n.Checked = value;
                SetChecked(n.Nodes, value);
            }
        }
    }
}
