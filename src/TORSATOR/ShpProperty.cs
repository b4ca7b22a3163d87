/*
 * Holds one name/value row for the property grid, with the read-only flag fixed at construction.
 * Only Value can change afterwards, and Table carries the category label that the view assigns.
 */
using System.ComponentModel;

namespace TORSATOR
{
    public class ShpProperty
    {
        private string sName = string.Empty;
        private bool bReadOnly = false;
        
        private object objValue = null;
        internal string Table = null;
        public ShpProperty(string sName, object value, bool bReadOnly)
        {
            this.sName = sName;
            objValue = value; ;
            this.bReadOnly = bReadOnly;
            
        }

        public bool ReadOnly
        {
            get { return bReadOnly; }
        }

        public string Name
        {
            get { return sName; }
        }
        
        public object Value
        {
            get { return objValue; }
            set { objValue = value; }
        }
    }
}
