/*
 * Converts a queue of items one at a time in a progress window, then lets the user close it or
 * open the output folder. The two-argument constructor stores the queue and device and maps the
 * device to a ConversionFormat. Window_Loaded then reads the registry, applies the language file
 * and starts the first item. Each item gets a new converter from MakeConverter, whose events are
 * marshalled onto the window's dispatcher. converter_Finished advances currentIndex and starts the
 * next item, so the queue runs as a chain of Finished events. isDone and the converter field are
 * shared with the closing logic, which asks before cancelling a running conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ConverterProject.ConverterTools;
using System.Xml;


namespace ConverterProject
{
    /// <summary>
    /// Логика взаимодействия для ConvertProcess.xaml
    /// </summary>
    public partial class ConvertProcess : Window
    {
        /// <summary>
        /// Items handed to MakeConverter in order; currentIndex points at the one now running, and
        /// Count marks the end of the queue.
        /// </summary>
        private List<string> _workspace = new List<string>();
        private AndroidDevice _format;
        private RegistryTools _reg = new RegistryTools();

        /// <summary>
        /// Holds only the current item's converter; converter_Finished disposes it and StartConvert
        /// replaces it.
        /// </summary>
        private IVideoConverter converter;
        private ConversionFormat conversionFormat;
        /// <summary>
        /// False while an item is converting and set true only after the last item finishes;
        /// closing reads it to decide whether to ask.
        /// </summary>
        private bool isDone;
        public int currentIndex;
        /// <summary>
        /// Index 0 is the button text once all items are done. Index 1 is the text while converting
        /// and, with a question mark, the title of the cancel prompt. Both stay empty if the
        /// language file cannot be read.
        /// </summary>
        private string[] btnCloseText = new string[2] { "", "" };
        private string lbConvertText = String.Empty;
        private string _cancelMessage = String.Empty;
        private string _language = String.Empty;
        /// <summary>
        /// Save folder from the SaveTo setting; it is shown as the tooltip of lbFolder and opened
        /// when lbFolder is clicked.
        /// </summary>
        private string path = String.Empty;

        public ConvertProcess()
        {
            InitializeComponent();
        }
        public ConvertProcess(List<string> workspace, AndroidDevice format)
        {
            _workspace = workspace;
            _format = format;
            InitializeComponent();
            // Needs _format to be set first, since GetConversionFormat reads it.
            conversionFormat = GetConversionFormat();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void CloseWindow()
        {
            if (!isDone)
            {
                MessageBoxResult res = MessageBox.Show(_cancelMessage, btnCloseText[1] + "?", MessageBoxButton.YesNo);
                if (res == MessageBoxResult.Yes)
                {
                    converter.Cancel();
                    Close();
                }
            }
            else
                Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: ReadSettings supplies _language, and LoadLanguage fills lbConvertText
            // and btnCloseText, which StartConvert puts on screen.
            ReadSettings();
            WindowState = System.Windows.WindowState.Normal;
            this.Focus();
            LoadLanguage(_language);
            StartConvert();
        }

        private void ReadSettings()
        {
            try
            {
                // Read returns null when the settings key or value is missing, so ToString throws
                // and the catch falls back to english; the same pattern gives SaveTo its Documents
                // default.
                _language = _reg.Read("Language").ToString();
            }
            catch (Exception)
            {
                _language = "english";
            }
            try
            {
                path = _reg.Read("SaveTo").ToString();
            }
            catch (Exception)
            {
                path = _reg.GetMyDocs();
            }
            lbFolder.ToolTip = path;
        }
        private void LoadLanguage(string language)
        {
            XmlDocument xDoc = new System.Xml.XmlDocument();
            // If Load rejects the file, it is reread as ISO-8859-1, which maps every byte to a
            // character, and parsed from the string. If that also fails, the current texts stay.
            try
            {
                // The file is lang/<language>.xml under the per-user application data folder,
                // whose path already ends in a backslash.
                xDoc.Load(_reg.GetMyAppData() + "lang/" + language + ".xml");
            }
            catch (Exception)
            {
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("iso-8859-1");
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(_reg.GetMyAppData() + "lang/" + language + ".xml",
                        enc))
                    {
                        string str = sr.ReadToEnd();
                        xDoc.LoadXml(str);
                    }
                }
                catch (Exception)
                {
                    return;
                }
            } // codepage
            // Each text is the InnerText of the first element with that tag name, wherever that
            // element sits in the file.
            XmlNodeList xNode = xDoc.GetElementsByTagName("converterWnd");
            Title = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("lbConvert");
            lbConvertText = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("btnClose1");
            btnCloseText[0] = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("btnClose");
            btnCloseText[1] = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("CancelMessage");
            _cancelMessage = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("lbFolder");
            lbFolder.Inlines.Clear();
            lbFolder.Inlines.Add(new Run(xNode[0].InnerText));
            xNode = xDoc.GetElementsByTagName("btnMin");
            btnMin.Content = xNode[0].InnerText;
        }

        private ConversionFormat GetConversionFormat()
        {
            // Any device value not listed below keeps this 320x240 default.
            ConversionFormat conversionFormat = AndroidVideoFormat.android320x240;
            switch (_format)                     
            {
                case AndroidDevice.android1280x800:
                    conversionFormat = AndroidVideoFormat.android1280x800;
                    break;
                case AndroidDevice.android1280x720:
                    conversionFormat = AndroidVideoFormat.android1280x720;
                    break;
                case AndroidDevice.android960x540:
                    conversionFormat = AndroidVideoFormat.android960x540;
                    break;
                case AndroidDevice.android854x480:
                    conversionFormat = AndroidVideoFormat.android854x480;
                    break;
                case AndroidDevice.android800x480:
                    conversionFormat = AndroidVideoFormat.android800x480;
                    break;
                case AndroidDevice.android720x480:
                    conversionFormat = AndroidVideoFormat.android720x480;
                    break;
                case AndroidDevice.android640x480:
                    conversionFormat = AndroidVideoFormat.android640x480;
                    break;
                case AndroidDevice.android480x320:
                    conversionFormat = AndroidVideoFormat.android480x320;
                    break;
                case AndroidDevice.android400x240:
                    conversionFormat = AndroidVideoFormat.android400x240;
                    break;
                case AndroidDevice.android320x240:
                    conversionFormat = AndroidVideoFormat.android320x240;
                    break;
            }
            return conversionFormat;
        }
        public void StartConvert()
        {
            // Pauses 100 ms on the calling thread before each item, ahead of the dispatcher check.
            System.Threading.Thread.Sleep(100);
            isDone = false;
                // Off the UI thread, Invoke reruns this method synchronously on the dispatcher
                // thread, where the controls may be touched.
                if (this.Dispatcher.CheckAccess())
                {
                    // With 3 files and currentIndex 0 this reads "<lbConvertText> 1/3".
                    lbConvert.Content = String.Format("{0} {1}/{2}", lbConvertText, currentIndex + 1, _workspace.Count);
                    btnClose.Content = btnCloseText[1];
                    // Handlers are attached to each new converter, because each item gets its own
                    // instance.
                    converter = conversionFormat.MakeConverter(_workspace.ElementAt(currentIndex));
                    converter.Output += new EventHandler<ProcessOutputArgs>(converter_Output);
                    converter.ConvertProgress += new EventHandler<VideoConvertProgressArgs>(converter_ConvertProgress);
                    converter.Finished += new EventHandler<EventArgs>(converter_Finished);
                    converter.Start();
                }
                else
                    this.Dispatcher.Invoke(new Action(() => StartConvert()));
        }
        void converter_Finished(object sender, EventArgs e)
        {
            // Converter events may arrive off the UI thread; this handler and the progress handler
            // rerun themselves through Dispatcher.Invoke before touching controls.
            if (this.Dispatcher.CheckAccess())
            {
                // The bar is forced to 100 even if the last progress report was lower.
                pbProcess.Value = 100;
                currentIndex++;
                // The finished converter is released, also before StartConvert replaces it.
                converter.Dispose();
                // With 3 items, finishing the third makes currentIndex 3, equal to Count, so the
                // button switches to the done text and closing no longer asks. For the first two
                // items, the next StartConvert runs instead.
                if (currentIndex == _workspace.Count)
                {
                    btnClose.Content = btnCloseText[0];
                    isDone = true;
                }
                if (currentIndex < _workspace.Count)
                {
                    StartConvert();
                }
            }
            else
                this.Dispatcher.Invoke(new Action(() => converter_Finished(sender, e)));
        }

        void converter_ConvertProgress(object sender, VideoConvertProgressArgs e)
        {
            if (this.Dispatcher.CheckAccess())
                pbProcess.Value = e.Progress;
            else
                this.Dispatcher.Invoke(new Action(() => converter_ConvertProgress(sender, e)));
        }

        void converter_Output(object sender, ProcessOutputArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing mid-queue asks first. No keeps the window open; Yes cancels the running
            // converter, releases it and lets it close. btnClose's Close() also passes through
            // here.
            if (!isDone)
            {
                MessageBoxResult res = MessageBox.Show(_cancelMessage, btnCloseText[1] + "?", MessageBoxButton.YesNo);
                if (res == MessageBoxResult.Yes)
                {
                    converter.Cancel();
                    converter.Dispose();
                }
                else
                    e.Cancel = true;
            }
        }

        private void lbFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save folder is handed to the shell. Any failure, such as a folder that does
                // not exist yet, is swallowed and the click does nothing.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception)
            {
            }

        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

    }
}
