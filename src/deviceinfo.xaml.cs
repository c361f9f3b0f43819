/*
 * Shows a note window whose text comes from the tbNote element of the chosen language file, and
 * stores the ShowInfo setting when its checkbox is clicked. The language name is read from the
 * registry, with english as the fallback when it is missing.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml;

namespace ConverterProject
{
    /// <summary>
    /// Логика взаимодействия для DeviceInfo.xaml
    /// </summary>
    public partial class DeviceInfo : Window
    {
        RegistryTools _reg = new RegistryTools();
        public DeviceInfo()
        {
            InitializeComponent();
            LoadLanguage();
        }
        private void LoadLanguage()
        {
            string language;
            try
            {
                language = _reg.Read("Language").ToString();
            }
            catch (Exception)
            {
                language = "english";
            }

            // Loads the same way as the converter window: a failed Load is retried by reading the
            // file as ISO-8859-1 text.
            XmlDocument xDoc = new System.Xml.XmlDocument();
            try
            {
                xDoc.Load(_reg.GetMyAppData() + "lang//" + language + ".xml");
            }
            catch (Exception)
            {
                try
                {
                    System.Text.Encoding enc = Encoding.GetEncoding("iso-8859-1");
                    using (StreamReader sr = new StreamReader(_reg.GetMyAppData() + "lang/" + language + ".xml", enc))
                    {
                        string str = sr.ReadToEnd();
                        xDoc.LoadXml(str);
                    }
                }
                catch (Exception)
                {
                    // tbNote keeps its empty text.
                    return;
                }
            } // codepage
            XmlNodeList xNode = xDoc.GetElementsByTagName("tbNote");
            tbNote.Text = xNode[0].InnerText;
        }
        private void cbShow_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the registry stores it as the text True or False,
            // which Settings reads back with Convert.ToBoolean.
            _reg.Write("ShowInfo", cbShow.IsChecked);
        }
    }
}
