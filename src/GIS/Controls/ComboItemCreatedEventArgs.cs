/*
 * Event signature and arguments carrying the name of a newly created combo item.
 */
using System;

namespace GIS.Controls
{
    public delegate void ComboItemCreatedHandler(ComboItemCreatedEventArgs eventInfo);

    public class ComboItemCreatedEventArgs : EventArgs
    {
        public string Name { get; }
        public ComboItemCreatedEventArgs(string name) { Name = name; }
    }
}
