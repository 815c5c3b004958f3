// Stand-in for Plugin.Connectivity (James Montemagno): the connection follows the text screen's `network on|off`.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    /// <summary>
    /// Only IsConnected, IsRemoteReachable and ConnectivityChanged are declared here; the plugin's
    /// own interface also has ConnectionTypes, Bandwidths, IsReachable and ConnectivityTypeChanged,
    /// among others.
    /// </summary>
    public interface IConnectivity : IDisposable
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> implementation = new Lazy<IConnectivity>(() => new ConnectivityImplementation());
        public static IConnectivity Current => implementation.Value;
    }

    class ConnectivityImplementation : IConnectivity
    {
        public ConnectivityImplementation()
        {
            Xamarin.Forms.TextScreen.NetworkChanged += OnNetworkChanged;
        }

        public bool IsConnected => Xamarin.Forms.TextScreen.NetworkOn;

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        void OnNetworkChanged(object sender, EventArgs e) =>
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });

        // Reachable when the device is connected and a TCP connection to host:port opens within the time out.
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (!IsConnected)
                return false;
            var uri = Uri.TryCreate(host, UriKind.Absolute, out var u) && !string.IsNullOrEmpty(u.Host) ? u : null;
            if (uri != null)
                host = uri.Host;
            try
            {
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(host, port);
                    if (await Task.WhenAny(connect, Task.Delay(msTimeout)).ConfigureAwait(false) != connect)
                        return false;
                    await connect.ConfigureAwait(false);
                    return client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            Xamarin.Forms.TextScreen.NetworkChanged -= OnNetworkChanged;
        }
    }
}
