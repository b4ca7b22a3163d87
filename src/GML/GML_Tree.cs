/*
 * A GML_Feature_view control whose Display clears a docked TreeView and rebuilds it, one node per
 * element. The root's children become the top level, and the root itself is not shown.
 */
using System.Windows.Forms;
using System.Xml;

namespace GML
{
    // Shows the features' XML as a tree: member > feature > properties (attributes and values as "name: value").
    public class GML_Tree : GML_Feature_view
    {
        private TreeView _tree = new TreeView { Dock = DockStyle.Fill };

        public GML_Tree()
        {
            Controls.Add(_tree);
        }

        public override void Display(XmlNode node)
        {
            // Suspends redrawing while many nodes are added.
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            // Accepts a whole document or any node; for a document, its root element is used.
            XmlNode root = node is XmlDocument doc ? doc.DocumentElement : node;
            if (root != null)
                foreach (XmlNode child in root.ChildNodes)
                    Add(_tree.Nodes, child);
            _tree.ExpandAll();
            _tree.EndUpdate();
        }

        private void Add(TreeNodeCollection nodes, XmlNode node)
        {
            if (!(node is XmlElement))
                return;
            // An element whose only child is text becomes one "name: value" node, for example
            // name: Park. Other elements recurse, and non-element children are dropped.
            bool leaf = node.ChildNodes.Count == 1 && node.FirstChild is XmlText;
            TreeNode item = nodes.Add(leaf ? node.LocalName + ": " + node.InnerText : node.LocalName);
            foreach (XmlAttribute a in node.Attributes)
                if (a.Prefix != "xmlns" && a.Name != "xmlns")
                    item.Nodes.Add(a.LocalName + ": " + a.Value);
            if (!leaf)
                foreach (XmlNode child in node.ChildNodes)
                    Add(item.Nodes, child);
        }
    }
}
