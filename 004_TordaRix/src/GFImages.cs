/*
 * Builds every bitmap the interface uses as static fields, from PNG files under the folder given
 * by ATWin.ExeDir, grouped into nested classes by screen area. Most files come in pairs whose
 * names end in _n and _d, exposed as _N and _D fields. The two dictionaries map each network group
 * type to its icons by reading fields of the nested QoS class, so touching either dictionary also
 * runs the static initialisation of QoS. Each nested class keeps its own dir prefix, and every
 * path is that prefix plus a relative name written with backslashes.
 */
using AT.Lib;
using AT.Lib.Net;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace TordaRix
{
	public class GFImages
	{
		/// <summary>
		/// Looking up a group type other than these seven throws KeyNotFoundException. STREAM maps
		/// to the media-stream icons and USER_0 to the user-define icons.
		/// </summary>
		public static Dictionary<AT_NET_GROUP_TYPE, BitmapImage> group_icon_n = new Dictionary<AT_NET_GROUP_TYPE, System.Windows.Media.Imaging.BitmapImage> {
			{ AT_NET_GROUP_TYPE.GAME, QoS.GroupIconGame_N },
			{ AT_NET_GROUP_TYPE.LIVESTREAM, QoS.GroupIconLive_N },
			{ AT_NET_GROUP_TYPE.OTHERS, QoS.GroupIconOthers_N },
			{ AT_NET_GROUP_TYPE.STREAM, QoS.GroupIconMedia_N },
			{ AT_NET_GROUP_TYPE.USER_0, QoS.GroupIconUser_N },
			{ AT_NET_GROUP_TYPE.WEB, QoS.GroupIconWeb_N },
			{ AT_NET_GROUP_TYPE.FILETRANSFER, QoS.GroupIconFile_N },
		};
		/// <summary>
		/// Uses the same keys as group_icon_n but holds the _D variants, so adding a group type
		/// means adding it to both tables.
		/// </summary>
		public static Dictionary<AT_NET_GROUP_TYPE, BitmapImage> group_icon_d = new Dictionary<AT_NET_GROUP_TYPE, BitmapImage>
			{
			{ AT_NET_GROUP_TYPE.GAME, QoS.GroupIconGame_D },
			{ AT_NET_GROUP_TYPE.LIVESTREAM, QoS.GroupIconLive_D },
			{ AT_NET_GROUP_TYPE.OTHERS, QoS.GroupIconOthers_D },
			{ AT_NET_GROUP_TYPE.STREAM, QoS.GroupIconMedia_D },
			{ AT_NET_GROUP_TYPE.USER_0, QoS.GroupIconUser_D },
			{ AT_NET_GROUP_TYPE.WEB, QoS.GroupIconWeb_D },
			{ AT_NET_GROUP_TYPE.FILETRANSFER, QoS.GroupIconFile_D },
		};

		/// <summary>
		/// These two belong directly to GFImages and build their full path inline, without a dir
		/// field.
		/// </summary>
		public static BitmapImage
			  BarButton_N = new BitmapImage(new Uri(ATWin.ExeDir + @"\Images\component\net_monitor\list\bar_n.png", UriKind.RelativeOrAbsolute)),
			  BarButton_D = new BitmapImage(new Uri(ATWin.ExeDir + @"\Images\component\net_monitor\list\bar_d.png", UriKind.RelativeOrAbsolute));
    
		/// <summary>
		/// Images for the window frame buttons: help, close, minimize and the two resize forms,
		/// each as an _N/_D pair.
		/// </summary>
		public class Windows
        {
			/// <summary>
			/// Static field initialisers run in declaration order, so dir must stay above the
			/// bitmaps. If it were moved below them, it would still be null when they read it, and
			/// the paths would lose their folder part.
			/// </summary>
			static string dir = ATWin.ExeDir + @"\Images\component\win\";
			public static BitmapImage
				Help_N = new BitmapImage(new Uri(dir + @"help_n.png", UriKind.RelativeOrAbsolute)),
				Help_D = new BitmapImage(new Uri(dir + @"help_d.png", UriKind.RelativeOrAbsolute)),
				Close_N = new BitmapImage(new Uri(dir + @"close_n.png", UriKind.RelativeOrAbsolute)),
				Close_D = new BitmapImage(new Uri(dir + @"close_d.png", UriKind.RelativeOrAbsolute)),
				Minimize_N = new BitmapImage(new Uri(dir + @"mini_n.png", UriKind.RelativeOrAbsolute)),
				Minimize_D = new BitmapImage(new Uri(dir + @"mini_d.png", UriKind.RelativeOrAbsolute)),
				ResizeMini_N = new BitmapImage(new Uri(dir + @"small_n.png", UriKind.RelativeOrAbsolute)),
				ResizeMini_D = new BitmapImage(new Uri(dir + @"small_d.png", UriKind.RelativeOrAbsolute)),
				ResizeBig_N = new BitmapImage(new Uri(dir + @"big_n.png", UriKind.RelativeOrAbsolute)),
				ResizeBig_D = new BitmapImage(new Uri(dir + @"big_d.png", UriKind.RelativeOrAbsolute));
		}

		/// <summary>
		/// Images for the application view, in four groups: mode icons, group icons, sort tabs, and
		/// the speed and stop buttons.
		/// </summary>
		public class QoS
		{
			/// <summary>
			/// The same ordering rule as Windows.dir applies: this must be declared before the
			/// bitmap fields that concatenate it.
			/// </summary>
			static string dir = ATWin.ExeDir + @"\Images\component\application\";
			// mode
			public static BitmapImage
				SwitchON_N = new BitmapImage(new Uri(dir + @"switch\on_n.png", UriKind.RelativeOrAbsolute)),
				SwitchOFF_N = new BitmapImage(new Uri(dir + @"switch\off_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconGame_N = new BitmapImage(new Uri(dir + @"mode_icons\game_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconGame_D = new BitmapImage(new Uri(dir + @"mode_icons\game_d.png", UriKind.RelativeOrAbsolute)),
				ModeIconMedia_N = new BitmapImage(new Uri(dir + @"mode_icons\media_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconMedia_D = new BitmapImage(new Uri(dir + @"mode_icons\media_d.png", UriKind.RelativeOrAbsolute)),
				ModeIconSharing_N = new BitmapImage(new Uri(dir + @"mode_icons\sharing_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconSharing_D = new BitmapImage(new Uri(dir + @"mode_icons\sharing_d.png", UriKind.RelativeOrAbsolute)),
				ModeIconUserdefine_N = new BitmapImage(new Uri(dir + @"mode_icons\userdefine_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconUserdefine_D = new BitmapImage(new Uri(dir + @"mode_icons\userdefine_d.png", UriKind.RelativeOrAbsolute)),
				ModeIconSmart_N = new BitmapImage(new Uri(dir + @"mode_icons\smart_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconSmart_D = new BitmapImage(new Uri(dir + @"mode_icons\smart_d.png", UriKind.RelativeOrAbsolute)),
				ModeIconAuto_N = new BitmapImage(new Uri(dir + @"mode_icons\auto_n.png", UriKind.RelativeOrAbsolute)),
				ModeIconAuto_D = new BitmapImage(new Uri(dir + @"mode_icons\auto_d.png", UriKind.RelativeOrAbsolute));
			// group
			public static BitmapImage
				GroupIconGame_N = new BitmapImage(new Uri(dir + @"group_icons\game_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconGame_D = new BitmapImage(new Uri(dir + @"group_icons\game_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconMedia_N = new BitmapImage(new Uri(dir + @"group_icons\media stream_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconMedia_D = new BitmapImage(new Uri(dir + @"group_icons\media stream_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconFile_N = new BitmapImage(new Uri(dir + @"group_icons\file transfer_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconFile_D = new BitmapImage(new Uri(dir + @"group_icons\file transfer_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconUser_N = new BitmapImage(new Uri(dir + @"group_icons\user define_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconUser_D = new BitmapImage(new Uri(dir + @"group_icons\user define_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconLive_N = new BitmapImage(new Uri(dir + @"group_icons\live stream_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconLive_D = new BitmapImage(new Uri(dir + @"group_icons\live stream_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconOthers_N = new BitmapImage(new Uri(dir + @"group_icons\others_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconOthers_D = new BitmapImage(new Uri(dir + @"group_icons\others_d.png", UriKind.RelativeOrAbsolute)),
				GroupIconWeb_N = new BitmapImage(new Uri(dir + @"group_icons\web_n.png", UriKind.RelativeOrAbsolute)),
				GroupIconWeb_D = new BitmapImage(new Uri(dir + @"group_icons\web_d.png", UriKind.RelativeOrAbsolute));
			// sort
			public static BitmapImage
				SortIconName_N = new BitmapImage(new Uri(dir + @"small_tab\name_n.png", UriKind.RelativeOrAbsolute)),
				SortIconName_D = new BitmapImage(new Uri(dir + @"small_tab\name_d.png", UriKind.RelativeOrAbsolute)),
				SortIconPriority_N = new BitmapImage(new Uri(dir + @"small_tab\priority_n.png", UriKind.RelativeOrAbsolute)),
				SortIconPriority_D = new BitmapImage(new Uri(dir + @"small_tab\priority_d.png", UriKind.RelativeOrAbsolute)),
				SortIconDownload_N = new BitmapImage(new Uri(dir + @"small_tab\download_n.png", UriKind.RelativeOrAbsolute)),
				SortIconDownload_D = new BitmapImage(new Uri(dir + @"small_tab\download_d.png", UriKind.RelativeOrAbsolute)),
				SortIconUpload_N = new BitmapImage(new Uri(dir + @"small_tab\upload_n.png", UriKind.RelativeOrAbsolute)),
				SortIconUpload_D = new BitmapImage(new Uri(dir + @"small_tab\upload_d.png", UriKind.RelativeOrAbsolute));
			// speed
			public static BitmapImage
				Speed_N = new BitmapImage(new Uri(dir + @"btn_speed\speed_n.png", UriKind.RelativeOrAbsolute)),
				Speed_D = new BitmapImage(new Uri(dir + @"btn_speed\speed_d.png", UriKind.RelativeOrAbsolute)),
				Stop_N = new BitmapImage(new Uri(dir + @"btn_stop\stop_n.png", UriKind.RelativeOrAbsolute)),
				Stop_D = new BitmapImage(new Uri(dir + @"btn_stop\stop_d.png", UriKind.RelativeOrAbsolute));
		}
		
		/// <summary>
		/// Holds only the discover pair, which comes from its own folder.
		/// </summary>
		public class RoG
		{
			/// <summary>
			/// The same declaration-order rule as the other dir fields applies here.
			/// </summary>
			static string dir = ATWin.ExeDir + @"\Images\component\rogfirst\discover\";
			public static BitmapImage
				Discover_N = new BitmapImage(new Uri(dir + @"discover_n.png", UriKind.RelativeOrAbsolute)),
				Discover_D = new BitmapImage(new Uri(dir + @"discover_d.png", UriKind.RelativeOrAbsolute));
		}
	}
}
