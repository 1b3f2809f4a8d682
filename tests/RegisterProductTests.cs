/*
 * Tests that IsRegistered reports true only for an id whose record file exists, using a fresh
 * temporary folder assigned to XDG_DATA_HOME.
 */
using System;
using System.IO;
using Xunit;

namespace LorriTro.Tests
{
    public class RegisterProductTests
    {
        [Fact]
        public void IsRegisteredOnlyWhenTheRecordFileExists()
        {
            string szLocalApplicationData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(szLocalApplicationData);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", szLocalApplicationData);
            try
            {
                Assert.False(RegisterProduct.IsRegistered(7));
                string szRegFolderPath = Path.Combine(szLocalApplicationData, "LorriTro", "7");
                Directory.CreateDirectory(szRegFolderPath);
                // The id folder alone still yields false.
                Assert.False(RegisterProduct.IsRegistered(7));
                // The expected record file is LorriTro/7/7.xml under that folder.
                File.WriteAllText(Path.Combine(szRegFolderPath, "7.xml"), "http://localhost/");
                Assert.True(RegisterProduct.IsRegistered(7));
                // Id 8 maps to LorriTro/8/8.xml, which is never created.
                Assert.False(RegisterProduct.IsRegistered(8));
            }
            finally
            {
                // Recursive delete removes the temporary tree even when an assertion fails.
                Directory.Delete(szLocalApplicationData, true);
            }
        }
    }
}
