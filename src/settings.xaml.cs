/*
 * Edits the settings stored through RegistryTools: interface language, save folder, automatic
 * update and the ShowInfo flag. On load it reads each value with a fixed default. It then fills
 * the language list from the lang folder and selects the stored language, and SelectionChanged
 * applies that language's texts. Every control writes its value to the registry as soon as it
 * changes, so there is no separate save step.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.IO;

namespace ConverterProject
{
    /// <summary>
    /// Логика взаимодействия для Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        RegistryTools _reg = new RegistryTools();
        string _lang = String.Empty;
        string _browsewndmessage = String.Empty;
        public Settings()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The dialog comes from Windows Forms; its prompt is the BrowseWind text, which stays
            // empty until a language file has loaded.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = _browsewndmessage;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbPath.Text = fbd.SelectedPath;
                // A trailing backslash is added, matching the form of the GetMyDocs default.
                _reg.Write("SaveTo", fbd.SelectedPath + "\\");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ReadSettings();
            LoadCBLanguage();
        }
        private void ReadSettings()
        {
            try
            {
                // A missing Language value makes ToString throw, so english is used.
                _lang = _reg.Read("Language").ToString();
            }
            catch (Exception)
            {
                _lang = "english";
            }
            try
            {
                tbPath.Text = _reg.Read("SaveTo").ToString();
            }
            catch (Exception)
            {
                tbPath.Text = _reg.GetMyDocs();
            }
            try
            {
                // The value is stored as the text True or False, which Convert.ToBoolean parses; a
                // missing value or any other text throws and leaves the box checked.
                ckAutoInstall.IsChecked = Convert.ToBoolean (_reg.Read("AutoUpdate").ToString());
            }
            catch (Exception)
            {
                ckAutoInstall.IsChecked = true;
            }
            try
            {
                // Same parsing and default as AutoUpdate.
                cbShow.IsChecked = Convert.ToBoolean(_reg.Read("ShowInfo").ToString());
            }
            catch (Exception)
            {
                cbShow.IsChecked = true;
            }

        }
        private void LoadCBLanguage()
        {
            try
            {
                // GetFiles returns full paths; stripping the folder prefix and the extension turns
                // ...\lang\English.xml into the entry English. A missing folder throws and leaves
                // the list empty.
                foreach (string filename in Directory.GetFiles(_reg.GetMyAppData() + "lang", "*.xml"))
                {
                    cbLanguage.Items.Add(filename.Replace(_reg.GetMyAppData() + "lang\\", "").Replace(".xml", ""));
                }
            }
            catch (Exception)
            {
            }
            // The stored name is lower case, so each entry is compared in lower case. Setting
            // SelectedIndex raises SelectionChanged, which loads the texts. With no match, the
            // XAML texts stay.
            for (int i = 0; i < cbLanguage.Items.Count; i++)
            {
                if (cbLanguage.Items.GetItemAt(i).ToString().ToLower() == _lang)
                {
                    cbLanguage.SelectedIndex = i;
                    break;
                }
            }
        }
        private void LoadLanguage(string language)
        {
            XmlDocument xDoc = new System.Xml.XmlDocument();
            try
            {
                xDoc.Load(_reg.GetMyAppData() + "lang/" + language + ".xml");
            }
            catch (Exception)
            {
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("iso-8859-1");
                    using (StreamReader sr = new StreamReader(_reg.GetMyAppData() + "lang/" + language + ".xml", enc))
                    {
                        string str = sr.ReadToEnd();
                        xDoc.LoadXml(str);
                    }
                }
                catch (Exception)
                {
                    // The current texts stay.
                    return;
                }
            } // codepage
            XmlNodeList xNode = xDoc.GetElementsByTagName("settings");
            Title = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("lbLanguage");
            lbLanguage.Content = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("lbSave");
            lbSave.Content = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("btnBrowse");
            btnBrowse.ToolTip = xNode[0].InnerText;
            xNode = xDoc.GetElementsByTagName("ckAutoInstall");
            ckAutoInstall.Content = xNode[0].InnerText;
            // BrowseWind supplies both the folder dialog's description and the explanation label.
            xNode = xDoc.GetElementsByTagName("BrowseWind");
            _browsewndmessage = xNode[0].InnerText;
            lbExplication.Content = xNode[0].InnerText;
        }

        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The name is lower-cased both for the file name and for the stored value, so the
            // comparison in LoadCBLanguage matches it next time. A selection made during load
            // writes back the value just read.
            LoadLanguage(cbLanguage.SelectedValue.ToString().ToLower());
            _reg.Write("Language", cbLanguage.SelectedValue.ToString().ToLower());
        }

        private void ckAutoInstall_Click(object sender, RoutedEventArgs e)
        {
            // Written on each click, stored as True or False text through SetValue.
            _reg.Write("AutoUpdate", ckAutoInstall.IsChecked);
        }

        private void cbShow_Click(object sender, RoutedEventArgs e)
        {
            _reg.Write("ShowInfo", cbShow.IsChecked);
        }
    }
}
