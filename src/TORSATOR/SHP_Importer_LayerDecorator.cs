using GIS;
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
    //This decorator just sets the layer with the given name
    //If the layer is empty, the defaul layer "0" is assumed
    //if the layer does not exist, it is created and, if enabled, a random color is used
    public class SHP_Importer_LayerDecorator : TorsaTorDecorator
    {
        protected bool _randomColors;
        protected string _layerName;
        
        public SHP_Importer_LayerDecorator( string layer)
        {
            _layerName = layer;
            _randomColors = false;
        }

        public override ErrorStatus Evaluate(ObjectId id)
        {
            
            var layer = this.Layer;
            if (layer == null)
            {
                return ErrorStatus.InvalidInput;
            }   
                
            // The entity is opened for write inside the current transaction. Objects that are not
            // entities are skipped and still count as OK.
            Entity po = Tr.GetObject(id,OpenMode.ForWrite) as Entity;
            if (po != null)
            {
                po.Layer = layer;
            }
            return ErrorStatus.OK;
        }

        public string Layer
        {
            get
            {
                if (String.IsNullOrEmpty(_layerName) )
                {
                    return "0";
                }
                return checkLayer(_layerName);
            }

        }

        /// <summary>
        /// An existing layer is returned untouched, so its color is never changed. Only a newly
        /// created layer gets a random ACI color.
        /// </summary>
        private string checkLayer(string layerName)
        {
            if (Layers.Has(layerName, Tr))
            {
                return layerName;
            }
            // If the layer cannot be created, the entity falls back to layer "0" instead of
            // failing.
            var ltr = ZWLibrary.Layer.GetOrCreate(layerName);
            if (ltr == null)
            {
                return "0";
            }
                
            if (_randomColors)
            {
                    var rColor = LayerColorRandomizer.Get();
                    ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, rColor);
                }

                return layerName;
        }
    }
}
