/*
 * Keeps a queue of video file paths, added by an open-file dialog or by drag-and-drop, and hands
 * the whole queue to a modal ConvertProcess window for one of ten target resolutions. _workspace
 * holds the full paths and listViewFiles shows the matching file names at the same indices, so
 * every add and remove changes both lists together. When the window loads, ReadSettings,
 * LoadVideoExtension and LoadLanguage run in that order, using the registry helper for stored
 * values and folder paths. LoadLanguage fills the tooltips, the hint text and the two error
 * messages from a per-language XML file, and it runs again when the Settings dialog closes with a
 * different language. After a conversion, the files reported as done are removed from the front of
 * both lists, and the hint text shows only while the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using System.Xml;

namespace ConverterProject
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Full paths of the queued files, in the same order as the names in listViewFiles.Items.
        /// The whole list is passed to ConvertProcess, and only finished files are removed from its
        /// front afterwards.
        /// </summary>
        List<string> _workspace = new List<string>();
        /// <summary>
        /// Extensions that drag-and-drop accepts. LoadVideoExtension fills it once in
        /// Window_Loaded, so IsVideoFile matches nothing before that. The open-file dialog uses its
        /// own filter string with the same 13 extensions.
        /// </summary>
        List<string> _videoExtension = new List<string>();
        /// <summary>
        /// Registry helper. Read returns a stored value by name, GetMyDocs gives the fallback
        /// output folder, and GetMyAppData gives the base folder for language and help files. The
        /// result of GetMyAppData is joined directly to "lang/" and "help", and no separator is
        /// added in this class.
        /// </summary>
        RegistryTools _reg = new RegistryTools();
        /// <summary>
        /// Name of the current language. It becomes the XML file name under lang/ and part of the
        /// help file name. ReadSettings sets it, and imgsettings_MouseLeftButtonUp changes it after
        /// the Settings dialog closes.
        /// </summary>
        string _language = string.Empty;
        /// <summary>
        /// Localized messages. Index 0 is shown when conversion is requested with an empty queue,
        /// and index 1 follows the path of a duplicate file. Both keep their initial values until a
        /// language file loads successfully.
        /// </summary>
        string[] _errorMessage = {"",""};
        /// <summary>
        /// Starts the separate updater at every launch. The last argument is the AutoUpdate
        /// registry value in lower case. If reading or converting it throws, "true" is passed
        /// instead. If UpdateApp.exe cannot be started, the window opens without it.
        /// </summary>
        public MainWindow()
        {
            // InitializeComponent has to run first so that the named controls exist. Process.Start
            // does not wait for the updater, so the window keeps opening while the updater runs.
            InitializeComponent();
            try
            {
                System.Diagnostics.Process.Start("UpdateApp.exe", "\"Android Video Converter Box\" \"284\" \"1.7.0\" " + _reg.Read("AutoUpdate").ToString().ToLower());
            }
            catch (Exception)
            {
                // This second attempt runs whenever the first one threw, whether Read or
                // Process.Start caused it. So when the updater executable is missing, starting it
                // is tried twice before giving up.
                try
                {
                    System.Diagnostics.Process.Start("UpdateApp.exe", "\"Android Video Converter Box\" \"284\" \"1.7.0\" true");
                }
                catch (Exception)
                {
                    // Without UpdateApp.exe the program starts with no update check.
                }
            }
        }


        #region imageHighlighted

        /// <summary>
        /// Every hover pair in this region follows one pattern. A PngBitmapDecoder loads a PNG from
        /// the application's resources through a pack URI, and its first frame becomes the image
        /// control's Source. MouseEnter shows the "on" picture and MouseLeave shows the "off"
        /// picture. A new decoder is created on every mouse event.
        /// </summary>
        private void imgvideo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgvideo.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/add-video-on-300x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgvideo_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgvideo.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/add-video-off-300x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgsettings_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgsettings.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/settings-on-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgsettings_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgsettings.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/settings-off-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgHelp_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgHelp.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/help-on-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgHelp_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgHelp.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/help-off-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgAbout_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgAbout.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/contact-us-on-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgAbout_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgAbout.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/contact-us-off-150x150.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// The four social-link images use the same on/off swap. Their pictures are 100x100, while
        /// the toolbar images are 150x150 or 300x150.
        /// </summary>
        private void imgFacebook_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgFacebook.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/facebook-100x100-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgFacebook_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgFacebook.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/facebook-100x100-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgGoogle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgGoogle.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/google-plus-100x100-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgGoogle_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgGoogle.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/google-plus-100x100-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgTwitter.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/twitter-100x100-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgTwitter.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/twitter-100x100-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgYoutube.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/youtube-100x100-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgYoutube.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/youtube-100x100-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// The resolution buttons use the same swap, and the PNG names carry the resolution. The
        /// matching click handlers further down start the conversion.
        /// </summary>
        private void to1280x800_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to1280x800.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/1280x800-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to1280x800_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to1280x800.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/1280x800-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to1280x720_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to1280x720.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/1280x720-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to1280x720_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to1280x720.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/1280x720-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to960x540_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to960x540.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/960x540-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to960x540_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to960x540.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/960x540-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to854x480_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to854x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/854x480-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to854x480_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to854x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/854x480-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to800x480_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to800x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/800x480-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to800x480_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to800x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/800x480-off.png",
                UriKind.RelativeOrAbsolute),
                  BitmapCreateOptions.PreservePixelFormat,
                  BitmapCacheOption.Default).Frames[0];
        }

        private void to720x480_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to720x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/720x480-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to720x480_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to720x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/720x480-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to640x480_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to640x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/640x480-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to640x480_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to640x480.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/640x480-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to480x320_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to480x320.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/480x320-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to480x320_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to480x320.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/480x320-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to400x240_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to400x240.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/400x240-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to400x240_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to400x240.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/400x240-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to320x240_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to320x240.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/320x240-on.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }

        private void to320x240_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            to320x240.Source = new PngBitmapDecoder(new Uri("pack://application:,,,/Android Video Converter Box;component/images/320x240-off.png",
                UriKind.RelativeOrAbsolute),
                   BitmapCreateOptions.PreservePixelFormat,
                   BitmapCacheOption.Default).Frames[0];
        }
        
        #endregion

        /// <summary>
        /// On a left-button release, each resolution button passes the AndroidDevice member whose
        /// name holds the same size. The rest of the flow is shared in StartConvertProcess.
        /// </summary>
        private void to1280x800_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android1280x800);

        }

        private void to1280x720_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android1280x720);
        }

        private void to960x540_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android960x540);
        }

        private void to854x480_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android854x480);
        }

        private void to800x480_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android800x480);
        }

        private void to720x480_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android720x480);
        }

        private void to640x480_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android640x480);
        }

        private void to480x320_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android480x320);
        }

        private void to400x240_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android400x240);
        }

        private void to320x240_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartConvertProcess(AndroidDevice.android320x240);
        }

        /// <summary>
        /// Removes the selected queue entry from both lists. _workspace goes first, while
        /// SelectedIndex still points at the entry. Removing the item from Items changes the
        /// selection, so reversing the two lines would read a different index for the second
        /// removal.
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _workspace.RemoveAt(listViewFiles.SelectedIndex);
            listViewFiles.Items.RemoveAt(listViewFiles.SelectedIndex);
            // The hint text is hidden while the list has entries and visible when it is empty.
            // Every method that changes the queue repeats this same check.
            if (listViewFiles.Items.Count>0)
            {
                tbInformation.Visibility = Visibility.Hidden;
            }
            else
            {
                tbInformation.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The Settings dialog is modal, so the language is read from the registry only after it
        /// closes. A failed read counts as "english". Texts are reloaded only when the name differs
        /// from _language, so closing the dialog without changing the language does not read the
        /// language file again.
        /// </summary>
        private void imgsettings_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string language = string.Empty;
            Settings settings = new Settings();
            settings.ShowDialog();
            try
            {
                language = _reg.Read("Language").ToString();
            }
            catch (Exception)
            {
                language = "english";
            }
            if (_language != language)
            {
                // _language is updated before LoadLanguage runs. If the file then fails to load,
                // the old texts stay on screen, but _language and the help file choice already use
                // the new name.
                _language = language;
                LoadLanguage(_language);
            }
        }

        private void imgAbout_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ContactUS opens modally, and nothing is read back from it.
            ContactUS contactUS = new ContactUS();
            contactUS.ShowDialog();
        }

        /// <summary>
        /// Multiple selection is allowed, and each chosen path goes through AddFileToList on its
        /// own. A duplicate shows its own message and does not stop the rest from being added.
        /// Paths from this dialog are not checked by IsVideoFile; only the filter limits them.
        /// </summary>
        private void imgvideo_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // The filter lists the same 13 extensions as LoadVideoExtension, so files the dialog
            // offers and files a drop accepts match. A change to one list should be mirrored in
            // the other.
            openFileDialog.Filter = "Video Files|*.3g2;*.3gp;*.asf;*.asx;*.avi;*.flv;*.mov;*.mp4;*.mpg;*.rm;*.vob;*.swf;*.wmv;";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == true)
            {
                foreach (string fileName in openFileDialog.FileNames)
                {  
                    AddFileToList(fileName);
                }
            }
        }

        /// <summary>
        /// The URL is opened through the shell's default handler. If that throws, "iexplore" is
        /// started with the same URL. If that throws too, nothing opens.
        /// </summary>
        private void imgFacebook_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.facebook.com/pages/Example-Page/000000000000000");
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "http://www.facebook.com/pages/Example-Page/000000000000000"));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Uses the same two-step open as imgFacebook_MouseLeftButtonUp with a different page: the
        /// shell default first, then "iexplore", and silence if both throw.
        /// </summary>
        private void imgGoogle_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://plus.google.com/000000000000000000000");
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "https://plus.google.com/000000000000000000000"));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same two-step open as the handler above, for another page.
        /// </summary>
        private void imgTwitter_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://twitter.com/#!/example_account");
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "https://twitter.com/#!/example_account"));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same two-step open again; it ends without any message if neither start works.
        /// </summary>
        private void imgYoutube_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.youtube.com/user/ExampleChannel");
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "http://www.youtube.com/user/ExampleChannel"));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// An empty queue shows _errorMessage[0] and nothing else happens. Otherwise the main
        /// window is minimized, ConvertProcess runs modally with the full queue and the chosen
        /// device, and the window returns to Normal. A window that was maximized before therefore
        /// comes back at normal size.
        /// </summary>
        private void StartConvertProcess(AndroidDevice androidDevice)
        {
            if (_workspace.Count > 0)
            {
                this.WindowState = System.Windows.WindowState.Minimized;
                ConvertProcess convertProcess = new ConvertProcess(_workspace, androidDevice);
                // ShowDialog blocks until the conversion window closes. So currentIndex is read
                // only after conversion ends or is stopped, and RemoveDoneFiles uses it as the
                // number of finished files at the front of the queue.
                convertProcess.ShowDialog();
                RemoveDoneFiles(convertProcess.currentIndex);
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                MessageBox.Show(_errorMessage[0], "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
           
        }

        /// <summary>
        /// Drops the first nrFilesDone entries from both lists, and zero or less leaves both
        /// unchanged. When the count equals the queue length, both lists are cleared in one call.
        /// Example: with 5 queued and 3 done, the loop runs three times and the last two files
        /// stay, still in order.
        /// </summary>
        private void RemoveDoneFiles(int nrFilesDone)
        {
            if (nrFilesDone>0)
            {
                if (nrFilesDone == _workspace.Count)
                {
                    listViewFiles.Items.Clear();
                    _workspace.Clear();
                }
                else
                {
                    for (int i = 0; i < nrFilesDone; i++)
                    {
                        // Each RemoveAt(0) shifts the remaining entries down by one, so every pass
                        // removes the next oldest file. Both lists stay aligned because they lose
                        // the same index together.
                        listViewFiles.Items.RemoveAt(0);
                        _workspace.RemoveAt(0);
                    }
                }
            }

            if (listViewFiles.Items.Count > 0)
            {
                tbInformation.Visibility = Visibility.Hidden;
            }
            else
            {
                tbInformation.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A path is added only when no identical path is already queued. The list shows just the
        /// file name from Path.GetFileName, so files with the same name in different folders look
        /// the same on screen but are separate entries.
        /// </summary>
        private void AddFileToList(string filePath)
        {
            if (!VerifyIfExists(filePath))
            {
                listViewFiles.Items.Add(System.IO.Path.GetFileName(filePath));
                _workspace.Add(filePath);
            }
            else
            {
                // The message is the full path, a newline, then the localized duplicate text.
                MessageBox.Show(filePath + "\n " + _errorMessage[1], "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            if (listViewFiles.Items.Count > 0)
            {
                tbInformation.Visibility = Visibility.Hidden;
            }
            else
            {
                tbInformation.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A linear scan using the string == operator, which compares ordinally and with case. It
        /// returns true on the first exact match, so the same file written with different letter
        /// case counts as new.
        /// </summary>
        private bool VerifyIfExists(string filePath)
        {
            foreach (string item in _workspace)
            {
                if (item == filePath)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the entries without clearing the list first. It is called once, from Window_Loaded,
        /// before any drop can be checked.
        /// </summary>
        private void LoadVideoExtension()
        {
            _videoExtension.Add(".3g2");
            _videoExtension.Add(".3gp");
            _videoExtension.Add(".asf");
            _videoExtension.Add(".asx");
            _videoExtension.Add(".avi");
            _videoExtension.Add(".flv");
            _videoExtension.Add(".mov");
            _videoExtension.Add(".mp4");
            _videoExtension.Add(".mpg");
            _videoExtension.Add(".rm");
            _videoExtension.Add(".vob");
            _videoExtension.Add(".swf");
            _videoExtension.Add(".wmv");

        }

        /// <summary>
        /// Path.GetExtension keeps the leading dot, and the comparison ignores case. For example,
        /// "clip.MP4" gives ".MP4", which matches ".mp4" and returns true. A path with no extension
        /// matches no entry and returns false.
        /// </summary>
        private bool IsVideoFile(string filePath)
        {
            foreach (string extension in _videoExtension)
            {
                if (string.Equals(extension, System.IO.Path.GetExtension(filePath), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only file drops are handled. Other dropped data leaves the queue unchanged, but the hint
        /// visibility is still refreshed at the end.
        /// </summary>
        private void listViewFiles_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {


                // Note that you can have more than one file.
                string[] files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop, true);

                // With autoconvert true, GetData returns the dropped paths as a string array.
                // Paths that fail IsVideoFile are skipped with no message, while duplicates that
                // pass still get the duplicate message from AddFileToList.
                foreach (string file in files)
                {
                    if (IsVideoFile(file))
                    {
                        AddFileToList(file);
                    }
                }
            }

            if (listViewFiles.Items.Count > 0)
            {
                tbInformation.Visibility = Visibility.Hidden;
            }
            else
            {
                tbInformation.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Order matters. ReadSettings sets _language before LoadLanguage uses it, and
        /// LoadVideoExtension fills the drop filter before the user can drop anything. DeviceInfo
        /// is then shown modally unless ShowInfo converts to false.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ReadSettings();
            LoadVideoExtension();
            LoadLanguage(_language);
            bool showInfo = true;
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case. For any other
                // text, or a failed read, the catch below keeps showInfo true, so the dialog
                // appears.
                showInfo = System.Convert.ToBoolean(_reg.Read("ShowInfo").ToString());
            }
            catch (Exception)
            {
                showInfo = true;
            }
            if (showInfo)
            {
                DeviceInfo deviceInfo = new DeviceInfo();
                deviceInfo.ShowDialog();
            }

        }

        /// <summary>
        /// Sets _language, with "english" as the fallback, and makes sure the output folder exists.
        /// Directory.CreateDirectory also creates any missing parent folders. The SaveTo path
        /// itself is not stored in this class.
        /// </summary>
        private void ReadSettings()
        {
            try
            {
                _language = _reg.Read("Language").ToString();
            }
            catch (Exception)
            {
                _language = "english";
            }
            string saveTo = string.Empty;
            try
            {
                saveTo = _reg.Read("SaveTo").ToString();
            }
            catch (Exception)
            {
                // The folder from GetMyDocs is used only when reading SaveTo throws. An existing
                // but empty or invalid stored value still goes to Directory.Exists and
                // CreateDirectory unchanged.
                saveTo = _reg.GetMyDocs();
            }

            if (!Directory.Exists(saveTo))
            {
                Directory.CreateDirectory(saveTo);
            }
        }

        /// <summary>
        /// The file path is GetMyAppData() + "lang/" + language + ".xml", so "english" gives
        /// lang/english.xml under that folder. With XmlResolver set to null, loading does not
        /// resolve external resources such as DTDs or external entities.
        /// </summary>
        private void LoadLanguage(string language)
        {
            XmlDocument xmlLang = new XmlDocument();
            xmlLang.XmlResolver = null;
            try
            {
                xmlLang.Load(_reg.GetMyAppData()+"lang/" + language + ".xml");
            }
            catch (Exception)
            {
                // If the normal load throws, the file is read again as ISO-8859-1 text and parsed
                // from that string. If this also fails, the current texts stay.
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("iso-8859-1");
                    using (StreamReader streamReader = new StreamReader(_reg.GetMyAppData()+"lang/" + language + ".xml", enc))
                    {
                        string data = streamReader.ReadToEnd();
                        xmlLang.LoadXml(data);
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
            // Each GetElementsByTagName lookup searches the whole document and takes InnerText
            // from the first match, ignoring any later elements with the same tag. The tag names
            // must match the XML exactly, letter case included.
            XmlNodeList xmlNodeList = xmlLang.GetElementsByTagName("gbWorkSpace");
            this.gbWorkSpace.Header = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("gbWatch");
            this.gbWatch.Header = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("gbFormat");
            this.gbFormat.Header = xmlNodeList[0].InnerText;

            // One "convertto" text starts every resolution tooltip. The device list after the
            // colon is fixed in code and is not translated.
            xmlNodeList = xmlLang.GetElementsByTagName("convertto");
            to1280x720.ToolTip = xmlNodeList[0].InnerText + ": Samsung galaxy nexus";
            to1280x800.ToolTip = xmlNodeList[0].InnerText + ": Samsung note, motorola xoom";
            to320x240.ToolTip = xmlNodeList[0].InnerText + ": HTC Tattoo/Wildfire, Sony Xperia X10 mini, LG Vortex, Motorola FlipOut, Huawei U8150";
            to400x240.ToolTip = xmlNodeList[0].InnerText + ": Samsung Intercept / SPH-M910 / Galaxy 3";
            to480x320.ToolTip = xmlNodeList[0].InnerText + ": HTC Legend/Samsung Galaxy Prevail,Ace/Motorola XPRT,Titanium,Backflip(Cliq,i), Droid Pro,Sony Ericsson Live with Walkman/Acer beTouch/LG Enlighten,Optimus M/Lenovo LePhone A1,Lenovo A60,P70,A500";
            to640x480.ToolTip = xmlNodeList[0].InnerText + ": Motorola Droid 3,1 / MileStone";
            to720x480.ToolTip = xmlNodeList[0].InnerText + ": Star A3/HD7/Hero H7300/ZTE Libra/B63M";
            to800x480.ToolTip = xmlNodeList[0].InnerText + ": Samsung Galaxy S/Lenovo LePhone S2/Acer Stream,Liquid,HTC Desire S/Google Nexus One,S/Motorola Triumph, Droid 2 Global,LG Optimus 2X, Marquee/Huawei U9000, U8800+/Dell Streak,Motorola Droid 3,1 / MileStone,Star A3/HD7/Hero H7300/ZTE Libra/B63M";
            to854x480.ToolTip = xmlNodeList[0].InnerText + ": Huawei Honor/Motorola Droid 2 Global/Sony Ericsson Xperia Arc S,neo V/Xiaomi MI-ONE,M1,Motorola Droid 3,1 / MileStone";
            to960x540.ToolTip = xmlNodeList[0].InnerText + ": HTC Sensation 4G/Motorola Atrix 4G,2,Electrify,Droid 4,3,RAZR,MAXX,Bionic,X2,Photon 4G";

            // The toolbar image tooltips come from their own tags. The settings image reads the
            // tag "settings", not its control name.
            xmlNodeList = xmlLang.GetElementsByTagName("imgvideo");
            imgvideo.ToolTip = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("settings");
            imgsettings.ToolTip = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("imgHelp");
            imgHelp.ToolTip = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("imgAbout");
            imgAbout.ToolTip = xmlNodeList[0].InnerText;

            // These texts fill _errorMessage. StartConvertProcess uses index 0 and AddFileToList
            // uses index 1. The second tag is read with exactly the spelling shown, so the XML
            // must match it.
            xmlNodeList = xmlLang.GetElementsByTagName("AddMessageError");
             _errorMessage[0] = xmlNodeList[0].InnerText;

            xmlNodeList = xmlLang.GetElementsByTagName("ExistsMEssage");
            _errorMessage[1] = xmlNodeList[0].InnerText;


            // The hint text is built from four tags, with a blank line between parts. The first
            // assignment replaces the old text and the next three append, so loading another
            // language does not stack old text.
            xmlNodeList = xmlLang.GetElementsByTagName("tbHowToL1");
            this.tbInformation.Text = xmlNodeList[0].InnerText + System.Environment.NewLine + System.Environment.NewLine;

            xmlNodeList = xmlLang.GetElementsByTagName("tbHowToL2");
            this.tbInformation.Text += xmlNodeList[0].InnerText + System.Environment.NewLine + System.Environment.NewLine;

            xmlNodeList = xmlLang.GetElementsByTagName("tbHowToL3");
            this.tbInformation.Text += xmlNodeList[0].InnerText + System.Environment.NewLine + System.Environment.NewLine;

            xmlNodeList = xmlLang.GetElementsByTagName("tbHowToL4");
            this.tbInformation.Text += xmlNodeList[0].InnerText;
        }

        /// <summary>
        /// English uses help.chm, and any other language uses help_ followed by the language name
        /// and .chm. For example, "german" gives help_german.chm in the app data folder. The check
        /// is case-sensitive, so a stored "English" takes the second branch.
        /// </summary>
        private void imgHelp_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_language == "english")
            {
                try
                {
                    // Process.Start opens the file through its shell association. If the start
                    // throws for any reason, the same fixed English message appears, whatever the
                    // current language.
                    System.Diagnostics.Process.Start(_reg.GetMyAppData() + "help.chm");
                }
                catch (Exception)
                {
                    MessageBox.Show("File not found!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                try
                {
                    System.Diagnostics.Process.Start(_reg.GetMyAppData() + "help_" + _language + ".chm");
                }
                catch (Exception)
                {
                    MessageBox.Show("File not found!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
             
            }
            
        }
    }
}
