/*
 * Carries the current user's startup registry value, named by the assembly title, from an
 * uninstall to the next install through a file in the temp folder. Before uninstall, the value is
 * read, removed from the key, and its text written to that file. After install, the file's text is
 * written back under the same name and the file is deleted. Both steps swallow every exception, so
 * a missing key, value or file does not stop setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Configuration.Install;
using BrilaLio.GlobalClasses;
using System.IO;

namespace UnInstaller
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling find and run this class during setup.
    /// </summary>
    [RunInstaller(true)]
    public class RegistryRemover : Installer
    {
        public RegistryRemover()
        {
        }
        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
            RegistryInstaller();
        }
        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            RegistryUnInstaller();
        }

        private void RegistryUnInstaller()
        {
            string _regKey = GlobalSettings.Default.GlobalRegistryStartupLoc;
            string _valueName = AssemblyInformationAccessor.AssemblyTitle;
            Microsoft.Win32.RegistryKey _startupKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_regKey, true);

            try
            {
                // If the value is absent, GetValue returns null and ToString throws, so nothing is
                // deleted or saved. Reading before deleting keeps the data for the temp file.
                string sVal = _startupKey.GetValue(_valueName).ToString();
                _startupKey.DeleteValue(_valueName, true);
                System.IO.File.WriteAllText(Path.GetTempPath() + TempFileNameStartup, sVal);
            }
            catch (Exception ex)
            {

            }
            _startupKey?.Close();

        }



        /// <summary>
        /// Both methods build the same path from this name and the user's temp folder, so it must
        /// stay identical in each.
        /// </summary>
        const string TempFileNameStartup = @"easynettoolpreferencesstartwithwindows.tmp";
        private void RegistryInstaller()
        {
            string _regKey = GlobalSettings.Default.GlobalRegistryStartupLoc;
            string _valueName = AssemblyInformationAccessor.AssemblyTitle;
            Microsoft.Win32.RegistryKey _startupKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_regKey, true);

            try
            {
                /* Read in the Value from temp file we created. */
                System.IO.StreamReader _streamReader = new System.IO.StreamReader(System.IO.Path.GetTempPath() + TempFileNameStartup);
                string _streamReadString = _streamReader.ReadToEnd();
                _streamReader.Close();
                _startupKey.SetValue(_valueName, _streamReadString);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                try
                {
                    // Runs even when the read or SetValue failed, so the file is removed either
                    // way.
                    File.Delete(Path.GetTempPath() + TempFileNameStartup);
                }
                catch (Exception ex)
                {

                }
            }
            _startupKey?.Close();
        }
    }
}
