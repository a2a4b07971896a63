/*
 * Runs installutil in-process against UnInstaller.dll to check two things: uninstalling moves this
 * application's value out of the current user's startup key into a temp file, and installing
 * writes it back and deletes the file. All tests share the real registry key and temp file, so
 * each one cleans up in finally blocks.
 */
using System;
using System.IO;
using BrilaLio.GlobalClasses;
using Microsoft.Win32;
using Xunit;

namespace UnInstaller.Tests
{
    public class RegistryRemoverTests
    {
        static readonly string _key = GlobalSettings.Default.GlobalRegistryStartupLoc;
        static readonly string _name = AssemblyInformationAccessor.AssemblyTitle;
        static readonly string _tempFile = Path.GetTempPath() + "easynettoolpreferencesstartwithwindows.tmp";

        static int Run(params string[] _args)
        {
            // ExecuteAssembly returns the tool's exit code, 0 on success, and runs in this
            // process, so the registry and temp paths match the test's.
            return AppDomain.CurrentDomain.ExecuteAssembly("/usr/lib/mono/4.5/installutil.exe", _args);
        }

        static object Read(string _valueName)
        {
            // CreateSubKey opens the key or creates it, so reading never fails on a missing key,
            // and an absent value reads as null.
            using (RegistryKey _run = Registry.CurrentUser.CreateSubKey(_key))
            {
                return _run.GetValue(_valueName);
            }
        }

        [Fact]
        public void UninstallMovesValueOutAndInstallPutsItBack()
        {
            const string _value = "\"/opt/app/app.exe\" /minimized";
            using (RegistryKey _run = Registry.CurrentUser.CreateSubKey(_key))
            {
                _run.SetValue(_name, _value);
                // Unrelated value, checked last, to confirm only the application's own value
                // moves.
                _run.SetValue("OtherProgram", "other");
            }
            try
            {
                Assert.Equal(0, Run("/uninstall", "UnInstaller.dll"));
                Assert.Null(Read(_name));
                // The file holds the raw value, quotes and switch included.
                Assert.Equal(_value, File.ReadAllText(_tempFile));

                Assert.Equal(0, Run("UnInstaller.dll"));
                Assert.Equal(_value, Read(_name));
                Assert.False(File.Exists(_tempFile));
                Assert.Equal("other", Read("OtherProgram"));
            }
            finally
            {
                using (RegistryKey _run = Registry.CurrentUser.CreateSubKey(_key))
                {
                    // Passing false keeps cleanup from throwing when a value is already gone.
                    _run.DeleteValue(_name, false);
                    _run.DeleteValue("OtherProgram", false);
                }
                File.Delete(_tempFile);
            }
        }

        [Fact]
        public void NothingToMoveWritesNothing()
        {
            using (RegistryKey _run = Registry.CurrentUser.CreateSubKey(_key))
            {
                _run.DeleteValue(_name, false);
            }
            Assert.Equal(0, Run("/uninstall", "UnInstaller.dll"));
            Assert.False(File.Exists(_tempFile));
            // The exit code is ignored here; install must not create a value when no temp file
            // exists.
            Run("UnInstaller.dll");
            Assert.Null(Read(_name));
        }

        [Fact]
        public void FailedRestoreStillDeletesTempFile()
        {
            Registry.CurrentUser.DeleteSubKeyTree(_key, false);
            File.WriteAllText(_tempFile, "value");
            try
            {
                Run("UnInstaller.dll");
                Assert.False(File.Exists(_tempFile));
            }
            finally
            {
                File.Delete(_tempFile);
                // Recreates the empty key deleted above; Close releases the handle.
                Registry.CurrentUser.CreateSubKey(_key).Close();
            }
        }
    }
}
