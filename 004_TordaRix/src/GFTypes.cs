/*
 * Declares shared callback signatures for button activation and clicks, switch changes,
 * file-watcher events and network changes, plus a small data struct and enums for dock corners and
 * network filter kinds.
 */
using System.IO;

namespace TordaRix
{
    public delegate void CB_BUTTON_ACTIVE(GFButton button, bool active);
    public delegate void CB_BUTTON_CLICK(GFButton button);
    public delegate bool CB_SWITCH_CHANGE(GFSwitch button, bool active);
    public delegate void FileWatcherCallback(string path, WatcherChangeTypes type);
    public delegate void NetworkChangedCallback();

    public struct GFMemFileData
    {
        public double total;
        public int title;
        public float author;
    }

    public enum GF_DOCK_STYLES
    {
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,
    }

    public enum GF_NETWORK_FILTER_TYPE
    {
        ALL,
        GATEWAY,
        UP,
        UP_DOWN,
    }
}
