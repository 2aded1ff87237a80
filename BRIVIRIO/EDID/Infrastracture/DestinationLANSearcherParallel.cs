/*
 * Scans an address range in two stages. Pings, in batches of five, find the hosts that answer;
 * then all of those hosts are sent the version query in parallel, up to 253 at a time. Each host
 * whose answer parses becomes a ProductInformation, and the pooled sockets for every other address
 * in the range are closed afterwards. A single address skips the ping and is queried directly. The
 * progress token counts each address once: either when its ping fails or when its version query
 * ends.
 */
using BRIVIRIO.IO;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;

namespace BRIVIRIO.EDID.Infrastracture
{
    internal class DestinationLANSearcherParallel : IDestinationLANSearcher
    {
        private SocketPool SocketPool { get; set; }
        private readonly int ConcurrentExecutionCount = 253;
        private readonly int SplitSequenceCount = 5;

        public DestinationLANSearcherParallel(SocketPool socketPool)
        {
            SocketPool = socketPool;
        }

        public async Task<List<ProductInformation>> Search(int portNumber, string startHostName, string lastHostName, SearchDestinationsProgressToken? progressToken = null)
        {
            // Host names become numbers so the range can be walked by adding to the start value.
            // Equal values mean a one-address search.
            var startValue = IPAddressConverter.HostNameToValue(startHostName);
            var lastValue = IPAddressConverter.HostNameToValue(lastHostName);
            if (startValue == lastValue)
                return await Search(portNumber, startValue, progressToken);

            return await Search(portNumber, startValue, lastValue, progressToken);
        }

        private async Task<List<ProductInformation>> Search(int portNumber, long addressValue, SearchDestinationsProgressToken? progressToken = null)
        {
            progressToken?.SetMax(1);

            List<ProductInformation> results = new List<ProductInformation>();
            var hostName = IPAddressConverter.ValueToHostName(addressValue);
            var productInformation = await GetProductInformation(hostName, portNumber, progressToken);
            if (productInformation is not null)
                results.Add(productInformation);


            return results;

        }

        private async Task<List<ProductInformation>> Search(int portNumber, long startValue, long lastValue, SearchDestinationsProgressToken? progressToken = null)
        {
            // Raising the pool minimum to 253 lets the thread pool start that many threads at once
            // for the blocking pings and sends, instead of adding them gradually. The setting
            // applies to the whole process and stays in place after the search.
            ThreadPool.SetMinThreads(ConcurrentExecutionCount, ConcurrentExecutionCount);

            // The count includes the last address: start .1 and last .10 scan .1 to .10.
            long addressCount = lastValue - startValue + 1;
            // A range wider than an int can count is rejected. A last address more than one below
            // the start gives a negative count, which Enumerable.Range rejects once the pings
            // start.
            if (addressCount > int.MaxValue)
                throw new ArgumentException();

            int intCount = (int)addressCount;

            // Example: with 10 addresses of which 2 answer the ping, the 8 failed pings bring
            // Percent to 80, and the 2 version queries bring it to 100.
            progressToken?.SetMax(intCount);

            var targetHostNames = await GetValidHostNames(startValue, intCount, portNumber, progressToken);
            var targetCount = targetHostNames.Count;

            // GetSocket is called for each answering host in turn, before the parallel loop calls
            // it again from many threads at once.
            InitSockets(targetHostNames, portNumber);

            List<ProductInformation> results = new List<ProductInformation>();

            await Parallel.ForEachAsync(Enumerable.Range(0, targetCount),
                                        new ParallelOptions { MaxDegreeOfParallelism = ConcurrentExecutionCount },
                                        async (s, c) =>
                                        {
                                            var hostName = targetHostNames[s];
                                            var productInformation = await GetProductInformation(hostName, portNumber, progressToken);
                                            if (productInformation is null) return;

                                            // List<T> is not safe for concurrent writes, so adds
                                            // from the parallel tasks are serialised. The results
                                            // come in the order the queries finish, not in address
                                            // order.
                                            lock (results)
                                                results.Add(productInformation);
                                        }
            );

            // Every address in the range that gave no ProductInformation has its pooled socket
            // fetched and closed, including addresses whose ping failed. The sockets of found
            // units are not touched here.
            var closeableHostNames = Enumerable.Range(0, intCount).Select(s => IPAddressConverter.ValueToHostName(startValue + s))
                                                .Where(hostName => !results.Any(s => s.HostName == hostName));

            CloseSockets(closeableHostNames, portNumber);

            return results;
        }

