/*
 * Computes the combined extent of selected layers in a target projection. It asks each layer for
 * its size and collects the corners of every non-null extent into one box.
 */
using Library;
using System;
using System.Collections.Generic;
using System.Linq;
using GIS.Utils;

namespace WMS
{
    public class WMS_RangeReader
    {
        GisImport_Log log;
        public WMS_RangeReader( GisImport_Log log)
        {
            this.log = log;
        }

        /// <summary>
        /// Returns null for an empty name list. It also returns null, after logging the exception,
        /// when a layer lookup or projection throws. Null extents are skipped, so if all are null
        /// the result is the freshly created box.
        /// </summary>
        public BBox Range( WMSCapabilities model, List<string> layerNames, DotSpatial.Projections.ProjectionInfo targetProjection)
        {
            if(layerNames.Count == 0)
                return null;

            try
            {
                BBox result = new BBox();
                layerNames.ForEach( n => 
                {
                    GIS.Model.IGisLayer layer = model.Layers[n];
                    BBox size = layer.Size(targetProjection);
                    if(!size.IsNull())
                    {
                        result.Add(size.Min);
                        result.Add(size.Max);
                    }
                } );

                return result;
            }
            catch ( Exception ex)
            {
                log.Exception(ex);
                return null;
            }
        }

        public BBox Range( WMSCapabilities capabilities, DotSpatial.Projections.ProjectionInfo crc)
        {
            // Uses every layer name in the capabilities.
            return this.Range(capabilities, capabilities.Layers.Names, crc);
        }
    }
}
