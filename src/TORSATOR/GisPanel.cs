/*
 * Connects selection in the drawing to the GIS tool palette. SelectionReactor listens for implied
 * selection changes and passes the selected ids to GisPanel.OnObjectSelected, unless hiding the
 * palette has disabled GisPanel_mem. That method reads everything in one transaction. Ids carrying
 * BDOT features stored in XRecords go to the SHP tab's feature grid; otherwise the ids are
 * filtered into SHP and GML entities and shown in their own tabs. GmlPanel and ShpPanel each hold
 * one tab in a static field, which Initialize creates only when Gis_Module._panel exists; until
 * then their Display and Clear calls do nothing.
 */
using BDOT500.GUI;
using BDOT500.Reader;
using System.Collections.Generic;
using ZW_Maps.services;
using TORSATOR.GML;
using TORSATOR.GML.View;
using TORSATOR.SHP;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using BDOT = BDOT500.DataModel;

namespace TORSATOR
{
    public class GisPanel
    {
        /// <summary>
        /// Odbiera zbiór wybranych obiektów i w tej funkcji implementowane są reakcje na wybranie danego obiektu.
        /// </summary>
        /// <param name="items"></param>
        internal static void OnObjectSelected(ObjectIdCollection items)
        {
            // Runs before the null check, so even an empty selection clears the SHP grid.
            ShpPanel.Clear();

            if (items == null) return;

            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; //pobranie aktualnego dokumentu
            var tm = doc.Database.TransactionManager;
            // The transaction is only read through and is never committed; the using block ends
            // it.
            using (var tr = tm.StartTransaction()) //rozpoczęcie transakcji
            {
                var bdotItem = Map_DataStoreByXRecord.GetFeatures(items, tr);
                // BDOT features take precedence: when any are found, the SHP and GML selectors are
                // not run and the GML tab keeps its previous content.
                if (bdotItem.Count > 0)
                {
                    GML_Feature_PropertyGrid_Behaviour.Initialize();
                    ShpPanel.Display(bdotItem);
                }
                else
                {
                    var shpresult = new Shp_Selector(items, tr).Filter();
                    ShpPanel.Display(shpresult, tr);

                    GmlPanel.Display(null, tr);
                    var gmlResult = new Gml_Selector(items, tr).Filter();
                    GmlPanel.Display(gmlResult, tr);
                }
            }
        }

        static void OnPaletteClose(object sender, ZwSoft.ZwCAD.Windows.PaletteSetStateEventArgs e)
        {
            // Only hiding the palette disables reactions; other state changes leave the flag as it
            // is.
            if (e.NewState == ZwSoft.ZwCAD.Windows.StateEventIndex.Hide)
                GisPanel_mem.Disable();
        }
    }

    #region GisPanel_mem

    public class GisPanel_mem
    {
        /// <summary>
        /// Shared by all callers and false until Disable runs, so reactions start enabled.
        /// </summary>
        static bool _isDisabled;

        public static bool IsDisabled
        {
            get => _isDisabled;
        }

        public static void Disable()
        {
            _isDisabled = true;
        }

        public static void Enable()
        {
            _isDisabled = false;
        }
    }
    #endregion

    #region GmlPanel

    public class GmlPanel
    {
        static Gml_tab _gmlTab;

        public static void Initialize()
        {
            if (Gis_Module._panel == null) return;
            // Later calls reuse the existing tab, so the palette gets at most one GML tab.
            if (_gmlTab == null)
            {
                _gmlTab = new Gml_tab();
                Gis_Module._panel.Add(TorsaTor_Text.Get("IDS_GML_Panel_Header"), _gmlTab);
            }
        }

        public static void Display(ObjectIdCollection items, Transaction tr)
        {
            if (_gmlTab == null) return;
            _gmlTab.Display(items, tr);
        }
    }
    #endregion

    #region Gml_tab

    /// <summary>
    /// Reprezentuje przczółek w oknie narzędzi GIS w którym pokazują się właściwośći obieków GML
    /// </summary>
    public class Gml_tab : System.Windows.Forms.UserControl
    {

        global::GML.GML_Feature_view _view;

        private System.ComponentModel.IContainer components = null;

        public Gml_tab()
        {
            //Stworzenie i umieszczenie w wyglądzie okna widoku GML_Tree
            InitializeComponent();

            // Created as GML_Tree but held through its GML_Feature_view base, whose Display
            // receives the XML node.
            _view = new global::GML.GML_Tree();
            Controls.Add(_view);
            _view.Location = new System.Drawing.Point(5, 5);
            // The sizes rely on the designer values that InitializeComponent sets. Horizontally
            // there is a 5-pixel inset on each side. The height leaves room for the top offset,
            // the default bottom margin and 5 more pixels. The anchors keep these gaps when the
            // palette is resized.
            _view.Width = Width - 10;
            _view.Height = ClientSize.Height - _view.Top - DefaultMargin.Bottom - 5;
            _view.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        }

        internal void Display(ObjectIdCollection items, Transaction tr)
        {
            // The reader turns the selected ids into a single feature collection node for the tree
            // view.
            var reader = new GML_FeatureCollection_Reader(items, tr);
            _view.Display(reader.AsXMLNode());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(66, 76, 88);
            this.Name = "Gml_tab";
            this.Size = new System.Drawing.Size(264, 417);
            this.ResumeLayout(false);
        }
    }
    #endregion
    #region ShpPanel

