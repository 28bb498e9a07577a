/*
 * A window that checks for a newer program version and installs it. The constructor shows the
 * current assembly version and runs GFRDB.CheckUpdate on a pool thread; a newer version, compared
 * numerically by ConvertVersion, reveals the Update button. Update downloads the zip into the temp
 * folder, blocking its pool thread until WebClient reports completion, then unpacks it into a
 * fresh folder, deletes the zip, starts the installer program with its arguments and shuts the
 * application down. From how it is used, update_info holds the version at [0], the download URL at
 * [1], the program path at [2] and its arguments at [3]. Work off the UI thread updates controls
 * only through the Dispatcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AT.Lib;
using Ionic.Zip;

namespace TordaRix.Pages
{
    /// <summary>
    /// UpdateWindow.xaml 的互動邏輯
    /// </summary>
    public partial class UpdateWindow : Window
    {
        private string[] update_info;
        private string current_ver;
        private string latest_ver;
        private string temp_dir = ATWin.TempDir;
        /// <summary>
        /// Both paths are joined to ATWin.TempDir by plain concatenation.
        /// </summary>
        private string dest_zip = ATWin.TempDir + "~installer.zip";
        private string unzip_dir = ATWin.TempDir + "~installer\\";
        /// <summary>
        /// Set by HandleDownloadCompleteAsync before it wakes DownloadFile, so the update task can
        /// read it once DownloadFile returns.
        /// </summary>
        private Exception download_error;

        public UpdateWindow()
        {
            InitializeComponent();
            current_ver = System.Reflection.Assembly.GetExecutingAssembly()?.GetName()?.Version.ToString();
            tb_current_ver.Text += " " + current_ver;

            StartSpinner();

            // The check runs on a pool thread, so the window can show while it is in progress.
            Task.Run(async () => { await this.CheckUpdateAsync(); });
        }

        private void btnCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            (App.Current as App).notifyicon.item_updates.Enabled = true;
            Close();
        }

        private void btnUpdate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The window's own Visibility is Visible while it is shown, so this reveals the
            // progress panel.
            sp_progress.Visibility = Visibility;
            tb_status.Text = Application.Current.Resources["_s_updates_downloading"] as string;

            var uri = new Uri(update_info[1]);
            btnUpdate.IsEnabled = false;
            Task.Run(async () =>
            {
                // Blocks this pool thread until the download completes or fails.
                this.DownloadFile(uri, dest_zip);
                try
                {
                    // A failed or broken-off download is not unpacked.
                    if (download_error != null)
                    {
                        throw download_error;
                    }
                    this.Dispatcher.Invoke(() =>
                    {
                        pb_download.Value = 0;
                        tb_status.Text = Application.Current.Resources["_s_updates_decompressing"] as string;
                    });

                    try
                    {
                        // The old folder is deleted so files from an earlier extraction don't mix
                        // in; a failed delete is ignored.
                        if (System.IO.Directory.Exists(unzip_dir))
                        {
                            System.IO.Directory.Delete(unzip_dir, true);
                        }
                    }
                    catch { }

                    using (var archive = new ZipFile(dest_zip))
                    {
                        archive.ExtractProgress += Archive_ExtractProgressAsync;
                        archive.ExtractAll(unzip_dir);
                    }

                    try
                    {
                        if (System.IO.File.Exists(dest_zip))
                        {
                            System.IO.File.Delete(dest_zip);
                            dest_zip = null;
                        }
                    }
                    catch { }

                    this.Dispatcher.Invoke(() =>
                    {
                        tb_status.Text = Application.Current.Resources["_s_updates_executing"] as string;
                    });

                    // The installer starts only if TordaRixV.bat was unpacked, and the application
                    // shuts down right after starting it.
                    if (System.IO.File.Exists(unzip_dir + "TordaRixV.bat"))
                    {
                        // The program is taken by its file name alone, so it is one unpacked here.
                        ATProcess.Execute(string.Format("{0}{1}", unzip_dir, System.IO.Path.GetFileName(update_info[2])), update_info[3]);
                        this.Dispatcher.Invoke(() =>
                        {
                            Application.Current.Shutdown();
                        });
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            btnUpdate.Visibility = Visibility.Collapsed;
                            tb_info.Text = "Error to install!";
                        });
                    }
                }
                catch
                {
                    // The failure is shown, and the button allows another try.
                    this.Dispatcher.Invoke(() =>
                    {
                        btnUpdate.IsEnabled = true;
                        tb_info.Text = "Error to install!";
                    });
                }

            });
        }

        /// <summary>
        /// Shows the percentage: 512 of 2048 bytes gives 25. An event with a zero total is skipped,
        /// which avoids dividing by zero.
        /// </summary>
        private async void Archive_ExtractProgressAsync(object sender, ExtractProgressEventArgs e)
        {
            await this.Dispatcher.InvokeAsync(() =>
            {
                if (e.TotalBytesToTransfer > 0)
                {
                    pb_download.Value = e.BytesTransferred / (double)e.TotalBytesToTransfer * 100;
                }
            });
        }

        private void StartSpinner()
        {
            Spinner.Visibility = Visibility.Visible;
            (FindResource("RotateSpinner") as Storyboard).Begin(this, true);
        }
        private void StopSpinner()
        {
            Spinner.Visibility = Visibility.Hidden;
            (FindResource("RotateSpinner") as Storyboard).Stop(this);
        }

        private async Task CheckUpdateAsync()
        {
            update_info = GFRDB.CheckUpdate();

            await this.Dispatcher.InvokeAsync(() =>
            {
                StopSpinner();
            });

            await this.Dispatcher.InvokeAsync(() =>
            {
                // A null result from CheckUpdate is shown as already up to date.
                if (update_info == null)
                {
                    tb_info.Text = Application.Current.Resources["_s_updates_newest"] as string;
                }
                else
                {
                    latest_ver = update_info[0];
                    if (ConvertVersion(latest_ver) > ConvertVersion(current_ver))
                    {
                        tb_latest_ver.Visibility = Visibility.Visible;
                        tb_latest_ver.Text += " " + latest_ver;
                        btnUpdate.Visibility = Visibility;
                        tb_info.Text = Application.Current.Resources["_s_updates_available"] as string;
                    }
                    else 
                    {
                        tb_info.Text = Application.Current.Resources["_s_updates_newest"] as string;
                    }
                }
            });
        }

        private static UInt64 ConvertVersion(string ver)
        {
            UInt64 ret = 0;
            string[] parts = ver.Trim().Split('.');
            var count = parts.Count();
            if (count <= 0)
            {
                return 0;
            }
            for (int i=0; i<count; i++)
            {
                UInt64 part = 0;
                if (UInt64.TryParse(parts[i], out part))
                {
                    ret = ret + ((UInt64)Math.Pow(10, (count - i - 1) * 3)) * part;
                }
            }

            return ret;
        }

        /// <summary>
        /// Waits for the download to finish. Monitor.Wait releases the lock, so the completion
        /// handler can take it and pulse. Because the lock is held until Wait starts, the pulse
        /// can't come too early. This must not run on the UI thread, whose blocked dispatcher would
        /// never deliver the completion event.
        /// </summary>
        public void DownloadFile(Uri uri, string destination)
        {
            using (var client = new WebClient())
            {
                client.DownloadProgressChanged += HandleDownloadProgressAsync;
                client.DownloadFileCompleted += HandleDownloadCompleteAsync;

                var syncObject = new Object();
                lock (syncObject)
                {
                    client.DownloadFileAsync(uri, destination, syncObject);
                    Monitor.Wait(syncObject);
                }
            }
        }
        /// <summary>
        /// The error is stored before the pulse, so the waiting thread sees it as soon as it wakes.
        /// </summary>
        public void HandleDownloadCompleteAsync(object sender, AsyncCompletedEventArgs e)
        {
            download_error = e.Error;
            lock (e.UserState)
            {
                Monitor.Pulse(e.UserState);
            }
        }

        /// <summary>
        /// ProgressPercentage runs from 0 to 100, the same scale the extraction progress uses for
        /// the bar.
        /// </summary>
        public async void HandleDownloadProgressAsync(object sender, DownloadProgressChangedEventArgs e)
        {
            await this.Dispatcher.InvokeAsync(() =>
            {
                pb_download.Value = e.ProgressPercentage;
            });
        }
    }
}
