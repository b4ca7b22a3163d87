/*
 * Runs shapefile import tests. Each case opens one shapefile and picks features from it. A drawer
 * from AllDrawersFactory turns each picked feature into CAD entities, and the feature's attribute
 * values are attached to every entity drawn. t_shp_import_base holds the shared run inside one
 * transaction. Subclasses choose the source file, the layer code and which features to draw: the
 * first match of a symbol code, one fixed match, all matches or the whole file. The last letter of
 * the layer code sets the feature type handed to the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZWLibrary.Accord;
using ZWTests;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using System.Data;
using TORSATOR.SHP.Import;
using DotSpatial.Data;
using ZWLibrary;
using System.Windows.Forms;

namespace TORSATOR.SHP.tests
{
	public class T_SHP_Import : ZWTests.T_TestSuite
	{
		public override ErrorStatus Initialize()
		{
          _tests.Add(typeof(t_shp_import_PTLZ_A_0010_705));

          return ErrorStatus.OK;
		}
		
		/// <summary>
		/// Regen.Run is called once, after the cases and before the base suite finalizes.
		/// </summary>
		public override ErrorStatus Finalize()
		{
          ZWLibrary.Regen.Run();
         return base.Finalize();
		}
	}

   /// <summary>
   /// Shared import run: subclasses supply SHPPath, OT_KOD and Features, and Evaluate does the
   /// drawing and data saving.
   /// </summary>
   abstract class t_shp_import_base : ZWTests.T_TestCase
   {
      Shapefile _sf;
      abstract protected List<IFeature> Features { get; }

      virtual public string SHPPath { get; protected set; }
      public virtual string OT_KOD { get; protected set; }
      /// <summary>
      /// Opens the shapefile on first access and reuses it afterwards, so SHPPath must hold its
      /// final value before sf is first read.
      /// </summary>
      protected  Shapefile sf { get { if (_sf == null) _sf = Shapefile.OpenFile(SHPPath); return _sf; } }

     protected virtual string LibraryPath { get { return @"c:\Szansa\NortaVel\2026\PL\ZWMaps\BDOT 10k\"; } }
     public virtual string SymbolsPath { get { return LibraryPath + @"Symbols\"; } }
     /// <summary>
     /// Re-reads the symbols ini file on every access, splitting entries at '='; Evaluate reaches
     /// it once, through Drawers.
     /// </summary>
     protected Library.Configs configs
     {
         get
         {
             string iniPath = LibraryPath + @"Symbols.ini";
             return new Library.Config_Reader(iniPath, "=").Configs;
         }

     }

      public override ErrorStatus Initialize()
      {
         return ErrorStatus.OK;
       }

      protected ObjectIdCollection Drawn { get { return _drawn; } }

      public override void Evaluate()
      {
          // Drawers is read after startTransaction because it opens the current space for write
          // through tr.
          base.startTransaction();
          var factory = Drawers;
          var features = Features;
          // The try block is the whole loop body. A failure on one feature is printed and the loop
          // moves on to the next; features drawn before the failure stay in the transaction that
          // is committed below.
          foreach (var feature in features)
          try
          {
              var shape = feature.ToShape();
              var drawer = factory.CreateDrawer( shape);
              // A feature for which the factory returns no drawer is skipped, with nothing drawn
              // and no data saved.
              if (drawer == null)
                  continue;
              drawer.Draw();
              // The drawn ids are collected in _drawn, which subclasses can read through Drawn;
              // saveData then attaches data to the same ids.
              _drawn.Add(drawer.Items);

              saveData(shape, drawer.Items);
          }
          catch (System.Exception e) { ZWPrinter.Print(e); }
         tr.Commit();
      }

      public override ErrorStatus Finalize()
      {
         return ErrorStatus.OK;
      }

      /// <summary>
      /// Builds the factory over the shapefile's attribute table with KOD10K as the column that the
      /// symbol filters also use. It also receives the symbol config, the current space opened for
      /// write, and the feature type derived from OT_KOD.
      /// </summary>
      protected virtual AllDrawersFactory Drawers
      {
           get
           {
               var curSpace = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
               return new AllDrawersFactory(LibraryPath, sf.DataTable, "KOD10K", configs , ref curSpace, tr, FeatureType, new SHP_ImportLog(new Logger_Command(), ""));
           }
       }

      /// <summary>
      /// Every entity drawn for one feature gets that feature's full attribute row, stored under
      /// the shapefile's Name through ShpDataAppender. Nothing is saved when DataColumns is null.
      /// </summary>
      protected void saveData(DotSpatial.Data.Shape shape, ObjectIdCollection ids)
      {
         if (DataColumns == null) return;
         foreach (ObjectId id in ids)
         {
             var appender = new ShpDataAppender(id, tr);
             appender.AppendData(sf.Name, DataColumns, shape.Attributes);
         }
      } 

      internal System.Data.DataColumnCollection DataColumns  { get { return shapetable.Columns; } }

      internal System.Data.DataTable shapetable { get { return sf.DataTable; } }

      /// <summary>
      /// Chosen by the last letter of OT_KOD: "PTLZ_A" gives Polygon, "BUIN_L" gives Line, a code
      /// ending in P gives Point, and anything else gives Unspecified.
      /// </summary>
      virtual protected FeatureType FeatureType
      {
          get
          {
              if (OT_KOD.EndsWith("L")) return DotSpatial.Data.FeatureType.Line;
              else
              if (OT_KOD.EndsWith("A")) return DotSpatial.Data.FeatureType.Polygon;
              else
              if (OT_KOD.EndsWith("P")) return DotSpatial.Data.FeatureType.Point;
              else
                  return DotSpatial.Data.FeatureType.Unspecified;
          }
      }


      /// <summary>
      /// Captured from the working database when the case object is constructed.
      /// </summary>
      protected Database db = ZwSoft.ZwCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
      ObjectIdCollection _drawn = new ObjectIdCollection();

   }

      class t_shp_import_PTLZ_A_0010_705 : t_shp_import_ByCode
      {
          public t_shp_import_PTLZ_A_0010_705()
              : base("PTLZ_A", "0010_705", @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_PTLZ\PL.PZGiK.283.BDOT10k.1261__OT_PTLZ_A.shp")
          { }

      protected override List<IFeature> Features
      {
          get
          {
              // For this case the filter is "[KOD10K] IN('0010_705')". Index 47 takes the 48th
              // match, so the file must hold at least 48 such features or the List indexer throws
              // ArgumentOutOfRangeException.
              var all = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
              var list = new List<IFeature>();
              list.Add(all[47]);
              return list;
          }
      }
      
      }


    /// <summary>
    /// Draws only the first feature whose KOD10K equals the symbol code.
    /// </summary>
    class t_shp_import_ByCode : t_shp_import_base
    {
      public t_shp_import_ByCode(string code, string symbol, string shppath)
      {
            _shpPath = shppath;
            ot_kod = code;
            _symbol = symbol;
          
      }
      public override string SHPPath { get { return _shpPath; } }
      public override string OT_KOD { get { return ot_kod; } }
      private readonly string _shpPath;
      private readonly string ot_kod;
      private readonly string _symbol;
      protected override List<IFeature> Features 
      {
          get
          {
              var all= sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
              var list = new List<IFeature>();
              // First throws InvalidOperationException when no feature carries the symbol.
              list.Add(all.First());
              return list;
          }
      }

      /// <summary>
      /// Every symbol filter in this hierarchy reads this property, so overriding it changes which
      /// features are selected.
      /// </summary>
      protected virtual string symbol { get { return _symbol; } }
  }

  /// <summary>
  /// Single-feature import of symbol 0010_810_1 from the BUZM_L layer file.
  /// </summary>
  class t_shp_import_BUZM_L_0010_810_1_crossingLines: t_shp_import_ByCode
  {
      public t_shp_import_BUZM_L_0010_810_1_crossingLines()
          :base( "BUZM_L", "0010_810_1", @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUZM_L.shp")
      { }
  }

  

  /// <summary>
  /// Fixes the BUIN_L layer code and source file; each subclass below adds one symbol code and
  /// draws every feature that carries it.
  /// </summary>
  class t_shp_import_BUIN_L_base : t_shp_import_AllFeaturesOfSymbol
      {
          public t_shp_import_BUIN_L_base(string code) 
              : base( "BUIN_L",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_BUIN\PL.PZGiK.238.BDOT10k.2461__OT_BUIN_L.shp")
          { }


      }
   class t_shp_import_BUIN_L_0010_219_1 : t_shp_import_BUIN_L_base
   {
        public t_shp_import_BUIN_L_0010_219_1(): base("0010_219_1") { }
  }
  class t_shp_import_BUIN_L_0010_131_1 : t_shp_import_BUIN_L_base
  {
        public t_shp_import_BUIN_L_0010_131_1(): base("0010_131_1") { }
  }
  class t_shp_import_BUIN_L_0010_133_1 : t_shp_import_BUIN_L_base
  {
        public t_shp_import_BUIN_L_0010_133_1(): base("0010_133_1") { }
  }
  class t_shp_import_BUIN_L_0010_133_2 : t_shp_import_BUIN_L_base
  {
     public t_shp_import_BUIN_L_0010_133_2(): base("0010_133_2") { }
  }
  class t_shp_import_BUIN_L_0010_134_1 : t_shp_import_BUIN_L_base
  {
        public t_shp_import_BUIN_L_0010_134_1(): base("0010_134_1") { }
  }
    class t_shp_import_BUIN_L_0010_134_2 : t_shp_import_BUIN_L_base
    {
       public t_shp_import_BUIN_L_0010_134_2(): base("0010_134_2") { }
  }

    class t_shp_import_BUIN_L_0010_136 : t_shp_import_BUIN_L_base
    {
       public t_shp_import_BUIN_L_0010_136(): base("0010_136") { }
  }

    class t_shp_import_BUIN_L_0010_220_1 : t_shp_import_BUIN_L_base
    {
       public t_shp_import_BUIN_L_0010_220_1(): base("0010_220_1") { }
  }

    class t_shp_import_BUIN_L_0010_220_2 : t_shp_import_BUIN_L_base
    {
       public t_shp_import_BUIN_L_0010_220_2(): base("0010_220_2") { }
  }

    /// <summary>
    /// Derives from t_shp_import_ByCode but draws every match of the symbol instead of only the
    /// first.
    /// </summary>
    class t_shp_import_żywiec_OIOR_A_base : t_shp_import_ByCode
    {
        public t_shp_import_żywiec_OIOR_A_base(string code) 
            : base( "OIOR_A",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_OIOR_A.shp")
        {}
        protected override List<IFeature> Features
      {
          get
          {
              return sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
          }
      }
}

    class t_shp_import_żywiec_OIOR_A_0010_326_1: t_shp_import_żywiec_OIOR_A_base
  {
      public t_shp_import_żywiec_OIOR_A_0010_326_1() : base("0010_326_1") { }
  }

    class t_shp_import_żywiec_OIOR_A_0010_336 : t_shp_import_żywiec_OIOR_A_base
    {
      public t_shp_import_żywiec_OIOR_A_0010_336() : base("0010_336") { }
  }

   class t_shp_import_żywiec_OIOR_A_0010_337 : t_shp_import_żywiec_OIOR_A_base
      {
          public t_shp_import_żywiec_OIOR_A_0010_337() : base("0010_337") { }
  }

   /// <summary>
   /// Passes an empty symbol, which this class's Features never reads because it returns every
   /// feature in the file.
   /// </summary>
   class t_shp_import_żywiec_OIOR_A : t_shp_import_żywiec_OIOR_A_base   // all Features
    {
        public t_shp_import_żywiec_OIOR_A() : base("") { }
      protected override List<IFeature> Features
      {
          get
          {
              var all= sf.Features;
              return all.ToList();
          }
      }
}


  /// <summary>
  /// Draws every feature in the file regardless of symbol; OT_KOD still sets the feature type.
  /// </summary>
  class t_shp_import_AllFeatures : t_shp_import_base
    {
      public t_shp_import_AllFeatures(string code, string shppath)
          : base()
      {
          _shpPath = shppath;
          ot_kod = code;
      }
      public override string SHPPath { get { return _shpPath; } }
      public override string OT_KOD { get { return ot_kod; } }
      private readonly string _shpPath;
      private readonly string ot_kod;
      
      protected override List<IFeature> Features
      {
          get
          {
              return sf.Features.ToList();
          }
      }
  }

  /// <summary>
  /// Draws every feature that matches the symbol; when nothing matches, the loop in Evaluate draws
  /// nothing and the empty transaction is still committed.
  /// </summary>
  class t_shp_import_AllFeaturesOfSymbol : t_shp_import_base
  {
      public t_shp_import_AllFeaturesOfSymbol(string code, string symbol, string shppath)
            : base()
        {
            _shpPath = shppath;
            ot_kod = code;
            _symbol = symbol;
        }
        public override string SHPPath { get { return _shpPath; } }
        public override string OT_KOD { get { return ot_kod; } }
        private readonly string _shpPath;
        private readonly string ot_kod;
        private readonly string _symbol;
        protected override List<IFeature> Features
        {
            get
            {
                // The symbol is placed verbatim between single quotes in the filter expression.
                return sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            }
        }

        protected virtual string symbol { get { return _symbol; } }
    }
}
