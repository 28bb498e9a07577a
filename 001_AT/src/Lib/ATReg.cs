using Microsoft.Win32;

namespace AT.Lib
{
    public class ATReg
    {
        private string root_path;

        public ATReg(string root_path)
        {
            this.root_path = root_path;
        }

        public void Set(string key, string val)
        {         
            // root_path must be a full key path beginning with a root hive name, as
            // Registry.SetValue requires.
            Registry.SetValue(this.root_path, key, val);
        }

        public void Set(string key, int val)
        {
            Registry.SetValue(this.root_path, key, val);
        }

        public string Get(string key, string default_val = null)
        {         
            // The cast throws if the stored value is not a string. A key that does not exist yet
            // gives null, so the default is returned.
            return (string) Registry.GetValue(this.root_path, key, default_val) ?? default_val;
        }

        public int Get(string key, int default_val = -1)
        {
            // The cast throws if the value exists but is not a DWORD, for example when it was
            // written as a string. A key that does not exist yet gives null, so the default is
            // returned.
            return (int)(Registry.GetValue(this.root_path, key, default_val) ?? default_val);
        }
    }

}
