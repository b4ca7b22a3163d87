/*
 * Signals a data request that is missing its CRS, area or type names.
 */
using System;

namespace WFS
{
    public class WFS_Error_NotInitializedRequest : ArgumentNullException
    {

        public WFS_Error_NotInitializedRequest()
        {
        }
    }
}
