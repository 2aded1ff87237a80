using BRIVIRIO.IO;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class DestinationLANSearcher : IDestinationLANSearcher
    {
        private SocketPool SocketPool { get; set; }

        /// <summary>
        /// RXgN^
        /// </summary>
        /// <param name="socketPool">\PbgvZߑgݍ킹ێbZ</param>
        public DestinationLANSearcher(SocketPool socketPool)
        {
            SocketPool = socketPool;
        }

        /// <summary>
        /// LAŐݒpXɂݒ̌v\bh
        /// </summary>
        /// <param name="portNumber">ڑߐ|[^ԍ</param>
        /// <param name="progressToken">񓯊TŒʒmTi̍Cxg</param>
        /// <returns>ݒ±̕񋓌X</returns>
        public async Task<List<ProductInformation>> Search(int portNumber, string startHostName, string lastHostName, SearchDestinationsProgressToken? progressToken = null)
        {
            // Hosts are found first by DeviceSearcher; only those are asked for a version, one at
            // a time.
            var exsistDeviceHostNames = (await DeviceSearcher.Search(startHostName, lastHostName)).ToList();
            // Progress counts the ping sweep as one step, then each host that answered once its
            // version query is done.
            progressToken?.SetMax(exsistDeviceHostNames.Count + 1);
            progressToken?.AddCount();

            return await Task<List<ProductInformation>>.Run(() =>
            {
                var result = new List<ProductInformation>();

                foreach (var hostName in exsistDeviceHostNames)
                {
                    // Each host is queried in turn inside one background task, so total time grows
                    // with the number of hosts found.
                    var productInfomation = SendCommandByIsExistSerchTarget(hostName, portNumber);
                    progressToken?.AddCount();
                    if (productInfomation is not null)
                        result.Add(productInfomation);
                }

                return result;
            });
        }

        private static string VersionGetCommand = VersionInfomationCommand.CreateGetCommand();

        private ProductInformation? SendCommandByIsExistSerchTarget(string hostName, int portNumber)
        {
            // The socket is closed after each send; the 3 second timeout applies per host.
            var result = SocketPool.GetSocket(hostName, portNumber)
                                   .SendMessage(VersionGetCommand, isDisplayMessage: true, timeoutSeconds: 3, isClose: true);
            try
            {
                var version = VersionInfomationCommand.Parse(result.Message);
                return new ProductInformation(hostName, portNumber, version);
            }
            catch (Exception e)
            {
                // Parse failures of these two kinds mean the host answered but is not a usable
                // device, so it is skipped; other exceptions propagate and end the whole search.
                if (e is InvalidCastException) return null;
                if (e is ArgumentException) return null;
                throw;
            }
        }
    }
}
