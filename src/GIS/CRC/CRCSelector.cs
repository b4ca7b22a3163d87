/*
 * Base for a group-box control that holds one chosen coordinate reference system out of a list of
 * available ones. Subclasses render the choice and push user picks back through the CRC property.
 * Setting CRC always redisplays through the subclass and raises CRCChanged, even for the same
 * value. CRCSelector_ByList shows the available list in a drop-down and uses a flag so that its
 * own refilling does not feed back into CRC.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DotSpatial.Projections;
using Library;

namespace GIS.CRC
{
    public abstract class CRCSelector : UserControl
    {
        protected ITextProvider _txts;
        protected Projections _projections;
        protected List<ProjectionInfo> _available = new List<ProjectionInfo>();
        protected GroupBox group;
        private ProjectionInfo _crc;

        public event EventHandler CRCChanged;

        public CRCSelector(ITextProvider txts, Projections projections, ProjectionInfo fixedProjection)
        {
            _txts = txts;
            _projections = projections;
            _crc = fixedProjection;
            Height = 50;
            group = new GroupBox { Dock = DockStyle.Fill, Text = txts.get("IDS_CRSGroup_label") };
            Controls.Add(group);
        }

        public ProjectionInfo CRC
        {
            get => _crc;
            set
            {
                _crc = value;
                ShowSelected();
                CRCChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Display(List<ProjectionInfo> available, ProjectionInfo selected)
        {
            _available = available;
            // The list is replaced before CRC is set so that ShowSelected can find the selection
            // in it.
            CRC = selected;
        }

        public bool IsValidCRS()
        {
            return _crc != null;
        }

        protected string NameOf(ProjectionInfo p)
        {
            return p == null ? "" : _projections.NameOf(p);
        }

        protected abstract void ShowSelected();
    }

    public class CRCSelector_ByList : CRCSelector
    {
        private ComboBox list;
        private bool showing;

        public CRCSelector_ByList(ITextProvider txts, Projections projections, ProjectionInfo fixedProjection)
            : base(txts, projections, fixedProjection)
        {
            list = new ComboBox { Name = "crc_list", DropDownStyle = ComboBoxStyle.DropDownList, Left = 8, Top = 18, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            // Ignored while ShowSelected refills the list; otherwise reselecting there would set
            // CRC, which calls ShowSelected again without end.
            list.SelectedIndexChanged += (s, e) => { if (!showing && list.SelectedIndex >= 0) CRC = _available[list.SelectedIndex]; };
            group.Controls.Add(list);
            // Keeps 8 pixels free on each side, e.g. width 300 gives a 284-wide list.
            Resize += (s, e) => list.Width = Width - 16;
            // Shows the fixed projection passed to the base constructor, which stores it without
            // calling ShowSelected.
            ShowSelected();
        }

        protected override void ShowSelected()
        {
            showing = true;
            list.Items.Clear();
            foreach (ProjectionInfo p in _available)
                list.Items.Add(NameOf(p));
            // -1, leaving nothing selected, when no available entry matches CRC by
            // Projections.Same.
            list.SelectedIndex = _available.FindIndex(p => Projections.Same(p, CRC));
            showing = false;
        }
    }
}
