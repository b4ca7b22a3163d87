/*
 * Imports a shapefile with hatch filling and labels on the "RODZAJ" attribute at text height 11,
 * then adds a labeling decorator and runs it over the drawn entities. The test passes when the
 * first two drawn entities wrap as initialized GML entities. Import options go in before
 * Initialize, and the decorator is built only after Evaluate has filled Drawn.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Windows.Forms;
using DotSpatial.Data;
using GIS;
using GIS.Shp;
using System.IO;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.tests
{
    class t_import_WithLabeling_i587 : T_TestCase
    {
        public string Path = @"b:\NortaVel\2026\Official\development\#587 Etykietowanie - problem z opcjami\PL.PZGiK.238.BDOT10k.2417__OT_ADMS_A.shp";

        public override void Evaluate()
        {
            Logger_Command logger = new Logger_Command();
            SHP_Importer io = new SHP_Importer(Path, new Import.SHP_ImportLog(logger, this.GetType().FullName));

            io.Options = new SHP_Import_options() {
                FillByHatches = true,
                Hatching = new Hatch_Options(),
                SelectedPath = Path,
                DrawLabels = true,
                Labeling = new Label_options() {
                    StyleName = "STANDARD",
                    TextHeight = 11,
                    Attachment = (int)AttachmentPoint.TopLeft,
                    Wipeout = false,
                    Attributes = new List<string>() {
                        "RODZAJ",
                    },
                    SelectedAttribute = "RODZAJ",
                    Linear = new Linear_Label_options() {
                        LabelParalell = true,
                        Multilabeling = true,
                        MultilabelingDistance = 100,
                        Position = Linear_Label_options.LinearLabelPosition.CenterLine
                    }
                }
            };

            var status = io.Initialize();

            io.Evaluate();
            var entities_shp = io.Drawn;

            TorsaTorDecorators decorator = new TorsaTorDecorators(io.Drawn);
            // The decorator's Default_options carry the same height, attribute and single-entry
            // list as the import's Label_options, so both labeling paths use the same text.
            decorator.Add(new SHP_Importer_LabelingDecorator(new Default_options() {
                TextHeight = 11,
                SelectedAttribute = "RODZAJ",
                Attributes = new List<string>() {
                            "RODZAJ",
                        },
            }));
            decorator.Evaluate();

            // Indexing Drawn at 0 and 1 assumes the import drew at least two entities; with fewer,
            // the test stops here before any assertion.
            var gml1 = new GML_Entity(entities_shp[0]);
            var gml2 = new GML_Entity(entities_shp[1]);

            ZWAssert.True(gml1.IsInitialized());
            ZWAssert.True(gml2.IsInitialized());
        }

    }
}
