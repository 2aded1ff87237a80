/*
 * Finds units either over LAN, through one of two searchers that share one socket pool, or over
 * the serial line, through the client. Each unit found becomes a DestinationInfo in a
 * DestinationGroup. Settings and Type are read again on every GetDestinationsAsync call, so
 * ConfigureSettings and ChangeType take effect from the next search. The progress token, if given,
 * is passed down and advanced as addresses or the unit are asked.
 */
using BRIVIRIO.IO;

namespace BRIVIRIO.EDID.Infrastracture
{
    /// <summary>
    /// Finds the units that answer, over LAN or the serial line, with the search settings.
    /// </summary>
    public class DestinationGroupQuery
    {
        public DestinationGroupQueryType Type { get; set; }

        private DestinationLANSearcherParallel ParallelSearcher { get; init; }

        private DestinationLANSearcher LinearSearcher { get; init; }

        private IDestinationLANSearcher DestinationLANSearcher
        {
            get
            {
                // Any Type other than Parallel uses the linear searcher, which queries the
                // answering hosts one after another.
                switch (Type)
                {
                    case DestinationGroupQueryType.Parallel:
                        return ParallelSearcher;
                    default:
                        return LinearSearcher;
                }
            }
        }

        private BRIVIRIOClient Client { get; set; }

        public DestinationSearchSettings Settings { get; set; }


        public DestinationGroupQuery(SocketPool socketPool, BRIVIRIOClient client, DestinationSearchSettings settings)
        {
            ParallelSearcher = new DestinationLANSearcherParallel(socketPool);
            LinearSearcher = new DestinationLANSearcher(socketPool);
            Client = client;
            Settings = settings;
        }

        /// <exception cref="NotImplementedException"></exception>
        public async Task<DestinationGroup> GetDestinationsAsync(SearchDestinationsProgressToken progressToken = null)
        {
            switch (Settings.ConnectionType)
            {
                // The serial search asks only the one unit on the configured line. The LAN search
                // covers the range from the start address through the last address.
                case ConnectionType.RS:
                    var s = Settings.RSConnectionSettings;
                    return await GetRS232CDestinationsAsync(s, progressToken);
                case ConnectionType.LAN:
                    var setting = Settings.LANSearchSettings;
                    return await GetLANDestinationsAsync(setting.LANPort, setting.StartIpAddress, setting.LastIpAddress, progressToken);
                default:
                    throw new NotImplementedException();
            }
        }

        public void ConfigureSettings(DestinationSearchSettings settings)
        {
            Settings = settings;
        }

        public void ChangeType(DestinationGroupQueryType type)
        {
            Type = type;
        }

        private async Task<DestinationGroup> GetLANDestinationsAsync(int port, string startIpAddress, string lastIpAddress, SearchDestinationsProgressToken? progressToken = null)
        {
            var productInformations = new List<ProductInformation>();
            try
            {
                productInformations = await DestinationLANSearcher.Search(port, startIpAddress, lastIpAddress, progressToken);
            }
            catch (System.Net.Sockets.SocketException)
            {
                // An address that names no host finds no unit; it counts as the one address asked,
                // so the search ends as a search that found nothing does.
                progressToken?.SetMax(1);
                progressToken?.AddCount();
            }
            // Every unit found over LAN gets these same serial settings: port 1, 9600 baud, 8 data
            // bits, no parity and one stop bit. Only its host name and port come from the search.
            var commonRSSettings = new RSConnectionSettings(1, new SerialPortSettings(9600, 8, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One));
            var destinations = productInformations.Select(s =>
                {
                    var lanSettings = new LANConnectionSettings(s.HostName, s.PortNumber);
                    var connectionSettings = new ConnectionSettings(ConnectionType.LAN, lanSettings, commonRSSettings);
                    return new DestinationInfo(s.Version, connectionSettings);
                }
            ).ToList();

            return new DestinationGroup(destinations);
        }

        private async Task<DestinationGroup> GetRS232CDestinationsAsync(RSConnectionSettings settings, SearchDestinationsProgressToken? progressToken = null)
        {
            // The client is switched to the serial line and given the settings before the send, so
            // the version query goes out on that port. The client keeps these settings after the
            // search.
            Client.CurrentConnection = ConnectionType.RS;
            Client.ChangeRSSetting(settings);

            List<DestinationInfo> destinationList = new List<DestinationInfo>();

            try
            {
                progressToken?.SetMax(1);
                // A RetryOverException from the send or the parse leaves the list empty, which
                // gives an empty group. Any other exception passes to the caller.
                var res = await Client.SendToUnitAsync(VersionInfomationCommand.CreateGetCommand(), 2, 500);
                var version = VersionInfomationCommand.Parse(res.Message);
                // The settings are read back from the client, so they hold the serial settings
                // just applied along with whatever LAN settings the client already had.
                var connectionSettings = new ConnectionSettings(ConnectionType.RS, Client.LANConnectionSettings, Client.RSConnectionSettings);
                destinationList.Add(new DestinationInfo(version, connectionSettings));
            }
            catch (RetryOverException) { }
            // The one unit counts as asked whether or not it answered, so the search ends.
            progressToken?.AddCount();

            return new DestinationGroup(destinationList);
        }
    }
}
