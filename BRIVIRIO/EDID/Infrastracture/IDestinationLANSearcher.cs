/*
 * Declares a two-value query type and an async search over a host range on one port.
 */
namespace BRIVIRIO.EDID.Infrastracture
{
    public enum DestinationGroupQueryType
    {
        Parallel,
        Linear,
    }

    public interface IDestinationLANSearcher
    {
        Task<List<ProductInformation>> Search(int portNumber, string startHostName, string lastHostName, SearchDestinationsProgressToken progressToken = null);
    }
}
