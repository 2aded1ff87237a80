/*
 * Queries hosts one at a time. A device search first narrows the address range to the hosts that
 * answer. Each of those hosts is then sent the version query over a pooled socket, and each host
 * whose answer parses becomes a ProductInformation.
 */
using BRIVIRIO.IO;

namespace BRIVIRIO.EDID.Infrastracture
{
    public class DestinationLANSearcher : IDestinationLANSearcher
    {
        private SocketPool SocketPool { get; set; }

        public DestinationLANSearcher(SocketPool socketPool)
        {
            SocketPool = socketPool;
        }

        public async Task<List<ProductInformation>> Search(int portNumber, string startHostName, string lastHostName, SearchDestinationsProgressToken? progressToken = null)
        {
            var existingDeviceHostNames = (await DeviceSearcher.Search(startHostName, lastHostName)).ToList();
            // Progress counts the ping sweep as one step, then each host that answered once its
            // version query is done.
            progressToken?.SetMax(existingDeviceHostNames.Count + 1);
            // Example: three answering hosts give a maximum of 4, so Percent reads 25 after the
            // sweep and rises by 25 as each host is queried.
            progressToken?.AddCount();

            // The blocking sends run on a thread-pool thread, in host order, so the caller's
            // thread is not held while they wait.
            return await Task.Run(() =>
            {
                var result = new List<ProductInformation>();

                foreach (var hostName in existingDeviceHostNames)
                {
                    var productInformation = SendCommandByIsExistSearchTarget(hostName, portNumber);
                    progressToken?.AddCount();
                    if (productInformation is not null)
                        result.Add(productInformation);
                }

                return result;
            });
        }

        private static string VersionGetCommand = VersionInfomationCommand.CreateGetCommand();

        private ProductInformation? SendCommandByIsExistSearchTarget(string hostName, int portNumber)
        {
            var result = SocketPool.GetSocket(hostName, portNumber)
                                   .SendMessage(VersionGetCommand, isDisplayMessage: true, timeoutSeconds: 3, isClose: true);
            try
            {
                var version = VersionInfomationCommand.Parse(result.Message);
                return new ProductInformation(hostName, portNumber, version);
            }
            catch (Exception e)
            {
                // Only parse failures mark a host as not being a unit. The send above is outside
                // the try, so an exception it throws is not caught here and ends the whole search.
                if (e is InvalidCastException) return null;
                if (e is ArgumentException) return null;
                throw;
            }
        }
    }
}
