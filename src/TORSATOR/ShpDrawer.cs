/*
 * Draws every shape of a DotSpatial feature set into the active drawing and stores each shape's
 * attribute row on the resulting object. Evaluate rejects missing options and reprojects the set
 * in place when a projection is given. It then walks the shape indices under a document lock with
 * a progress bar. For each shape, the shared factory picks a drawer by feature type. The
 * transaction comes from that factory, and ShpDataAppender writes through the same transaction.
 */
using DotSpatial.Data;
using GIS.Shp;
using System.Collections.Generic;
using System.Data;
using TORSATOR.SHP.Import;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    /// <summary>
    /// Wyrysowuje wszystkie rodzaje obiektów GIS w przestrzeni modelu Zwcad
    /// </summary>
    public class ShpDrawer
    {
        FeatureSet _fs;
        internal GIS.Shp.SHP_Import_options Options { get; set; }

        internal DataColumnCollection DataColumns;

        internal ObjectIdCollection Drawn { get; set; } = new ObjectIdCollection();
        internal string ProgressLabel { get; set; } = "";

        AllDrawersFactory drawers;


        Transaction tr;
        public static bool DebugPrintIsDisabled = true;

        public ShpDrawer(FeatureSet fs, AllDrawersFactory drawers, SHP_Import_options options)
        {
            _fs = fs;

            Options = options;
            this.drawers = drawers;
            tr = drawers.tr;
        }

        internal ErrorStatus Evaluate()
        {
            if (Options == null)
            {
                /*
                Jak użyciokownik nie zdefiniował żadnych parametrów dodatkowych
                */

                return ErrorStatus.InvalidOptionValue;
            }

            if (Options.Projection != null) _fs.Reproject(Options.Projection);

            List<ShapeRange> sr = _fs.ShapeIndices;

            Draw(sr);


            return ErrorStatus.OK;
        }

        internal void Draw(List<ShapeRange> sr)
        {
            if (sr.Count == 0) return;

            ZWLibrary.ProgressBar progress = null;
            // Any exception reaching this level ends the loop, stops the progress bar and prints
            // only its message; the remaining shapes are not drawn.
            try
            {
                var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

                using (doc.LockDocument())
                {
                    //wykonaj narysowanie każdego obiektu
                    progress = new ZWLibrary.ProgressBar(ProgressLabel, sr.Count);
                    for (int i = 0; i < sr.Count; i++)
                    {
                        progress.Step();

                        // Shapes are fetched by position with their attributes loaded, which
                        // saveData and DebugPrint read.
                        Shape shape = _fs.GetShape(i, true);
                        Draw(shape);
                    }

                    progress.Stop();
                }


            }
            catch (System.Exception exc) { progress?.Stop(); ZWLibrary.ZWPrinter.Print(exc.Message); }
        }

        void DebugPrint(Shape shape, SHP_Drawer drawer)
        {
            // Reads attributes 1 and 10, so when enabled it needs at least eleven attribute values
            // per shape.
            if (DebugPrintIsDisabled) return;

            ZWLibrary.ZWPrinter.NewLine();
            ZWLibrary.ZWPrinter.Print(shape.Attributes[1]);
            ZWLibrary.ZWPrinter.Print(": ");
            ZWLibrary.ZWPrinter.Print(shape.Attributes[10]);
            ZWLibrary.ZWPrinter.Print(", ");
            ZWLibrary.ZWPrinter.Print(drawer.GetType());
        }

        protected virtual void Draw(Shape shape)
        {
            try
            {
                ShapeRange sr = shape.Range;
                // Mode is set before CreateDrawer so that the factory picks a drawer for this
                // shape's geometry type; a null drawer means the shape is skipped without data.
                drawers.Mode = sr.FeatureType;

                SHP_Drawer drawer = drawers.CreateDrawer(shape);
                if (drawer == null) return;

                DebugPrint(shape, drawer);

                drawer.Draw();

                var ids = new ObjectIdCollection();
                ids.Add(drawer.Drawn.ObjectId);

                saveData(shape, ids);
            }
            catch (System.SystemException exc) { ZWLibrary.ZWPrinter.Print(exc); }
        }



        void saveData (DotSpatial.Data.Shape shape, ObjectIdCollection ids)
        {
            // Without DataColumns nothing is attached and no id is added to Drawn, so Drawn fills
            // only when columns are set.
            if (DataColumns == null) return;
            foreach (ObjectId id in ids)
            {
                var appender = new ShpDataAppender(id, tr);
                appender.AppendData(_fs.Name, DataColumns, shape.Attributes);
                Drawn.Add(id);
            }
        }


    }
}
