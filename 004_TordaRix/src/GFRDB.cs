using AT.Lib;
using AT.Lib.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace TordaRix
{
	/// <summary>
	/// The online database: the group of a program the local database does not know, and the
	/// newest release. The server's address is the "rdb_url" setting of gf.db's conf table.
	/// </summary>
	public class GFRDB
	{
		public static string url = null;

		static JObject Get(string path)
		{
			using (var client = new WebClient())
			{
				client.Encoding = System.Text.Encoding.UTF8;
				return JObject.Parse(client.DownloadString(url + path));
			}
		}

		/// <summary>
		/// Asks the server for the group of a program, by its normalized name and, when given, its
		/// publisher. Returns null when online lookup is turned off or the server knows no group;
		/// a server that cannot be reached throws.
		/// </summary>
		public static AT_NET_GROUP_TYPE? Query(ATNetExeInfo info, string corp_name)
		{
			if (url == null || !GFConfig.OnlineQuery) return null;

			string path = "query?name=" + Uri.EscapeDataString(ATUtil.NormalizeFileName(info.name));
			if (corp_name != null) path += "&corp=" + Uri.EscapeDataString(ATUtil.NormalizeCorporationName(corp_name));

			string group = (string)Get(path)["group"];
			AT_NET_GROUP_TYPE group_type;
			if (group != null && Enum.TryParse(group, out group_type)) return group_type;
			return null;
		}

		/// <summary>
		/// Returns { version, zip url, program to run from the unzipped folder, its arguments }, or
		/// null when the server has no release or cannot be reached.
		/// </summary>
		public static string[] CheckUpdate()
		{
			try
			{
				var update = Get("update");
				if (update["version"] == null) return null;
				return new string[] { (string)update["version"], (string)update["url"], (string)update["exe"], (string)update["args"] ?? "" };
			}
			catch
			{
				return null;
			}
		}
	}
}
