/*
 * Presents the merged attributes of a set of entities to a property grid by supplying its own
 * property descriptors. GetProperties builds a read-only count row first, then one descriptor per
 * merged attribute. Each attribute descriptor carries a category label naming the table, or
 * "varies" when several tables are mixed. The remaining descriptor methods defer to
 * TypeDescriptor's defaults for this object. The Add, Remove and indexer members manage a separate
 * ShpProperty list that GetProperties does not read.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    public class ShpEntity_View : CollectionBase, ICustomTypeDescriptor
    {
        private ShpEntitiesByTableName _gisEntities;

        public ShpEntity_View(ShpEntitiesByTableName items)
        {
            _gisEntities = items;
        }


        public void Add(ShpProperty Value)
        {
            List.Add(Value);
        }
        /// <summary>
        /// Only the first property with the matching name is removed, and nothing happens if none
        /// matches. Returning right after the removal avoids continuing to enumerate the modified
        /// list.
        /// </summary>
        public void Remove(string Name)
        {
            foreach (ShpProperty prop in List)
            {
                if (prop.Name == Name)
                {
                    List.Remove(prop);
                    return;
                }
            }
        }




        public ShpProperty this[int index]
        {
            get { return ((ShpProperty)List[index]); }
            set { List[index] = value; }
        }
        #region "    TypeDescriptor Implementation    "


        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // With no entities, the grid receives no descriptors.
            if (_gisEntities == null) return null;
            if (_gisEntities.Count == 0) return null;
            //allocate an array of PropertyDescriptors - one per element:
            Dictionary<string, object> data = _gisEntities.Data;
            // Slot 0 is reserved for the count row. For example, 3 merged attributes give an array
            // of 4, with the attributes in slots 1 to 3.
            int firstProperty = 1;
            PropertyDescriptor[] props = new PropertyDescriptor[data.Count + firstProperty];

            ShpProperty sp = new ShpProperty(TorsaTor_Text.Get("IDS_Count"), _gisEntities.AllItemsCount,true);
            props[0] = new ShpGeneralPropertyDescriptor(ref sp, attributes);


            int counter = 0;
            Dictionary<string, object>.Enumerator iterator = data.GetEnumerator();
            while (iterator.MoveNext())
            {
                ShpProperty newprop = new ShpProperty(iterator.Current.Key, iterator.Current.Value.ToString(), false);
                
                // Every attribute gets the same category label, and it is recomputed for each one.
                newprop.Table = tableName();
                props[counter + firstProperty] = new ShpPropertyDescriptor(ref newprop, attributes);
                counter++;
            }

            return new PropertyDescriptorCollection(props);
        }
        
        /// <summary>
        /// Builds the category label. A null list gives an empty string. One table gives the label,
        /// a colon and the table name. Several tables give the label, a colon and the "varies"
        /// text. An empty list gives only the label and colon.
        /// </summary>
        private string tableName()
        {
            List<string> tables = _gisEntities.TablesNames;
            if (tables == null)
            {
                return "";
            }
            string ret = TorsaTor_Text.Get("IDS_Table_Category_Label") + ":";
            if (tables.Count == 1)
            {
                ret += tables[0];
            }else if (tables.Count > 1)
            {
                ret += TorsaTor_Text.Get("IDS_Varies");
            }
            return ret;
        }
        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this object's own descriptor methods, which
            // would otherwise call back into themselves.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return TypeDescriptor.GetProperties(this, true);
        }
        #endregion
    }
}
