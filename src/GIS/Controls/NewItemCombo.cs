using System;
using System.Windows.Forms;

namespace GIS.Controls
{
    // A combo whose typed text, when not among its items, becomes a new item (Enter, leaving the control or Commit)
    public class NewItemCombo : ComboBox
    {
        public event ComboItemCreatedHandler NewItemNameSelected;

        public NewItemCombo()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
            Validated += (s, e) => Commit();
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Commit(); };
        }

        public void Commit()
        {
            string name = Text.Trim();
            if (DropDownStyle == ComboBoxStyle.DropDownList || name.Length == 0 || Items.Contains(name)) return;
            Items.Add(name);
            SelectedItem = name;
            NewItemNameSelected?.Invoke(new ComboItemCreatedEventArgs(name));
        }
    }
}
