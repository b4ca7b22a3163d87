/*
 * Reads WMS image sizes, one integer per line, from a configuration file under the application
 * path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;


namespace TORSATOR.WMS
{
    class WMS_ImagesSizesRepo
    {
        internal List<int> Sizes()
        {
            List<int> result = new List<int>();
            List<string> strSizes = File.ReadAllLines(Path).ToList();
            // Each line is converted with Convert.ToInt16, so a non-numeric line or one beyond the
            // 16-bit range throws.
            strSizes.ForEach(t => result.Add(Convert.ToInt16(t) ) ) ;
            return result;
        }

        virtual protected string Path
        {
            get { return NortaVel.NortaVelApp.Path() + "Configuration/WMS_ImagesSizes.cfg"; }
        }
    }
}
