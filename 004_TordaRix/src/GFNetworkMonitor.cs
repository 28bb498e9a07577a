/*
 * Passes the system's address and availability change events on to callbacks registered by name,
 * where a later AddCallback under the same name replaces the earlier one; callbacks run on the
 * thread that raises the event.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace TordaRix
{
	/// <summary>
	/// Calls every added callback when an adapter, address or the network's availability changes.
	/// </summary>
	public class GFNetworkMonitor
	{
		Dictionary<string, NetworkChangedCallback> callbacks = new Dictionary<string, NetworkChangedCallback>();

		public GFNetworkMonitor()
		{
			NetworkChange.NetworkAddressChanged += (sender, e) => Notify();
			NetworkChange.NetworkAvailabilityChanged += (sender, e) => Notify();
		}

		public void AddCallback(string name, NetworkChangedCallback cb)
		{
			lock (callbacks)
			{
				callbacks[name] = cb;
			}
		}

		void Notify()
		{
			List<NetworkChangedCallback> list;
			// Only the copy is locked, so callbacks run outside the lock and work on a snapshot
			// that a concurrent AddCallback cannot disturb.
			lock (callbacks)
			{
				list = new List<NetworkChangedCallback>(callbacks.Values);
			}
			foreach (var cb in list) cb();
		}
	}
}
