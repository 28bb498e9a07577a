using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TordaRix
{
	/// <summary>
	/// One network adapter as the pages list it. Index is the IPv4 interface index that routes use.
	/// </summary>
	public class GFNetworkInterface
	{
		public NetworkInterface nic { get; }
		public string Name { get; }
		public int Index { get; }
		public string GatewayAddress { get; } = "";
		public string Address { get; } = "";

		public GFNetworkInterface(NetworkInterface nic)
		{
			this.nic = nic;
			Name = nic.Name;
			var props = nic.GetIPProperties();
			try
			{
				Index = props.GetIPv4Properties().Index;
			}
			catch { }
			var gateway = props.GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
			if (gateway != null) GatewayAddress = gateway.Address.ToString();
			var address = props.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
			if (address != null) Address = address.Address.ToString();
		}
	}

	/// <summary>
	/// The machine's adapters (loopback left out) that pass the filter: ALL, GATEWAY (up with an
	/// IPv4 gateway), UP (up), UP_DOWN (up or down).
	/// </summary>
	public class GFNetworkInterfaceList : List<GFNetworkInterface>
	{
		public GFNetworkInterfaceList(GF_NETWORK_FILTER_TYPE filter = GF_NETWORK_FILTER_TYPE.ALL)
		{
			foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
				var status = nic.OperationalStatus;
				if ((filter == GF_NETWORK_FILTER_TYPE.UP || filter == GF_NETWORK_FILTER_TYPE.GATEWAY) && status != OperationalStatus.Up) continue;
				if (filter == GF_NETWORK_FILTER_TYPE.UP_DOWN && status != OperationalStatus.Up && status != OperationalStatus.Down) continue;
				var item = new GFNetworkInterface(nic);
				if (filter == GF_NETWORK_FILTER_TYPE.GATEWAY && item.GatewayAddress.Length == 0) continue;
				Add(item);
			}
		}
	}
}
