/*
 * Keeps the application's settings as named values under a per-user registry key and supplies its
 * per-user Documents and application data folders. Value names are upper-cased on both write and
 * read, so "Language" and "LANGUAGE" name the same value. Read returns null when the key or value
 * is absent, and callers turn that into their defaults. Errors are shown in a message box only
 * while showError is true.
 */
using System;
using Microsoft.Win32;
using System.Windows;

namespace ConverterProject
{
    class RegistryTools
    {
        public RegistryKey baseRegistryKey = Registry.CurrentUser;
        public string subKey = "SOFTWARE\\" + "Android Video Converter Box";
        public bool showError = true;

        public bool Write(string KeyName, object Value)
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                // CreateSubKey opens the key or creates it if absent, so the first write works on
                // a fresh profile.
                using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                {
                    sk1.SetValue(KeyName.ToUpper(), Value);
                }
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName.ToUpper());
                return false;
            }
        }

        public object Read(string KeyName)
        {
            RegistryKey rk = baseRegistryKey;
            RegistryKey sk1 = rk.OpenSubKey(subKey);
            if (sk1 == null)
                return null;
            else
            {
                try
                {
                    return sk1.GetValue(KeyName.ToUpper());
                }
                catch (Exception e)
                {
                    ShowErrorMessage(e, "Reading registry " + KeyName.ToUpper());
                    return null;
                }
                finally
                {
                    sk1.Close();
                }
            }
        }
        private void ShowErrorMessage(Exception e, string Title)
        {
            if (showError == true)
                MessageBox.Show(e.Message, Title,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
        public string GetMyDocs()
        {
            // The trailing backslash lets callers append a relative part directly, as in "lang/".
            return System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                "\\Android Video Converter Box\\";
        }
        public string GetMyAppData()
        {
            return System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                "\\Android Video Converter Box\\";
        }
    }
}
