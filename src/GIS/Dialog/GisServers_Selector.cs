/*
 * A group box with a drop-down of GIS servers and a "..." button that opens the server list
 * editor. It wraps a GisServers repository set through SetServers and relays user selections as
 * ServerSelected. The log given through Log is handed to the repository once both exist, whichever
 * is set first. After the editor closes with OK, the list is rebuilt from the repository and the
 * old selection is kept if its name is still there.
 */
using System;
using System.Windows.Forms;
using GIS.Model;
using GIS.Utils;
using Library;

namespace GIS.Dialog
{
    public class GisServers_Selector : UserControl
    {
        private ITextProvider _txts;
        private GisServers _servers;
        private GisImport_Log _log;
        private ComboBox list;
        private Button cfg_btn;

        public event EventHandler ServerSelected;

        public GisServers_Selector(ITextProvider txts)
        {
            _txts = txts;
            Height = 52;
            GroupBox group = new GroupBox { Dock = DockStyle.Fill, Text = txts.get("IDS_server_group_label") };
            list = new ComboBox { Name = "servers_list", DropDownStyle = ComboBoxStyle.DropDownList, Left = 8, Top = 19, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            // SelectionChangeCommitted fires only on a user choice, so SelectServer and
            // ShowServers do not raise ServerSelected.
            list.SelectionChangeCommitted += (s, e) => ServerSelected?.Invoke(this, EventArgs.Empty);
            cfg_btn = new Button { Text = "...", Top = 18, Width = 30, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cfg_btn.Click += (s, e) => EditServers();
            group.Controls.Add(list);
            group.Controls.Add(cfg_btn);
            Controls.Add(group);
            // Keeps the button at the right edge, e.g. width 300 puts it at 262 and makes the list
            // 248 wide.
            Resize += (s, e) => { cfg_btn.Left = Width - 8 - cfg_btn.Width; list.Width = cfg_btn.Left - 14; };
        }

        public GisImport_Log Log
        {
            get => _log;
            set
            {
                _log = value;
                if (_servers != null)
                    _servers.Log = value;
            }
        }

        public void SetServers(GisServers servers)
        {
            _servers = servers;
            if (_log != null)
                _servers.Log = _log;
            ShowServers();
        }

        public IServersRepository GetServers() => _servers;

        /// <summary>
        /// Needs SetServers first; the repository answers the lookup.
        /// </summary>
        public IGisDataConfig GetConfig(string address) => _servers.GetConfig(address);

        public bool IsValidServer() => list.SelectedIndex >= 0;

        public string Server => list.SelectedItem as string;

        public bool SelectServer(string server)
        {
            // IndexOf gives -1 for an unknown or null name, which clears the selection and returns
            // false.
            list.SelectedIndex = list.Items.IndexOf(server ?? "");
            return list.SelectedIndex >= 0;
        }

        public void SetTooltips(ToolTip tooltip)
        {
            tooltip.SetToolTip(list, _txts.get("IDS_Servers_list_tooltip"));
            tooltip.SetToolTip(cfg_btn, _txts.get("IDS_ServersCfg_btn_tooltip"));
        }

        private void ShowServers()
        {
            // Saved before Clear, which drops the selection.
            string selected = Server;
            list.Items.Clear();
            list.Items.AddRange(_servers.Servers.ToArray());
            SelectServer(selected);
        }

        private void EditServers()
        {
            // The editor works on the repository's servers file; the list is reread only when it
            // closes with OK.
            using (Servers_Edit_dlg dlg = new Servers_Edit_dlg(_txts, _servers.ServersPath))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    ShowServers();
            }
        }
    }
}
