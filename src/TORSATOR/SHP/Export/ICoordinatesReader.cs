/*
 * Contract returning a list of GeoAPI Coordinate values.
 */
using GeoAPI.Geometries;
using System.Collections.Generic;

namespace TORSATOR.SHP.Export
{
    interface ICoordinatesReader
    {
        List<Coordinate> Coordinates();
    }
}
