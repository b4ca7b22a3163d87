/*
 * Sets up the module. OnInitialize subscribes to the document created and destroyed events and
 * calls SelectionReactor.OnDocumentCreated once, and later events are forwarded to the matching
 * SelectionReactor method. OnFinalize does nothing, so the handlers stay attached.
 */
using System;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;


using ZWLibrary;
using ZwSoft.ZwCAD.Windows;

namespace TORSATOR
{
    public class Gis_Module
    {
        public static PaletteSet _panel;


        public static void OnInitialize()
        {
            try
            {
                InitDrawingNewOrOpenReactors();
                // This direct call covers the document already open at load, since the event
                // handlers only see documents created afterwards.
                SelectionReactor.OnDocumentCreated();
            }
            catch (SystemException ex)
            {
                ZWPrinter.Print(ex);
            }
        }

        private static void InitDrawingNewOrOpenReactors()
        {
            DocumentCollection docman = Application.DocumentManager;
            docman.DocumentCreated += OnDocumentCreated;
            docman.DocumentDestroyed += OnDocumentDestroyed;
        }

        private static void OnDocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            SelectionReactor.OnDocumentDestroyed();
        }



        private static void OnDocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            SelectionReactor.OnDocumentCreated();
        }



        public static void OnFinalize()
        {
        }
    }
}
