/*
 * Wraps a ready-made query string and appends paging, so WFS_Client can page through it as it does
 * with WFS_Data_Request.
 */
using GIS.Model;
using Library;

namespace WFS
{
    public class WFS_Request_Fixed : IPaginatedGisRequest
    {
        private string _request;
        private int _startIndex;
        private int _count;

        public WFS_Request_Fixed(string req)
        {
            _request = req;
            _startIndex = 0;
            _count = 500;
        }

        public void SetRange(int startIndex, int count)
        {
            _startIndex = startIndex;
            _count = count;
        }

        /// <summary>
        /// After SetRange(2000, 1000), the query gains &amp;STARTINDEX=2000&amp;COUNT=1000; until
        /// then COUNT is 500.
        /// </summary>
        public override string ToString()
        {
            return _request
                + string.Format("&STARTINDEX={0}&COUNT={1}", _startIndex, _count);
        }

    }
}