        private async Task<ProductInformation> GetProductInformation(string hostName, int portNumber, SearchDestinationsProgressToken? progressToken = null)
        {
            var productInformation = await Search(portNumber, hostName);
            // The count is added whether or not the host proved to be a unit, matching the
            // failed-ping counts so that each address counts once.
            progressToken?.AddCount();
            return productInformation;
        }

        private async Task<ProductInformation> Search(int portNumber, string hostName)
        {
            return await Task.Run(() => SendCommandByIsExistSearchTarget(hostName, portNumber));
        }

        private static string VersionGetCommand = VersionInfomationCommand.CreateGetCommand();

        private ProductInformation? SendCommandByIsExistSearchTarget(string hostName, int portNumber)
        {
            try
            {
                var connection = SocketPool.GetSocket(hostName, portNumber);
                // The send runs under a RetryExecuter with policy (2, 500) and the IsSuccess
                // check, and each try waits up to 7 seconds. An unsuccessful final result, a
                // RetryOverException or an answer that fails to parse all mean the host is no
                // unit.
                var result = new RetryExecuter(new RetryPolicy(2, 500))
                                 .Execute(() =>connection.SendMessage(VersionGetCommand, isDisplayMessage: true, timeoutSeconds: 7, isClose: true),
                                          s => s.IsSuccess);
                if (result.IsSuccess is false) return null;
                
                var version = VersionInfomationCommand.Parse(result.Message);
                return new ProductInformation(hostName, portNumber, version);
            }
            catch (Exception e)
            {
                if (e is InvalidCastException) return null;
                if (e is ArgumentException) return null;
                if (e is RetryOverException) return null;
                // Any other exception, including one from GetSocket, fails this host's task and
                // with it the whole search.
                throw;
            }
        }

        private void InitSockets(long startValue, int count, int portNumber)
        {
            for (int i = 0; i <= count - 1; i++)
            {
                var hostname = IPAddressConverter.ValueToHostName(startValue + i);

                SocketPool.GetSocket(hostname, portNumber);
            }

        }

        private void InitSockets(IEnumerable<string> hostNames, int portNumber)
        {
            foreach (var hostName in hostNames)
            {
                SocketPool.GetSocket(hostName, portNumber);
            }
        }

        private async Task<ReadOnlyCollection<string>> GetValidHostNames(long startValue, int count, int portNumber, SearchDestinationsProgressToken? progressToken = null)
        {
            var start = 0;
            // Batches hold SplitSequenceCount addresses; each batch is pinged in parallel and
            // awaited before the next one starts. Example: 12 addresses give 12 / 5 = 2, so the
            // loop runs three times, over 5, 5 and 2 addresses. With 10 addresses, the third pass
            // gets a range of 0 and pings nothing.
            var sequenceCount = count / SplitSequenceCount;
            List<string> resultHostNames = new List<string>();

            for (int j = 0; j <= sequenceCount; j++)
            {
                var range = SplitSequenceCount < count - start ? SplitSequenceCount : count - start;
                await Parallel.ForEachAsync(Enumerable.Range(start, range),
                                            new ParallelOptions { MaxDegreeOfParallelism = ConcurrentExecutionCount },
                                            async (s, c) =>
                                            {
                                                var hostName = IPAddressConverter.ValueToHostName(startValue + s);
                                                var pingSender = new Ping();

                                                // Each ping waits up to 300 ms. A host that does not
                                                // reply is counted as asked here; a replying host is
                                                // counted later, after its version query.
                                                var reply = pingSender.Send(hostName, 300);
                                                if (reply.Status != IPStatus.Success)
                                                {
                                                    progressToken?.AddCount();
                                                    return;
                                                 }

                                                lock (resultHostNames)
                                                    resultHostNames.Add(hostName);
                                            }
                );
                start = start + SplitSequenceCount;
            }

            return new ReadOnlyCollection<string>(resultHostNames);
        }

        private void CloseSockets(IEnumerable<string> hostNames, int portNumber)
        {
            foreach (var hostName in hostNames)
            {
                SocketPool.GetSocket(hostName, portNumber)
                          .Close();
            }
        }

    }
}
