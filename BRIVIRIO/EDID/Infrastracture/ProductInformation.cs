using BRIVIRIO.IO;

namespace BRIVIRIO.EDID.Infrastracture;

/// <summary>
/// A unit found by a LAN search: where it answered and its version.
/// </summary>
public record ProductInformation(string HostName, int PortNumber, VersionInformation Version);

/// <summary>
/// Parallel.ForEachAsync as .NET 6 has it, for the searchers: runs body for every item, at most
/// MaxDegreeOfParallelism at once.
/// </summary>
internal static class Parallel
{
    public static async Task ForEachAsync<T>(IEnumerable<T> source, ParallelOptions options, Func<T, CancellationToken, Task> body)
    {
        using var slots = new SemaphoreSlim(options.MaxDegreeOfParallelism);
        var tasks = source.Select(async item =>
        {
            await slots.WaitAsync();
            try
            {
                await Task.Run(() => body(item, options.CancellationToken));
            }
            finally
            {
                slots.Release();
            }
        }).ToList();
        await Task.WhenAll(tasks);
    }
}
