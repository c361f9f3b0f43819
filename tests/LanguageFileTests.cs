/*
 * Checks that english.xml has each listed tag with non-blank text.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace ConverterProject.Tests
{
    public class LanguageFileTests
    {
        /// <summary>
        /// Every tag that MainWindow, ConvertProcess, DeviceInfo and Settings read. A missing one
        /// throws when its window loads.
        /// </summary>
        [Fact]
        public void EnglishHoldsEveryTagTheWindowsRead()
        {
            string[] tags =
            {
                "gbWorkSpace", "gbWatch", "gbFormat", "convertto", "imgvideo", "settings", "imgHelp", "imgAbout",
                "AddMessageError", "ExistsMEssage", "tbHowToL1", "tbHowToL2", "tbHowToL3", "tbHowToL4",
                "converterWnd", "lbConvert", "btnClose1", "btnClose", "CancelMessage", "lbFolder", "btnMin",
                "tbNote",
                "lbLanguage", "lbSave", "btnBrowse", "ckAutoInstall", "BrowseWind"
            };
            XmlDocument xmlLang = new XmlDocument();
            // The file is read from the run's base folder, so it must be deployed with the test
            // output.
            xmlLang.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "english.xml"));
            foreach (string tag in tags)
            {
                XmlNodeList xmlNodeList = xmlLang.GetElementsByTagName(tag);
                // Only the first match of each tag is checked. The tag name is the assertion
                // message, so a failure names the missing or empty tag.
                Assert.True(xmlNodeList.Count > 0 && xmlNodeList[0].InnerText.Trim().Length > 0, tag);
            }
        }
    }
}
