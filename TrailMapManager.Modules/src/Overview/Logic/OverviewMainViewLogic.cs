/*
 * Gives the overview screen the shared communication, track and POI singletons, each read fresh on
 * every access, plus the machine's local IPv4 address. The constructor clears the busy flag, so
 * the screen starts out idle.
 */
using Microsoft.Maps.MapControl.WPF;
using System.Net;
using System.Net.Sockets;
using TrailMapManager.Common;
using TrailMapManager.Common.Poi;
using TrailMapManager.Common.Track;
using TrailMapManager.Communication;

namespace TrailMapManager.Modules.Overview.Logic
{
    public class OverviewMainViewLogic : BaseViewLogic
    {

        public CommunicationManager CommMan
        {
            get
            {
                return CommunicationManager.Instance;
            }
        }

        public string LocalIpAddress
        {
            get
            {
                IPHostEntry host;
                string localIP = "?";
                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        localIP = ip.ToString();
                    }
                }
                return localIP;
            }
        }

        public TrailTrackManager TrackMan
        {
            get
            {
                return TrailTrackManager.Instance;
            }
        }
        public PoiManager PoiMan
        {
            get
            {
                return PoiManager.Instance;
            }
        }

        public OverviewMainViewLogic()
        {
            IsBusy = false;
        }
    }
}
