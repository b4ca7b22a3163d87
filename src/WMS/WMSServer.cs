/*
 * Wraps a server address; ToString returns it unchanged as the base of request URLs.
 */
namespace WMS
{
   public class WMSServer
    {
        string _adress;
        public WMSServer(string adress)
        {
            _adress = adress;
        }

        public override string ToString()
        {
            return _adress;
        }
    }
}