    /// <summary>
    /// Reprezentuje przczółek w oknie narzędzi GIS w którym pokazują się właściwošci obieków SHP
    /// </summary>
    public class ShpPanel
    {
        static Shp_tab _gisTab;

        /// <summary>
        /// Inicjalizuje funkcjonowanie okna GIS
        /// </summary>
        /// <param name="license">Licencja programu</param>
        public static void Initialize(License.ILicense license)
        {
            if (Gis_Module._panel == null) return; //Jak okno niewidoczne, to wyjdź.
            // Same guard as GmlPanel.Initialize: the tab is created and added to the palette once.
            if (_gisTab == null)
            {
                _gisTab = new Shp_tab();
                Gis_Module._panel.Add(TorsaTor_Text.Get("IDS_Gis_Panel_Header"), _gisTab);
            }
        }

        /// <summary>
        /// Czyści właściwości obiektu wyświetlone w PropertyGrid
        /// </summary>
        public static void Clear()
        {
            if (_gisTab == null) return;
            _gisTab.Clear();
        }

        public static void Display(ObjectIdCollection items, Transaction tr)
        {
            if (_gisTab == null) return;
            _gisTab.Display(items, tr);
        }
        
        public static void Display(Dictionary <string, BDOT.FeatureBase> features)
        {
            if (_gisTab == null) return;
            _gisTab.Display(features);
        }
    }

    /// <summary>
    /// Reprezentuje przczółek w oknie narzędzi GIS w którym pokawują się właściwošci obieków SHP
    /// </summary>
    public class Shp_tab : System.Windows.Forms.UserControl
    {
        ShpEntitiesByTableName _gisEntities;

        Shp_Properties gisEntity_properties;

        private System.ComponentModel.IContainer components = null;

        public Shp_tab()
        {
            //Stworzenie i umieszczenie w wyglądzie okna widoku gisEntity_widok
            InitializeComponent();
        }

        /// <summary>
        /// Wyświetla właściwości wybranego obiektu.
        /// </summary>
        /// <param name="items"></param>
        internal void Display(ObjectIdCollection items, Transaction tr)
        {
            // A null or empty selection, or one whose objects carry no table name, clears the
            // grid.
            if (items == null)
            {
                gisEntity_properties.SelectedObject = null;
                return;
            }
            if (items.Count == 0)
            {
                gisEntity_properties.SelectedObject = null;
                return;
            }

            // Kept in a field so that OnValueChanged can apply edits to the same objects.
            _gisEntities = new ShpEntitiesByTableName(items, tr);

            if (_gisEntities.Count == 0)
            {
                gisEntity_properties.SelectedObject = null;
                return;
            }

            // The grid shows one view over every table group at once.
            gisEntity_properties.SelectedObject = new ShpEntity_View(_gisEntities);
        }

        internal void Display(Dictionary<string, BDOT.FeatureBase> feature)
        {
            PropertyGrid_FeatureExtender.Display(gisEntity_properties, feature);
        }

        /// <summary>
        /// Czyści właściwości wyświetlone w oknie.
        /// </summary>
        internal void Clear()
        {
            gisEntity_properties.SelectedObject = null;
        }

        void OnValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            var item = e.ChangedItem.Value;
            // A cleared value or no loaded groups means there is nothing to write.
            if (item == null) return;
            if (_gisEntities == null) return;

            var locker = new DocLocker();
            locker.Lock();
            // The grid label serves as the property name, and the new value is passed as text to
            // every object in every group.
            new ShpEntity_Modificator(_gisEntities.Ids, e.ChangedItem.Label, item.ToString()).Evaluate();
            locker.Unlock();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gisEntity_properties = new Shp_Properties();
            this.SuspendLayout();
            // 
            // gisEntity_properties
            // 
            this.gisEntity_properties.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gisEntity_properties.Location = new System.Drawing.Point(3, 3);
            this.gisEntity_properties.Name = "gisEntity_properties";
            this.gisEntity_properties.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.gisEntity_properties.Size = new System.Drawing.Size(326, 398);
            this.gisEntity_properties.TabIndex = 1;
            this.gisEntity_properties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnValueChanged);
            // 
            // Shp_tab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(66, 76, 88);
            this.Controls.Add(this.gisEntity_properties);
            this.Name = "Shp_tab";
            this.Size = new System.Drawing.Size(332, 404);
            this.ResumeLayout(false);
        }
    }
    #endregion

    ///<summary> Poniżej wyszczególnione klasy do obserwowania wyboru obiektów </summary>
    class SelectionReactor
    {
        internal static void OnDocumentCreated()
        {
            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Each call adds another handler, so it must run once per document or selection
            // changes are handled repeatedly; it binds to whichever document is active at that
            // moment.
            doc.ImpliedSelectionChanged += OnSelectionChanged;
        }

        internal static void OnDocumentDestroyed()
        {
            try
            {
                if (ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument == null)
                {
                    return;
                }

                var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }
        }

        static void OnSelectionChanged(object sender, System.EventArgs e)
        {
            // Checked first so that a hidden palette skips all work, including the clean-up.
            if (GisPanel_mem.IsDisabled) return;

            // The clean-up runs before the new selection is read and shown.
            GML_Feature_PropertyGrid_Behaviour.CleanUp();

            var selectedIds = GetSelected();

            GisPanel.OnObjectSelected(selectedIds);
        }

        static ObjectIdCollection GetSelected()
        {
            /*
            Obsługa funkcją z kernela. Wersja 2020.
            */
            return SSGet.GetActive();
        }
    }
}
