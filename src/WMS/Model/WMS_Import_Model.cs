/*
 * Import model whose layers, version and CRS choices all come from the parsed capabilities;
 * Response must be set before any of them is read.
 */
using DotSpatial.Projections;
using GIS;
using GIS.Model;
using System.Collections.Generic;

namespace WMS.Model
{
    public class WMS_Import_Model : Gis_Import_Model
    {
        public WMSCapabilities Response;

        public WMS_Import_Model(ProjectionInfo activeProjection) : base(activeProjection)
        {
        }

        public GisLayers Layers => Response.Layers;

        public WMSVersion Version => Response.Version;

        protected override ProjectionInfo ResponseDefaultCRS => Response.CRS.DefaultProjection;

        protected override List<string> ResponseCRSs => Response.CRS.Names;
    }
}
