using System.Net.NetworkInformation;

namespace TordaRix
{
	/// <summary>
	/// Figures of the whole machine shown by the small window.
	/// </summary>
	public class GFDataProvider
	{
		/// <summary>
		/// Bytes sent and received by every adapter since the system started.
		/// </summary>
		public static double GetNetTotal()
		{
			double total = 0;
			foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
				var stat = nic.GetIPv4Statistics();
				total += stat.BytesReceived + stat.BytesSent;
			}
			return total;
		}
	}
}
