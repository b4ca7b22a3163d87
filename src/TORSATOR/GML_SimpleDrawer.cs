/*
 * Draws the features read from a GML reader into the working drawing inside one shared
 * transaction. Draw runs its steps in a fixed order: it saves the namespaces, then the schemas,
 * through stores bound to that transaction, and then a factory builds a drawer for every feature
 * node and each drawer draws. The first step that needs the transaction creates it. It is
 * committed only if every step finishes, and it is always disposed and cleared, so the next Draw
 * starts a new one. reader and log must be set before Draw.
 */
using GIS;
using GIS.Utils;
using GML;
using System;
using System.Collections.Generic;
using System.Xml;
using TORSATOR.WFS.Utils;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    public class SimpleWFSDrawer : IWFSDrawer
    {
        public List<GML_Drawer> Drawers { get; set; } = new List<GML_Drawer>();

        public GMLReader reader { get; set; }
        public string Path { get; set; }
        public GisImport_Log log { get; set; }

        ZwSoft.ZwCAD.DatabaseServices.Transaction _tr;

        public void Draw()
        {
            // Cleared first so that Drawn and the logged count cover only this run.
            Drawers.Clear();
            try
            {
                importNameSpaces();
                importSchemas();
                DrawFeatures();
                _tr?.Commit();
            }
            finally
            {
                _tr?.Dispose();
                _tr = null;
            }
        }

        public bool Inverted { get; set; }

        public XmlNodeList Features
        {
            get => reader.Features;
        }

        public XmlNamespaceManager Namespaces
        {
            get => reader.Namespaces;
        }

        /// <summary>
        /// Ukazuje identyfikatory wszystkich elementów narysowanych przez obiekt.
        /// </summary>
        public ObjectIdCollection Drawn
        {
            get
            {
                var result = new ObjectIdCollection();

                // Each drawer adds one id, so the count equals the number of drawers; the
                // collection is rebuilt on every read.
                Drawers.ForEach(n => result.Add(n.Drawn));

                return result;
            }
        }

        private Transaction tr
        {
            get
            {
                if (_tr == null)
                {
                    var db = HostApplicationServices.WorkingDatabase;
                    _tr = db.TransactionManager.StartTransaction();
                }
                return _tr;
            }
        }


        protected void DrawFeatures()
        {
            log.StartToDrawFeatures();

            var factory = new GML_DrawersFactory(reader.Namespaces, tr);

            // Every drawer is created before any of them draws.
            foreach (XmlNode item in Features)
            {
                Drawers.Add(factory.Create(item, Inverted));
            }
            Drawers.ForEach(n =>
            {
                n.Draw();
            }
            );

            log.FeaturesDrawComplete(Drawn.Count);
        }

        void importNameSpaces()
        {
            var targetNameSpaces = reader.Namespaces;

            GML_NamespaceStore storage = new GML_ZWNamespaceStore(tr);

            storage.Save(targetNameSpaces);
        }

        void importSchemas()
        {
            GML_SchemasStore storage = new GML_ZWSchemasStore(tr);

            var targetSchemas = reader.Schemas;

            storage.Save(targetSchemas);
        }
    }
}
