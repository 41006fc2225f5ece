using System.Collections;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xunit;

namespace SelneTra.Tests
{
    /// <summary>
    /// The start: App.xaml's StartupUri must name a window the build compiled into the program.
    /// </summary>
    public class StartupTests
    {
        [Fact]
        public void StartupUriNamesABuiltWindow()
        {
            string sAppXaml = Path.Combine(TestsFolder(), "..", "..", "src", "SelneTra", "App.xaml");
            string sStartupUri = XDocument.Load(sAppXaml).Root.Attribute("StartupUri").Value;
            // WPF resolves it against the application's root and loads that page's BAML
            string sKey = Path.ChangeExtension(sStartupUri, ".baml").ToLowerInvariant();

            bool bFound = false;
            using (Stream stream = typeof(globalVar).Assembly.GetManifestResourceStream("SelneTra.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    bFound |= (string)entry.Key == sKey;
                }
            }
            Assert.True(bFound, sKey + " is not in SelneTra.g.resources");
        }

        private static string TestsFolder([CallerFilePath] string sFile = "")
        {
            return Path.GetDirectoryName(sFile);
        }
    }
}
