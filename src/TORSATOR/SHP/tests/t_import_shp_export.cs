/*
 * Round-trip tests for shapefile export: each test draws features with one attribute code from a
 * source shapefile, exports them to a result shapefile, reads that file back and compares what it
 * draws. Initialize runs baseimport and then Export, which writes the IDs gathered in Drawn to
 * SHPResultPath. Evaluate runs resultimport on the written file, collects the new entities in
 * Reimported and checks each one against the entity at the same index in Drawn by geometric
 * extents. The base class holds the whole flow, while the subclasses supply only the source path,
 * the OT_KOD layer code, the feature type and the symbol. Transactions are opened and committed
 * around each phase, and the transaction Evaluate leaves open is committed in Finalize.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using DotSpatial.Data;
using DotSpatial.Projections;

using TORSATOR.SHP.Import;
using GML;
using GIS;
using WMS;

using Library;
using ZWLibrary;
using ZWTests;

namespace TORSATOR.SHP.tests
{
	/// <summary>
	/// Test flow shared by every export case; a subclass must supply SHPPath, OT_KOD and symbol
	/// before any shapefile or path property is read, because sf, rf and SHPResultPath are built
	/// from them.
	/// </summary>
	internal abstract class t_shp_export_base : ZWTests.T_TestCase
	{
		/// <summary>
		/// The export runs only if the base import reports OK. Since baseimport always returns OK,
		/// the result is in practice the exporter's status.
		/// </summary>
		public override ErrorStatus Initialize()
		{
			ErrorStatus res = baseimport();
			if (res != ErrorStatus.OK)
				return res;
			else
				res = Export();
			return res;
		}

		/// <summary>
		/// The transaction opened here stays open after the method returns, so the entities read
		/// below are used under it and it is committed in Finalize.
		/// </summary>
		public override void Evaluate()
		{
			ErrorStatus res = resultimport();

			startTransaction();
			if(res!=ErrorStatus.OK)
				return;
			
			// Entities are paired by position, so entry i of Reimported is checked against entry i
			// of Drawn. The reimport must therefore yield its entities in the same order, and no
			// more of them than the base import drew.
			for (int i = 0; i < Reimported.Count; i++)
			{
				ObjectId orig = Reimported[i];
				// Asserts that wrapping the reimported entity in GML_Entity reports it as
				// initialized, meaning the reimported entity must carry the data that type reads.
				ZWAssert.True( new GML_Entity(orig).IsInitialized() );
				Entity enorig = tr.GetObject(orig, OpenMode.ForRead) as Entity;
				Extents3d exorig = enorig.GeomExtents;

				ObjectId id = Drawn[i];
				Entity en = tr.GetObject(id, OpenMode.ForRead) as Entity;
				Extents3d ex = en.GeomExtents;
				
				// Both corners of the bounding box must match with 0.1 passed as the tolerance;
				// both export options use the same EPSG code, so no coordinate shift is expected.
				ZWAssert.Equals(exorig.MinPoint, ex.MinPoint, 0.1);
				ZWAssert.Equals(exorig.MaxPoint, ex.MaxPoint, 0.1);

				// Each reimported entity's minimum X must lie above MinX. The base value is
				// 400000, and subclasses may override it.
				ZWAssert.True(exorig.MinPoint.X>MinX);
			} 
		}

		/// <summary>
		/// Lower bound used by the X check in Evaluate; no subclass shown overrides it.
		/// </summary>
		public virtual double MinX
		{
			get { return 400000; }
		}

		/// <summary>
		/// Commits the transaction Evaluate opened.
		/// </summary>
		public override ErrorStatus Finalize()
		{
			tr.Commit();
			return ErrorStatus.OK;
		}

		/// <summary>
		/// Draws the selected source features into the current space and records their entity IDs
		/// in Drawn, which Export later reads. The transaction is committed before returning, so
		/// the exporter works against stored entities in its own transaction.
		/// </summary>
		protected ErrorStatus baseimport()
		{
		   startTransaction();

			  AllDrawersFactory factory = baseDrawers;
			  
			 var features = Features; 
			 foreach (IFeature feature in features)
			 {
				Shape shape = feature.ToShape();
				// The factory chooses a drawer from the shape; a null result means the shape is
				// skipped silently and adds nothing to Drawn.
				SHP_Drawer drawer = factory.CreateDrawer(shape);
				if(drawer==null)
					continue;
	
				drawer.Draw();
				// Adds the drawer's items to Drawn, which is the list Export hands to the exporter
				// and Evaluate compares against.
				Drawn.Add(drawer.Items);
				// Attaches the feature's attribute values to each entity just drawn for it.
				saveData(shape, drawer.Items);
			}		
		   tr.Commit();
		   return ErrorStatus.OK;
		}

		/// <summary>
		/// Same steps as baseimport, but it reads every matching feature of the result file through
		/// rf and collects the entities in Reimported instead of Drawn.
		/// </summary>
		private ErrorStatus resultimport()
		{
		    startTransaction();
	
			 AllDrawersFactory factory = resultdrawers;
			  
			 var features = ResultFeatures; 
			 foreach (IFeature feature in features)
			 {
				Shape shape = feature.ToShape();
				SHP_Drawer drawer = factory.CreateDrawer(shape);
				if(drawer==null)
					continue;
	
				drawer.Draw();
				Reimported.Add(drawer.Items);
				// saveData always uses the source file's name and columns, so reimported entities
				// are tagged the same way as the originals.
				saveData(shape, drawer.Items);
			}		
		   tr.Commit();
		   return ErrorStatus.OK;
		}

		/// <summary>
		/// Exports the Drawn entities under a fresh transaction, commits it and then passes the
		/// exporter's status through unchanged.
		/// </summary>
		protected virtual ErrorStatus Export()
		{
			startTransaction();

			ZWSHP_Exporter exporter = new ZWSHP_Exporter(Drawn, options,tr);
			ErrorStatus res = exporter.Run();

			tr.Commit();
			
			if (res != ErrorStatus.OK)
				return res;
			 
			return ErrorStatus.OK;
		}
		// drawn
		protected ObjectIdCollection Drawn
		{
			get
			{
				return _drawn;
			}
		}

		/// <summary>
		/// A new options object is built on every read. It writes to SHPResultPath, selects all GIS
		/// objects, and uses EPSG 2180 for both the current and the target projection.
		/// </summary>
		protected virtual Gis_Export_options options
		{
			get
			{  
				return new Gis_Export_options()
				{
					Path = SHPResultPath,
					Mode = Gis_Export_options.SelectionMode.All_objectsGIS,
					CurentProjection = ProjectionInfo.FromEpsgCode(2180),
					TargetProjection = ProjectionInfo.FromEpsgCode(2180)
				};
			}
		}
		/// <summary>
		/// Objects imported from shp file, drawn on drawing
		/// </summary>
		private ObjectIdCollection Reimported = new ObjectIdCollection();

		/// <summary>
		/// Reading this property opens the source shapefile through sf if it is not open yet.
		/// </summary>
		internal DataColumnCollection DataColumns
		{
			get { return shapetable.Columns; }
		}
		internal DataTable shapetable
		{
			get { return sf.DataTable; }
		}	
		/// <summary>
		/// Attribute table of the result shapefile; reading it opens rf.
		/// </summary>
		internal DataTable shaperesulttable
		{
			get { return rf.DataTable; }
		}	
		/// <param name="shape"></param>
		/// <param name="ids"></param>
		protected void saveData(Shape shape, ObjectIdCollection ids)
		{
		   // no data columns check
		   if (DataColumns == null)
				 return;
			 
			// An empty ids collection adds no data.
			foreach (ObjectId id in ids)
			{
				ShpDataAppender appender = new ShpDataAppender(id, tr);
				appender.AppendData(sf.Name, DataColumns, shape.Attributes); // zwróć uwagę na nazwę pliku 
			}
		}

		/// <summary>
		/// Selects source features whose KOD10K equals symbol and keeps only the first one. First
		/// throws if nothing matches, so the symbol must exist in the source file.
		/// </summary>
		protected virtual List<IFeature> Features
		{
			get 
			{ 
				var allfeatures = this.sf.SelectByAttribute("[KOD10K] IN('"+ symbol +"')");
				var features = new List<IFeature>();
				features.Add(allfeatures.First()); 
				return features;
			}
		}
		/// <summary>
		/// Returns every result feature whose KOD10K equals symbol, not just the first.
		/// </summary>
		protected virtual List<IFeature> ResultFeatures
		{
			get 
			{
				return this.rf.SelectByAttribute("[KOD10K] IN('"+ symbol +"')");
			}
		}  

		protected virtual string symbol{get; set;}

		/// <summary>
		/// Opens the current space for write under tr, so it must be read inside an open
		/// transaction. It builds a factory that draws from the source table, keyed on the KOD10K
		/// column, with the symbol configs and the test's FeatureType.
		/// </summary>
		protected virtual AllDrawersFactory baseDrawers
		{
			get 
			{
				BlockTableRecord btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

			    return new AllDrawersFactory( 
				    LibraryPath,
				    sf.DataTable, 
					"KOD10K",
				    configs,
				      ref btr,
				      tr,
				    FeatureType,
				    new SHP_ImportLog(new Logger_Command(), "")
				    );
			}
		}

		/// <summary>
		/// Identical to baseDrawers except that it is fed the result file's table.
		/// </summary>
		protected virtual AllDrawersFactory resultdrawers
		{
			get 
			{
				BlockTableRecord btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
				return new AllDrawersFactory( 
				    LibraryPath,
				    rf.DataTable, 
					"KOD10K",
				    configs,
				      ref btr,
				      tr,
				    FeatureType,
				    new SHP_ImportLog(new Logger_Command(), "")
				    );
			}
		}

		protected virtual FeatureType FeatureType { get; set; }

		/// <summary>
		/// Backing list for Drawn; it is filled by baseimport and read by Export and Evaluate.
		/// </summary>
		private ObjectIdCollection _drawn = new ObjectIdCollection();

		/// <summary>
		/// Captures the working database when the test object is created, and the space used by
		/// both drawer factories is taken from it.
		/// </summary>
		protected Database db = HostApplicationServices.WorkingDatabase;

		/// <summary>
		/// Re-reads Symbols.ini from LibraryPath each time it is accessed, splitting entries on
		/// "=".
		/// </summary>
		protected Library.Configs configs 
		{
			get 
			{
				string path = LibraryPath+"Symbols.ini";
				return (new Config_Reader(path, "=")).Configs;
			}
		}

		/// <summary>
		/// Root folder for the symbol library. Both configs and SymbolsPath append to it, so it
		/// must end with a backslash.
		/// </summary>
		protected virtual string LibraryPath
		{
			get
			{
				return @"c:\Szansa\NortaVel\2026\PL\ZWMaps\BDOT 10k\";
			}
		}	
		public virtual string SHPPath
		{
			get; protected set;
		}
		/// <summary>
		/// Opens the source shapefile on first access and caches it, so later changes to SHPPath
		/// have no effect once it has been read.
		/// </summary>
		protected  Shapefile sf
		{
			get 
			{ 
				if(_sf==null)
				_sf = Shapefile.OpenFile( SHPPath);

				return _sf;	
			}	
		}
		// rf
		private Shapefile _rf;
		/// <summary>
		/// Opens the result shapefile on first access and caches it. It is first read in
		/// resultimport, after Export has written the file, so earlier access would cache a file
		/// opened before the export.
		/// </summary>
		protected Shapefile rf
		{
			get 
			{ 
				if(_rf==null)
					_rf = Shapefile.OpenFile( SHPResultPath);

				return _rf;	
			}	
		}
		// _sf
		private Shapefile _sf;
		// SymbolsPath
		public virtual string SymbolsPath
		{
			get { return LibraryPath+@"Symbols\"; }
		}

		public virtual string ResultsPath
		{ 	
			get {return @"b:\NortaVel\2026\SP1\development\#676 eksport SHP\result\";}
		}	
		// resultshp
		public virtual string SHPResultPath
		{
			get {return ResultsPath+OT_KOD+"_"+symbol+".shp";}
		}

		public virtual string OT_KOD
		{
			get; protected set;
		}
	}

	/// <summary>
	/// Test case configured by constructor arguments: the layer code, the KOD10K symbol and the
	/// source path. The feature type is derived from the code's last letter.
	/// </summary>
	internal class t_shp_export_ByCode:t_shp_export_base
		{
			private readonly string _shpPath;
		
			private readonly string ot_kod;
			
			private readonly string _symbol;

			public override string SHPPath
			{
				get { return _shpPath; }

			}
			public override string OT_KOD
			{
				get { return ot_kod; }
			}

			/// <summary>
			/// Values are stored in readonly fields, and the overridden properties return them, so
			/// they are available before any lazy shapefile is opened.
			/// </summary>
			public t_shp_export_ByCode(string code, string symbol, string shppath)
			{
				_shpPath = shppath;

				ot_kod = code;

				_symbol = symbol;
			}

			/// <summary>
			/// Maps the code's suffix to a geometry type, for example "BUIT_P" gives Point and
			/// "BUHD_L" gives Line. Any other ending gives Unspecified.
			/// </summary>
			protected override FeatureType FeatureType
			{
				get 
				{
					if(OT_KOD.EndsWith("L"))
						return FeatureType.Line;
					if(OT_KOD.EndsWith("A"))
						return FeatureType.Polygon;
					if(OT_KOD.EndsWith("P"))
						return FeatureType.Point;

					return FeatureType.Unspecified;
				}
			}
			protected override string symbol
			{
				get { return _symbol; }
			}
		}

		/// <summary>
		/// Polygon case with its source path, layer code, feature type and symbol all fixed by
		/// overrides.
		/// </summary>
		internal class t_shp_export_BUHD_A_0010_616: t_shp_export_base
		{
			public override string SHPPath
			{
				get
				{
					return @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUHD_A.shp";		
				}	
			}

			protected override FeatureType FeatureType
			{
				get { return FeatureType.Polygon; }
			}

			public override string OT_KOD
			{ get
				{return "BUHD_A";}	
			}

			protected override string symbol
			{ get {return "0010_616";} }
		}
/// <summary>
/// Shared setup for line cases of one layer; the subclasses supply only the symbol.
/// </summary>
internal abstract class t_shp_export_BUHD_L: t_shp_export_base
{
	public override string SHPPath
	{
		get
		{
			return @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUHD_L.shp";		
		}	
	}

	public override string OT_KOD
	{ get
		{return "BUHD_L";}	
	}

	protected override FeatureType FeatureType
	{
		get { return FeatureType.Line; }
	}
}
	internal class t_shp_export_BUHD_L_0010_620: t_shp_export_BUHD_L
	{
		protected override string symbol
		{ get {return "0010_620";} }
	}
	/// <summary>
	/// Same symbol as the polygon case above, but OT_KOD differs, so it writes to a separate result
	/// file.
	/// </summary>
	internal class t_shp_export_BUHD_L_0010_616: t_shp_export_BUHD_L
	{
		protected override string symbol
		{ get {return "0010_616";} }
	}
	//BUIB_A_0010_226
		internal class t_shp_export_BUIB_A_0010_226: t_shp_export_base
		{
			public override string SHPPath
			{
				get
				{
					return @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUIB_A.shp";		
				}	
			}

			public override string OT_KOD
			{ get
				{return "BUIB_A";}	
			}

			protected override FeatureType FeatureType
			{
				get { return FeatureType.Polygon; }
			}

			protected override string symbol
			{ get {return "0010_226";} }
		}
	/// <summary>
	/// Its layer code ends in "L", so the base class treats it as a line case.
	/// </summary>
	internal class t_shp_export_BUIB_L_0010_226:t_shp_export_ByCode
	{
		public t_shp_export_BUIB_L_0010_226()
		:base("BUIB_L","0010_226",@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUIB_L.shp")
		{}
	   
	}
	/// <summary>
	/// Fixes the layer code and source file, and each subclass passes only its symbol.
	/// </summary>
	internal class t_shp_export_BUIN_L:t_shp_export_ByCode
	{
		public t_shp_export_BUIN_L(string code)
		:base("BUIN_L",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUIN_L.shp")
		{}
	}
	internal class t_shp_export_BUIN_L_0010_131_1: t_shp_export_BUIN_L
	{
		public t_shp_export_BUIN_L_0010_131_1():
		base("0010_131_1"){}
	}
		internal class t_shp_export_BUIN_L_0010_133_1: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_133_1():
			   base("0010_133_1"){}
		}
		internal class t_shp_export_BUIN_L_0010_133_2: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_133_2():
			   base("0010_133_2"){}
		}
		internal class t_shp_export_BUIN_L_0010_134_2: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_134_2():
			   base("0010_134_2"){}
		}
		internal class t_shp_export_BUIN_L_0010_134_1: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_134_1():
			   base("0010_134_1"){}
		}
		internal class t_shp_export_BUIN_L_0010_136: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_136():
			   base("0010_136"){}
		}
		internal class t_shp_export_BUIN_L_0010_151_1: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_151_1():
			   base("0010_151_1"){}
		}
		internal class t_shp_export_BUIN_L_0010_220_1: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_220_1():
			   base("0010_220_1"){}
		}
		internal class t_shp_export_BUIN_L_0010_220_2: t_shp_export_BUIN_L
		{
			   public t_shp_export_BUIN_L_0010_220_2():
			   base("0010_220_2"){}
		}
		//  t_shp_export_BUIT_A_0010_421_1

		internal class t_shp_export_BUIT_A_0010_421_1:t_shp_export_ByCode
		{
			public t_shp_export_BUIT_A_0010_421_1():
			base("BUIT_A","0010_421_1",@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUIT_A.shp"){}
		}

		/// <summary>
		/// The "P" suffix makes these point cases.
		/// </summary>
		internal class t_shp_export_BUIT_P:t_shp_export_ByCode
		{
			public t_shp_export_BUIT_P(string code)
			:base("BUIT_P",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUIT_P.shp")
			{}
		}
		internal class t_shp_export_BUIT_P_0010_422: t_shp_export_BUIT_P
		{
			public t_shp_export_BUIT_P_0010_422():
			 base("0010_422"){}
		}
		internal class t_shp_export_BUIT_P_0010_413: t_shp_export_BUIT_P
		{
			public t_shp_export_BUIT_P_0010_413():
			base("0010_413"){}
		}
		/// <summary>
		/// The "A" suffix makes these polygon cases.
		/// </summary>
		internal class t_shp_export_BUSP_A:t_shp_export_ByCode
		{
			public t_shp_export_BUSP_A(string code)
			:base("BUSP_A",code, @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUSP_A.shp")
			{}
		}
		internal class t_shp_export_BUSP_A_0010_338: t_shp_export_BUSP_A
		{
			public t_shp_export_BUSP_A_0010_338():
			base("0010_338"){}
		}
		internal class t_shp_export_BUSP_A_0010_611: t_shp_export_BUSP_A
		{
			public t_shp_export_BUSP_A_0010_611():
			base("0010_611"){}
		}
		internal class t_shp_export_BUSP_A_0010_341_1: t_shp_export_BUSP_A
		{
			public t_shp_export_BUSP_A_0010_341_1():
			base("0010_341_1"){}
		}
		internal class t_shp_export_BUSP_L_0010_339:t_shp_export_ByCode
		{
			public t_shp_export_BUSP_L_0010_339():
			base("BUSP_L","0010_339",@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUSP_L.shp")
			{}
		}
		internal class t_shp_export_BUTR_L : t_shp_export_ByCode
		{
			public t_shp_export_BUTR_L(string code)
			:base("BUTR_L",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUTR_L.shp")
			{}
		}
		internal class t_shp_export_BUTR_L_0010_433_1: t_shp_export_BUTR_L
		{
			public t_shp_export_BUTR_L_0010_433_1():
			base("0010_433_1"){}
		}
		internal class t_shp_export_BUTR_L_0010_227: t_shp_export_BUTR_L
		{
			public t_shp_export_BUTR_L_0010_227():
			base("0010_227"){}
		}
		internal class t_shp_export_BUTR_L_0010_228: t_shp_export_BUTR_L
		{
			public t_shp_export_BUTR_L_0010_228():
			base("0010_228"){}
		}
		internal class t_shp_export_BUTR_L_0010_434: t_shp_export_BUTR_L
		{
			public t_shp_export_BUTR_L_0010_434():
			base("0010_434"){}
		}
		internal class t_shp_export_BUUO_L :t_shp_export_ByCode
		{
			public t_shp_export_BUUO_L(string code)
			:base("BUUO_L",code, @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUUO_L.shp")
			{}
		}
		internal class t_shp_export_BUUO_L_0010_349: t_shp_export_BUUO_L
		{
			public t_shp_export_BUUO_L_0010_349():
			base("0010_349"){}
		}
		internal class t_shp_export_BUUO_L_0010_626: t_shp_export_BUUO_L
		{
			public t_shp_export_BUUO_L_0010_626():
			base("0010_626"){}
		}
		internal class t_shp_export_BUZM_L :t_shp_export_ByCode
		{
			public t_shp_export_BUZM_L(string code)
			:base("BUZM_L",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUZM_L.shp")
			{}
		}
		internal class t_shp_export_BUZM_L_0010_809_2: t_shp_export_BUZM_L
		{
			public t_shp_export_BUZM_L_0010_809_2():
			base("0010_809_2"){}
		}
		internal class t_shp_export_BUZM_L_0010_810_2: t_shp_export_BUZM_L
		{
			public t_shp_export_BUZM_L_0010_810_2():
			base("0010_810_2"){}
		}
		internal class t_shp_export_BUZM_L_0010_811_2: t_shp_export_BUZM_L
		{
			public t_shp_export_BUZM_L_0010_811_2():
			base("0010_811_2"){}
		}
		internal class t_shp_export_BUWT_P :t_shp_export_ByCode
		{
			public t_shp_export_BUWT_P(string code)
			:base("BUWT_P",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUWT_P.shp")
			{}
		}
		internal class t_shp_export_BUWT_P_0010_334: t_shp_export_BUWT_P
		{
			public t_shp_export_BUWT_P_0010_334():
			base("0010_334"){}

		}
		internal class t_shp_export_BUWT_P_0010_424: t_shp_export_BUWT_P
		{
			public t_shp_export_BUWT_P_0010_424():
			base("0010_424"){}
		}
		internal class t_shp_export_BUWT_P_0010_426: t_shp_export_BUWT_P
		{
			public t_shp_export_BUWT_P_0010_426():
			base("0010_426"){}
		}
		internal class t_shp_export_BUWT_P_0010_428: t_shp_export_BUWT_P
		{
			public t_shp_export_BUWT_P_0010_428():
			base("0010_428"){}
		}
		internal class t_shp_export_BUZT_A :t_shp_export_ByCode
		{
			public t_shp_export_BUZT_A(string code)
			:base("BUZT_A",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_BUZT_A.shp"){}
		}
		internal class t_shp_export_BUZT_A_0010_414_1: t_shp_export_BUZT_A
		{
			public t_shp_export_BUZT_A_0010_414_1():
			base("0010_414_1"){}
		}
		internal class t_shp_export_BUZT_A_0010_431_1: t_shp_export_BUZT_A
		{
			public t_shp_export_BUZT_A_0010_431_1():
			base("0010_431_1"){}
		}





		
		/// <summary>
		/// Same layer code as the fixed polygon case above but with a different source file; the
		/// symbols differ, so the result files do not collide.
		/// </summary>
		internal class t_shp_export_BUIB_A:t_shp_export_ByCode
		{
			public t_shp_export_BUIB_A(string code)
			:base("BUIB_A",code, @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUIB_A.shp")
			{}
		}
		//  t_shp_export_BUIB_A_0010_350
		internal class t_shp_export_BUIB_A_0010_350: t_shp_export_BUIB_A
		{
			public t_shp_export_BUIB_A_0010_350():
			 base("0010_350"){}
		}
		internal class t_shp_export_BUIB_A_0010_351_1: t_shp_export_BUIB_A
		{
			public t_shp_export_BUIB_A_0010_351_1():
			base("0010_351_1"){}
		}
		internal class t_shp_export_BUBD_A:t_shp_export_ByCode
		{
			public t_shp_export_BUBD_A(string code)
			:base("BUBD_A",code,@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUBD_A.shp"){}
		}
		internal class t_shp_export_BUBD_A_0010_317_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_317_1():
			base("0010_317_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_318_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_318_1():
			base("0010_318_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_319: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_319():
			base("0010_319"){}
		}
		internal class t_shp_export_BUBD_A_0010_320_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_320_1():
			base("0010_320_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_321: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_321():
			base("0010_321"){}
		}
		internal class t_shp_export_BUBD_A_0010_323_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_323_1():
			base("0010_323_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_325_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_325_1():
			base("0010_325_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_326_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_326_1():
			base("0010_326_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_327_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_327_1():
			base("0010_327_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_327_2: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_327_2():
			base("0010_327_2"){}
		}
		internal class t_shp_export_BUBD_A_0010_328_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_328_1():
			base("0010_328_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_328_2: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_328_2():
			base("0010_328_2"){}
		}
		internal class t_shp_export_BUBD_A_0010_329_1: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_329_1():
			base("0010_329_1"){}
		}
		internal class t_shp_export_BUBD_A_0010_329_2: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_329_2():
			base("0010_329_2"){}
		}
		internal class t_shp_export_BUBD_A_0010_337: t_shp_export_BUBD_A
		{
			public t_shp_export_BUBD_A_0010_337():
			base("0010_337"){}
		}
		/// <summary>
		/// Uses the same code and symbol as t_shp_export_BUBD_A_0010_327_1, so both write and read
		/// the same result file.
		/// </summary>
		internal class t_shp_import_BUBD_A_0010_327_1: t_shp_export_BUBD_A
		{
			public t_shp_import_BUBD_A_0010_327_1()
			:base("0010_327_1")
			{}
		}
				internal class t_shp_export_BUTR_P_0010_215:t_shp_export_ByCode
				{
					public t_shp_export_BUTR_P_0010_215()
					:base("BUTR_P","0010_215",
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUTR_P.shp")
					{}

				}
				internal class t_shp_export_BUHD_A_0010_617_1:t_shp_export_ByCode
				{
					public t_shp_export_BUHD_A_0010_617_1()
					:base("BUHD_A","0010_617_1",
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUHD_A.shp")
					{}
				}
				internal class t_shp_export_BUZT_A_0010_431_2:t_shp_export_ByCode
				{
					public t_shp_export_BUZT_A_0010_431_2()
					:base("BUZT_A","0010_431_2",
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUZT_A.shp")
					{}
				}
				internal class t_shp_export_BUWT_A_0010_324:t_shp_export_ByCode
				{
					public t_shp_export_BUWT_A_0010_324()
					:base("BUWT_A",
						"0010_324",
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUWT_A.shp")
					{}
				}
				internal class t_shp_export_BUIT_P_0010_447:t_shp_export_ByCode
				{
					public t_shp_export_BUIT_P_0010_447()
					:base("BUIT_P","0010_447",
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUIT_P.shp")
					{}
				}
				/// <summary>
				/// Line cases for this layer that read from a different source file than the
				/// t_shp_export_BUZM_L group.
				/// </summary>
				internal class t_shp_export_BUZM_L_gliwice:t_shp_export_ByCode
				{
					public t_shp_export_BUZM_L_gliwice(string code)
					:base("BUZM_L",code,
						@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUZM_L.shp")
					{}

				}
					internal class t_shp_export_BUZM_L_0010_808: t_shp_export_BUZM_L_gliwice
					{
						public t_shp_export_BUZM_L_0010_808():
						base("0010_808"){}
					}
					internal class t_shp_export_BUZM_L_0010_809_1: t_shp_export_BUZM_L_gliwice
					{
						public t_shp_export_BUZM_L_0010_809_1():
						base("0010_809_1"){}
					}
					internal class t_shp_export_BUZM_L_0010_810_1: t_shp_export_BUZM_L_gliwice
					{
						public t_shp_export_BUZM_L_0010_810_1():
						base("0010_810_1"){}
					}
					internal class t_shp_export_BUZM_L_0010_811_1: t_shp_export_BUZM_L_gliwice
					{
						public t_shp_export_BUZM_L_0010_811_1():
						base("0010_811_1"){}
					}
					/// <summary>
					/// Same configuration as t_shp_export_BUZM_L_0010_809_1, and so the same result
					/// file.
					/// </summary>
					internal class t_shp_export_BUZM_L_0010_809_1_ValidDataTypes :t_shp_export_BUZM_L_gliwice
                    {
                        public t_shp_export_BUZM_L_0010_809_1_ValidDataTypes() : base("0010_809_1") { }

                    }
                    internal class t_shp_export_BUWT_P_0010_411:t_shp_export_ByCode
				{
					public t_shp_export_BUWT_P_0010_411()
					:base("BUWT_P","0010_411",
					@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUWT_P.shp")
					{}
				}
				/// <summary>
				/// The "P" suffix makes this a point case, while the same layer code's "A" cases
				/// are polygons.
				/// </summary>
				internal class t_shp_export_BUZT_P_0010_414_2:t_shp_export_ByCode
				{
					public t_shp_export_BUZT_P_0010_414_2()
					:base("BUZT_P","0010_414_2",
					@"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUZT_P.shp")
					{}

				}
}
