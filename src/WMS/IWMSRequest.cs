/*
 * Contract for a WMS request: its URI, image extension, completeness state and output image size.
 */
using System;
using GIS.Model;

namespace WMS
{
    public interface IWMSRequest : IGisRequest
    {
        String ImageExtension();
        Uri URI();
        Boolean IsComplete();
        Boolean IsInitialized();
        void SetImageSize(Int32 W, Int32 H);
    }
}
