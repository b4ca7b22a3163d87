/*
 * Stores GIS attribute table schemas as extended data on the model space record of the drawing,
 * one entry per table under the application name "TORSATOR#" plus the table name. Each entry holds
 * that name first, then alternating column-name and type-descriptor values, where a descriptor is
 * a type tag optionally followed by ":" and the default value. The creator, reader, column
 * modificator, eraser and renamer each start a transaction in initialize, run one operation
 * against model space, then commit in finalize. ShpTables finds the tables by filtering registered
 * names by that prefix and reading each one back into a DataTable. Property descriptors expose
 * ShpProperty values to a property grid, and the remaining classes gather attribute names from
 * entities or append drawn entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using ZWLibrary;
using zwapp = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using zwAS = ZwSoft.ZwCAD.ApplicationServices;
using zwDB = ZwSoft.ZwCAD.DatabaseServices;
using zwRT = ZwSoft.ZwCAD.Runtime;
using System.IO;
using ZwSoft.ZwCAD.Geometry;
using static ZwSoft.ZwCAD.DatabaseServices.BlockTable;
using DotSpatial.Data;

namespace TORSATOR
{
  /// <summary>
  /// Adapts one ShpProperty to the PropertyDescriptor model, so the value, name, category and
  /// read-only flag all come from the held property and the component argument is ignored
  /// throughout.
  /// </summary>
  internal class ShpPropertyDescriptor : PropertyDescriptor
  {
    private ShpProperty m_Property;
    public ShpPropertyDescriptor(ref ShpProperty myProperty, Attribute[] attrs): 
      base(myProperty.Name, attrs)
    {
      // The descriptor keeps this property, and later GetValue and SetValue calls read and write
      // it.
      m_Property = myProperty;
    }

    public override bool CanResetValue(object component)
    {
      return false;
    }

    public override Type ComponentType
    {
      get
      {
        return null;
      }
    }

    public override object GetValue(object component)
    {
      return m_Property.Value;
    }

    public override string Description
    {
      get
      {
        return m_Property.Name;
      }
    }

    public override string Category
    {
      get
      {
        // Properties without a table name are grouped under "GIS_Data"; otherwise the table name
        // becomes the grid category.
        if (m_Property.Table == null) return "GIS_Data";
        return m_Property.Table;
      }
    }

    public override string DisplayName
    {
      get
      {
        return m_Property.Name;
      }
    }

    public override bool IsReadOnly
    {
      get
      {
        return m_Property.ReadOnly;
      }
    }

    public override void ResetValue(object component)
    {
    }

    public override bool ShouldSerializeValue(object component)
    {
      return false;
    }

    public override void SetValue(object component, object value)
    {
      // Writes into the held property rather than into the component passed in.
      m_Property.Value = value;
    }

    public override Type PropertyType
    {
      // The type is taken from the runtime type of the current value, so it follows whatever
      // object Value holds at the moment.
      get { return m_Property.Value.GetType(); }
    }
  }

  /// <summary>
  /// Same descriptor, but every property is placed in the "General" category whatever its table
  /// name.
  /// </summary>
  internal class ShpGeneralPropertyDescriptor : ShpPropertyDescriptor
  {
    internal ShpGeneralPropertyDescriptor(ref ShpProperty myProperty, Attribute[] attrs): base(ref myProperty, attrs)
    { }

    public override string Category
    {
      get
      {
        return "General";
      }
    }
  }

  /// <summary>
  /// Таблица ХД
  /// </summary>
  internal class ShpTable
  {
    /// <summary>
    /// Captured when the object is constructed, so later work uses the database that was current at
    /// that moment.
    /// </summary>
    protected zwDB.Database db = zwDB.HostApplicationServices.WorkingDatabase;
    protected zwDB.Transaction tr;
    
    internal ShpTable(string tableName) { Table = new DataTable(tableName); }

    internal ShpTable(DataTable table) { Table = table; }

    internal DataTable Table { get; private set; }

    /// <summary>
    /// Must run before model, save or any other step that uses tr; the static entry points call it
    /// first and finalize afterwards.
    /// </summary>
    internal virtual zwRT.ErrorStatus initialize()
    {
      tr = db.TransactionManager.StartTransaction();
      return zwRT.ErrorStatus.OK;
    }

    internal void finalize()
    {
      // Commits whatever the operation wrote, including when that operation returned an error
      // status.
      tr.Commit();
    }

    internal zwDB.ObjectId model
    {
      get
      {
        // Resolved through tr, so it fails if no transaction has been started or assigned.
        return ZWLibrary.Blocks.ModelSpace(tr);
      }
    }

    internal string XDName 
    {
      get
      {
        // For a table named "Roads" this gives "TORSATOR#Roads", the application name its
        // definition is stored under.
        return "TORSATOR#" + Table.TableName;
      }
    }

  }

  /// <summary>
  /// Изменяет поля таблицы ХД
  /// </summary>
  internal class ShpTableColumnModificator: ShpTableCreator
  {
    /// <summary>
    /// Derives from the creator to reuse encode and isDefined, so column descriptors are written in
    /// the same format the reader parses.
    /// </summary>
    public ShpTableColumnModificator(DataTable table) 
      : base(table)
    { }

    public static zwRT.ErrorStatus Retype(DataTable table, DataColumn column, Type type)
    {
      ShpTableColumnModificator a = new ShpTableColumnModificator(table);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      // The commit in finalize happens whether or not retype succeeded.
      es = a.retype(column, type);
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    internal static zwRT.ErrorStatus ReSetDefault(DataTable table, DataColumn column, object newVal)
    {
      ShpTableColumnModificator a = new ShpTableColumnModificator(table);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = a.resetdefault(column, newVal);
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    private zwRT.ErrorStatus retype(DataColumn column, Type type)
    {
      // Refuses columns whose name is absent from the stored definition, with no change made.
      if (!isDefined(column)) return zwRT.ErrorStatus.InvalideContext;
      // The in-memory column is changed first and then its new descriptor is written by save.
      column.DataType = type;
      zwRT.ErrorStatus es = save(column);
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    private zwRT.ErrorStatus resetdefault(DataColumn column, object newdefval)
    {
      if (!isDefined(column)) return zwRT.ErrorStatus.InvalideContext;
      column.DefaultValue = newdefval;
      zwRT.ErrorStatus es = save(column);
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Replaces the descriptor that follows the first stored value equal to the column name. With
    /// [app, "H", "double", "N", "in:0"], retyping N to long finds N at index 3 and writes "long:0"
    /// at index 4.
    /// </summary>
    protected zwRT.ErrorStatus save(DataColumn column)
    {
      zwDB.ResultBuffer rbf = XData.Get(model, XDName, tr);
      // No stored definition means the drawing has no such table.
      if (rbf == null) return zwRT.ErrorStatus.InvalidDwgFile;
      zwDB.TypedValue[] tva = rbf.AsArray();
      zwDB.TypedValue item = tva.First((zwDB.TypedValue s) => s.Value.ToString() == column.ColumnName);
      int index = Array.IndexOf(tva, item);
      tva[index+1] = encode(column);
      zwRT.ErrorStatus e = XData.Save(model, new zwDB.ResultBuffer(tva), XDName, tr);
      if (e != zwRT.ErrorStatus.OK) return e;
      return zwRT.ErrorStatus.OK;
    }

  }
  
  /// <summary>
  /// Создает таблицу ХД
  /// </summary>
  internal class ShpTableCreator : ShpTable
  {
    /// <summary>
    /// Type tags written by encode and matched by ShpTableReader.decode; changing one stops
    /// existing drawings from decoding to that type.
    /// </summary>
    internal static string
      STRING = "string",
      DOUBLE = "double",
      INTEGER = "in",
      SHORT = "short",
      LONG = "long",
      TIMESTAMP = "timestamp",
      BOOL = "bool",
      NUL = "null";

    public ShpTableCreator(DataTable table) 
      : base(table)
    { }

    internal static zwRT.ErrorStatus Create(string tableName, DataColumnCollection columns)
    {
      // Only column name, type and default are copied into the new table; other column settings
      // are dropped.
      if (columns == null) return zwRT.ErrorStatus.InvalidInput;
      DataTable table = new DataTable(tableName);
      foreach (DataColumn item in columns)
      {
        DataColumn column = table.Columns.Add(item.ColumnName, item.DataType);
        column.DefaultValue = item.DefaultValue;
      }

      return Create(table);
    }

    internal static zwRT.ErrorStatus Create(DataTable table)
    {
      ShpTableCreator a = new ShpTableCreator(table);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = a.create();
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Exceptions are printed and OK is still returned, so callers see success after a failed
    /// write.
    /// </summary>
    private zwRT.ErrorStatus create()
    {
      try
      {
        // A table whose name is already listed by ShpTables is not overwritten.
        if (tableIsDefined(Table)) return zwRT.ErrorStatus.AlreadyMapped;
        zwRT.ErrorStatus es = validate(Table.Columns);
        if (es != zwRT.ErrorStatus.OK) return es;

        // The buffer starts with the registered application name, matching the layout the reader
        // skips over.
        zwDB.ResultBuffer rbf =
          TorsaTorData.asResBuf(zwDB.DxfCode.ExtendedDataRegAppName, XDName);
        foreach (DataColumn item in Table.Columns)
        {
          addColumn(ref rbf, item);
        }
        
        XData.Save(model, rbf, XDName, tr);
      }
      catch (Exception e)
      {
        ZWPrinter.Print(e);
      }
      return zwRT.ErrorStatus.OK;

    }

    private bool tableIsDefined(DataTable table)
    {
      return new ShpTables().Names.Contains(table.TableName);
    }

    /// <summary>
    /// The table's own columns are checked: none at all, or any repeated name, gives InvalidInput.
    /// </summary>
    private zwRT.ErrorStatus validate(DataColumnCollection columns)
    {
      if (Table.Columns.Count == 0) 
        return zwRT.ErrorStatus.InvalidInput;
      List<string> names = new List<string>();
      foreach (DataColumn item in Table.Columns)
      {
        if (names.Contains(item.ColumnName)) return zwRT.ErrorStatus.InvalidInput;
        names.Add(item.ColumnName);
      }
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Errors thrown by rename are printed and OK is returned.
    /// </summary>
    internal static zwRT.ErrorStatus RenameField(DataTable table, string field, string newFieldName)
    {
      try
      {
        ShpTableCreator a = new ShpTableCreator(table);
        zwRT.ErrorStatus es = a.initialize();
        if (es != zwRT.ErrorStatus.OK) return es;
        es = a.rename(field, newFieldName);
        a.finalize();
        if (es != zwRT.ErrorStatus.OK) return es;
      }
      catch (Exception e)
      {
        ZWPrinter.Print(e);
      }
      return zwRT.ErrorStatus.OK;
    }

    private zwRT.ErrorStatus rename(string field, string newFieldName)
    {
      zwDB.ResultBuffer rbf = XData.Get(model, XDName, tr);
      if (rbf == null) return zwRT.ErrorStatus.InvalidDwgFile;
      zwDB.TypedValue[] tva = rbf.AsArray();
      try
      {
        // Matches the first stored value whose text equals the field name, so a type descriptor
        // with the same text would be replaced instead of the column name.
        zwDB.TypedValue item = tva.First((zwDB.TypedValue s) => s.Value.ToString() == field);
        int index = Array.IndexOf(tva, item);
        tva[index] = TorsaTorData.asTypedValue(newFieldName);
        XData.Save(model, new zwDB.ResultBuffer(tva), XDName, tr);
      }
      catch (Exception e)
      {
        ZWPrinter.Print(e);
      }
      return zwRT.ErrorStatus.OK;
    }

    internal static zwRT.ErrorStatus AddField(DataTable table, DataColumn column)
    {
      ShpTableCreator a = new ShpTableCreator(table);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = a.add(column);
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Checks the in-memory table first, then the stored definition; either match gives
    /// AlreadyMapped.
    /// </summary>
    private zwRT.ErrorStatus add(DataColumn column)
    {
      if (Table.Columns.Contains(column.ColumnName))
        return zwRT.ErrorStatus.AlreadyMapped;
      try
      {
        if (isDefined(column)) return zwRT.ErrorStatus.AlreadyMapped;

        zwDB.ResultBuffer rb = XData.Get(model, XDName, tr);
        // The new pair is appended after all existing pairs, so column order in the drawing
        // follows the order of addition.
        addColumn(ref rb, column);

        XData.Save(model, rb, XDName, tr);
      }
      catch (Exception e)
      {
        ZWPrinter.Print(e);
      }
      return zwRT.ErrorStatus.OK;

    }

    private void addColumn(ref zwDB.ResultBuffer rb, DataColumn column)
    {
      rb.Add(TorsaTorData.asTypedValue(column.ColumnName));
      rb.Add(encode(column));
    }

    protected zwDB.TypedValue encode(DataColumn column)
    {
      // Types outside the seven handled here are stored as "null", which decode reads back as a
      // string column.
      string typeName = 
        (column.DataType == typeof(string)) ?     STRING :
        (column.DataType == typeof(double)) ?     DOUBLE :
        (column.DataType == typeof(int)) ?        INTEGER :
        (column.DataType == typeof(short))?       SHORT :
        (column.DataType == typeof(long))?        LONG :
        (column.DataType == typeof(DateTime)) ?   TIMESTAMP :
        (column.DataType == typeof(bool)) ?       BOOL : NUL;
      // A column without a default is stored as the bare tag; an int column with default 5 becomes
      // "in:5".
      if (!(column.DefaultValue is DBNull))
      {
        typeName += ":" + column.DefaultValue.ToString();
      }
      return TorsaTorData.asTypedValue(zwDB.DxfCode.ExtendedDataAsciiString, typeName);
    }

    /// <summary>
    /// Reports true when any stored value after the application name has the column's name. Type
    /// descriptors are compared too, because every value is scanned, not only the name slots.
    /// </summary>
    protected bool isDefined(DataColumn column)
    {
      zwDB.ResultBuffer rbf = XData.Get(model, XDName, tr);
      if (rbf == null) return false;
      zwDB.ResultBufferEnumerator rbf_enumerator = rbf.GetEnumerator();
      if (rbf_enumerator == null) return false;
      // Skips the first element, the application name.
      rbf_enumerator.MoveNext();
      bool res = false;
      while (rbf_enumerator.MoveNext())
      {
        zwDB.TypedValue current = rbf_enumerator.Current;
        string name = current.Value.ToString();
        if (name == column.ColumnName) res = true;
      }
      rbf.Dispose();
      return res;
    }

  }

  /// <summary>
  /// Удаляет таблицу ХД
  /// </summary>
  internal class ShpTableEraser : ShpTable
  {
    public ShpTableEraser(DataTable table)
      : base(table)
    { }
      
    /// <summary>
    /// Standalone erase that opens and commits its own transaction.
    /// </summary>
    internal static zwRT.ErrorStatus Run(DataTable table)
    {
      ShpTableEraser a = new ShpTableEraser(table);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = a.erase();
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Erases inside the caller's transaction and leaves the commit to the caller; the renamer
    /// relies on this.
    /// </summary>
    internal static zwRT.ErrorStatus Run(string tableName, zwDB.Transaction tr)
    {
      ShpTable a = ShpTableReader.Read(tableName, tr);
      ShpTableEraser m = new ShpTableEraser(a.Table);
      m.tr = tr;
      zwRT.ErrorStatus es = m.erase();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;

    }

    /// <summary>
    /// Order: data is first detached from the entities tagged with the table, then the definition
    /// is removed from model space, then the application name's definition is erased.
    /// </summary>
    private zwRT.ErrorStatus erase()
    {
      removeInEntities();
      XData.Remove(model, XDName, tr);
      XDatas.EraseDefinition(XDName);
      return zwRT.ErrorStatus.OK;
    }

    private zwRT.ErrorStatus removeInEntities()
    {
      // Entities are found by the bare table name, not by the prefixed one.
      zwDB.ObjectIdCollection ids = ShpFilterByTableName.Filter(Table.TableName);
      zwRT.ErrorStatus es = new ShpDataDetacher().Run(ids, tr);
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

  }

  /// <summary>
  /// Считывает таблицу ХД
  /// </summary>
  internal class ShpTableReader : ShpTable
  {

    public ShpTableReader(string tableName)
      : base(tableName)
    { }

    /// <summary>
    /// Returns null when the drawing holds no definition for the name, and ShpTables.Tables skips
    /// such tables.
    /// </summary>
    public static ShpTable Read(string selectedTableName, zwDB.Transaction tr)
    {
      ShpTableReader a = new ShpTableReader(selectedTableName);
      a.tr = tr;
      zwRT.ErrorStatus es = a.read();
      if (es != zwRT.ErrorStatus.OK) return null;
      return a;
    }

    private zwRT.ErrorStatus read()
    {
      zwDB.ResultBuffer resbuf = XData.Get(model, XDName, tr);
      if (resbuf == null) return zwRT.ErrorStatus.InvalidDwgFile;
      zwDB.ResultBufferEnumerator enumerator = resbuf.GetEnumerator();
      /// 0 - имя таблицы, 1-(n-1) - поля, n - содержимое
      enumerator.MoveNext();
      // Values are consumed in pairs; a trailing name without a descriptor ends the loop and is
      // dropped.
      while (enumerator.MoveNext())
      {
        zwDB.TypedValue colname = enumerator.Current;
        if (!enumerator.MoveNext())
        {
          break;
        }
        zwDB.TypedValue def = enumerator.Current;

        DataColumn column = decode(colname, def);
        Table.Columns.Add(column);
        
      }

      return zwRT.ErrorStatus.OK;
    }

    private DataColumn decode(zwDB.TypedValue colname, zwDB.TypedValue def)
    {
      string colName = colname.Value.ToString();
      // Split keeps at most two parts, so "string:a:b" yields type "string" with default "a:b".
      object o = def.Value.ToString();
      if (o == null) return new DataColumn(colName);
      string[] desc = o.ToString().Split(":".ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
      if (desc == null) return new DataColumn(colName);
      string typeDescr = desc[0];
      // Unrecognised tags, including "null", leave the column as string.
      Type type = typeof(string);
      if (typeDescr == ShpTableCreator.STRING) type = typeof(string);
      else if (typeDescr == ShpTableCreator.DOUBLE) type = typeof(double);
      else if (typeDescr == ShpTableCreator.INTEGER) type = typeof(int);
      else if (typeDescr == ShpTableCreator.SHORT) type = typeof(short);
      else if (typeDescr == ShpTableCreator.LONG) type = typeof(long);
      else if (typeDescr == ShpTableCreator.TIMESTAMP) type = typeof(DateTime);
      else if (typeDescr == ShpTableCreator.BOOL) type = typeof(bool);
      DataColumn result = new DataColumn(colName, type);
      // A default is set only when a part follows the colon; it is converted to the column's type,
      // and for unrecognised tags the column keeps its existing default.
      if (desc.Length > 1)
      {
        object cv = null;
        if (typeDescr == ShpTableCreator.STRING) cv = desc[1];
        else if (typeDescr == ShpTableCreator.DOUBLE) cv = Convert.ToDouble(desc[1]);
        else if (typeDescr == ShpTableCreator.INTEGER) cv = Convert.ToInt32(desc[1]);
        else if (typeDescr == ShpTableCreator.SHORT) cv = Convert.ToInt16(desc[1]);
        else if (typeDescr == ShpTableCreator.LONG) cv = Convert.ToInt64(desc[1]);
        else if (typeDescr == ShpTableCreator.TIMESTAMP) cv = Convert.ToDateTime(desc[1]);
        else if (typeDescr == ShpTableCreator.BOOL) cv = Convert.ToBoolean(desc[1]);
        else cv = result.DefaultValue;
        result.DefaultValue = cv;
      }
        
      return result;
    }

  }

  /// <summary>
  /// Renames a table by copying its stored data under the new name, then erasing everything under
  /// the old one in the same transaction.
  /// </summary>
  internal class ShpTableRenamer
  {
    private string oldName;
    private string newName;
    private zwDB.Transaction tr;

    public ShpTableRenamer(string oldTableName, string newTableName)
    {
      oldName = oldTableName; newName = newTableName;
    }

    internal static zwRT.ErrorStatus Run(string oldTableName, string newTableName)
    {
      // Equal names return at once; otherwise the final erase would delete the data just written
      // under the same name.
      if (oldTableName == newTableName) return zwRT.ErrorStatus.OK;
      ShpTableRenamer a = new ShpTableRenamer(oldTableName, newTableName);
      zwRT.ErrorStatus es = a.initialize();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = a.evaluate();
      a.finalize();
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK; 
    }

    private void finalize()
    {
      tr.Commit();
    }

    private zwRT.ErrorStatus initialize()
    {
      zwAS.DocumentCollection dm = zwapp.DocumentManager;
      zwAS.Document doc = dm.MdiActiveDocument;
      zwDB.Database db = doc.Database;
      zwDB.TransactionManager tm = db.TransactionManager;
      tr = tm.StartTransaction();
      return zwRT.ErrorStatus.OK;
    }

    /// <summary>
    /// Order matters: copies are written first, and ShpTableEraser runs last because it reads the
    /// old definition and finds entities by the old name.
    /// </summary>
    private zwRT.ErrorStatus evaluate()
    {
      zwRT.ErrorStatus es = renameInEntities();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = renameInListOfTables();
      if (es != zwRT.ErrorStatus.OK) return es;
      es = ShpTableEraser.Run(oldName, tr);
      if (es != zwRT.ErrorStatus.OK) return es;
      return zwRT.ErrorStatus.OK;
    }

    private zwDB.ObjectId model
    {
      get
      {
        zwDB.Database db = zwDB.HostApplicationServices.WorkingDatabase;
        zwDB.BlockTable bt = tr.GetObject(db.BlockTableId,
                                zwDB.OpenMode.ForRead) as zwDB.BlockTable;
        // Opens the block table of the working database for read through this transaction to get
        // the model space id.
        return bt[zwDB.BlockTableRecord.ModelSpace];
      }
    }

    private zwRT.ErrorStatus renameInListOfTables()
    {
      // The definition lives under the prefixed name, while entities hold their data under the
      // bare table name in renameInEntities.
      string xDName = "TORSATOR#" + oldName;
      zwDB.ObjectId m = model;
      zwDB.ResultBuffer rbf =
        XData.Get(m, xDName, tr);
      if (rbf == null)
      {
        return zwRT.ErrorStatus.KeyNotFound;
      }

      zwDB.TypedValue[] tva = rbf.AsArray();
      // Only the leading application-name value is replaced; the column pairs are copied
      // unchanged.
      tva[0] = TorsaTorData.asTypedValue(zwDB.DxfCode.ExtendedDataRegAppName, "TORSATOR#" + newName);
      zwDB.ResultBuffer new_rbf = new zwDB.ResultBuffer(tva);
      XData.Save(m, new_rbf, "TORSATOR#" + newName, tr);

      return zwRT.ErrorStatus.OK;
    }

    private zwRT.ErrorStatus renameInEntities()
    {
      zwDB.ObjectIdCollection ids = ShpFilterByTableName.Filter(oldName);
      if (ids == null) { return zwRT.ErrorStatus.OK; }

      foreach (zwDB.ObjectId id in ids)
      {
        // Each entity's buffer is copied with its first value set to the new name and saved under
        // it; the old entry is removed later by the eraser.
        zwDB.ResultBuffer rbf = XData.Get(id, oldName, tr);
        zwDB.TypedValue[] tva = rbf.AsArray();
        tva[0] = TorsaTorData.asTypedValue(zwDB.DxfCode.ExtendedDataRegAppName, newName);
        zwDB.ResultBuffer new_rbf = new zwDB.ResultBuffer(tva);
        XData.Save(id, new_rbf, newName, tr);
      }

      return zwRT.ErrorStatus.OK;
    }

  }

  /// <summary>
  /// Содержит список таблиц ХД
  /// </summary>
  public class ShpTables
  {
    
    public List<string> Names
    {
      // "TORSATOR#Roads" yields "Roads"; "TORSATORX" and a bare "TORSATOR#" are skipped.
      get
      {
        /// При обращении к списку таблиц сначала берется список всех XD-данных в файле,
        /// из которых выделяются XD-записи, определяющие таблицы - соответствующие названиям
        /// таблиц и содержащие префикс.

        List<string> list = XDatas.Names;
        if (list.Count == 0) { return new List<string>(); }

        List<string> results = new List<string>();
        foreach (string item in list)
        {
          if (!item.StartsWith("TORSATOR")) continue;
          string tableName = item.StartsWith("TORSATOR#") ? item.Substring("TORSATOR#".Length) : null;
          if (string.IsNullOrEmpty(tableName)) continue;
          results.Add(tableName);
          
        }

        return results;
      }
    }

    /// <summary>
    /// Возвращает список таблиц атрибутивных данных ГИС
    /// </summary>
    public List<DataTable> Tables
    {
      // Every table is read in one transaction, which is committed after all reads.
      get
      {
        List<DataTable> tables = new List<DataTable>();
        zwAS.DocumentCollection dm = zwapp.DocumentManager;
        zwAS.Document doc = dm.MdiActiveDocument;
        zwDB.Database db = doc.Database;
        zwDB.TransactionManager tm = db.TransactionManager;

        using (zwDB.Transaction tr = tm.StartTransaction())
        {
          foreach (string tableName in Names)
          {
            ShpTable table = ShpTableReader.Read(tableName, tr);
            if (table == null) continue;
            tables.Add(table.Table);
          }
          tr.Commit();
        }
        return tables;
      }
    }

    public DataTable Get(string selectedTableName)
    {
      // The cheap name check comes first; on a match every table is still read and the first with
      // that name is returned.
      if (!Names.Contains(selectedTableName))
      {
        return null;
      }

      foreach (DataTable item in Tables)
      {
        if (item.TableName == selectedTableName)
        {
          return item;
        }
      }
      return null;
    }

  }
  
  /// <summary>
  /// Чтение атрибутивных данных объектов ГИС
  /// </summary>
  public class SHP_AttributesReader
  {
    private zwDB.ObjectIdCollection items;

    public SHP_AttributesReader(zwDB.ObjectIdCollection items)
    {
      this.items = items;
    }

    /// <summary>
    /// Read-only helper: its transaction is disposed without a commit. Any exception is printed and
    /// null is returned.
    /// </summary>
    public List<String> Attributes()
    {
      try
      {
        List<string> results = new List<string>();
        zwAS.Document doc = zwapp.DocumentManager.MdiActiveDocument;
        using (zwDB.Transaction tr = doc.Database.TransactionManager.StartTransaction())
        {
          results = Attributes(tr);
        }
        return results;
      }
      catch (Exception e)
      {
        ZWLibrary.ZWPrinter.Print(e);
      }
      return null;
    }

    /// <summary>
    /// Merges attribute names across all entities, keeping the order in which each is first seen
    /// and skipping entities whose list is null.
    /// </summary>
    public List<string> Attributes(zwDB.Transaction tr)
    {
      List<string> results = new List<string>();
      foreach (zwDB.ObjectId id in items)
      {
        ShpEntity e = ShpEntityFactory.Create(id, tr);
        List<string> attrList = e.Attributes;
        if (attrList == null) continue;
        foreach (string item in attrList)
        {
          if (!results.Contains(item))
          {
            results.Add(item);
          }
        }
      }
      return results;
    }

  }

  /// <summary>
  /// Рисует графические объекты ГИС-файла
  /// </summary>
  public abstract class SHP_Drawer
  {
    /// <summary>
    /// Target block record that Add appends to, set by the constructor.
    /// </summary>
    protected zwDB.BlockTableRecord space;
    protected zwDB.Transaction tr;

    /// <summary>
    /// Chains to the main constructor with a null config.
    /// </summary>
    public SHP_Drawer(ref zwDB.BlockTableRecord space, ref zwDB.Transaction tr)
      : this(null, ref space, ref tr)
    { }

    public SHP_Drawer(Library.Config config, ref zwDB.BlockTableRecord space, ref zwDB.Transaction tr)
    {
      this.space = space;
      this.tr = tr;
      this.config = config;
    }

    public abstract void Draw();

    public virtual Library.Config config
    {
      get; set;
    }

    protected virtual void Add(zwDB.Entity entity)
    {
      // Appending to the space must come before registering with the transaction, which makes the
      // entity part of the committed drawing.
      space.AppendEntity(entity);
      tr.AddNewlyCreatedDBObject(entity, true);
      return;
    }

    public virtual zwDB.Entity Drawn
    {
      get; internal set;
    }
    /// <summary>
    /// Holds Drawn's id when an entity has been drawn, otherwise an empty collection.
    /// </summary>
    public virtual zwDB.ObjectIdCollection Items
    {
      get
      {
        zwDB.ObjectIdCollection items = new zwDB.ObjectIdCollection();
        if (Drawn != null) items.Add(Drawn.ObjectId);
        return items;
      }
    }

  }
}
