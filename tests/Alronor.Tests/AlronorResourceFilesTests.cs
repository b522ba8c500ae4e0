/*
 * The checks read the source tree and its .resx XML directly instead of running the program. The
 * forms test finds each file's ComponentResourceManager site, picks the one .resx named after that
 * class, and checks every literal key read through `resources`. The Properties test parses the
 * designer's Bitmap and Icon getters, then loads each entry as the build does and compares runtime
 * types. The picture test collects literal .tga and .dds names passed to Bitmap(...) and decodes
 * each shipped file with libimage. Exact or minimum counts make a regex that silently stops
 * matching fail the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using libimage.Managed;
using Xunit;

namespace Alronor.Tests
{
    /// <summary>
    /// Alronor's resources, checked from the files themselves: every key a form reads through
    /// ComponentResourceManager is in its .resx (FormsOpenTests loads them by opening every form),
    /// every Properties.Resources entry is in its .resx and loads as the type the code casts it to;
    /// every picture ImaginaWorkspace.Bitmap() is asked for is shipped
    /// and libimage decodes it.
    /// </summary>
    public class AlronorResourceFilesTests
    {
        /// <summary>
        /// Computed once by the type initialiser, so if no root is found, every test in the class
        /// fails with that DirectoryNotFoundException.
        /// </summary>
        static readonly string Root = FindRoot();
        static readonly string Src = Path.Combine(Root, "Alronor", "src");

        // The checkout holding this source file, else the one above the test's output folder.
        static string FindRoot([CallerFilePath] string thisFile = "")
        {
            // The compile-time path of this file is tried first, then the test's base directory,
            // each walking up parent by parent until a folder holds Alronor/src.
            foreach (string start in new[] { Path.GetDirectoryName(thisFile), AppDomain.CurrentDomain.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Alronor", "src")))
                        return d.FullName;
            throw new DirectoryNotFoundException("Alronor/src not found");
        }

        static IEnumerable<string> Sources()
        {
            return Directory.GetFiles(Src, "*.cs", SearchOption.AllDirectories);
        }

        // Loads one <data> entry of a .resx the way the build embeds it.
        static object Load(string resx, XElement data)
        {
            // Casting a missing element or attribute to string gives null, so an entry without
            // type or mimetype falls through to the plain-string case.
            string value = (string)data.Element("value");
            string type = (string)data.Attribute("type");
            string mime = (string)data.Attribute("mimetype");
            if (type != null && type.StartsWith("System.Resources.ResXFileRef"))
            {
                // A file reference reads "relative path;type name[;...]", with the path relative
                // to the .resx folder; backslashes become slashes so the path also resolves
                // outside Windows.
                string[] parts = value.Split(';');
                string file = Path.Combine(Path.GetDirectoryName(resx), parts[0].Replace('\\', '/'));
                Assert.True(File.Exists(file), resx + ": missing " + file);
                if (parts[1].StartsWith("System.Drawing.Icon"))
                    return new Icon(file);
                using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                    return new Bitmap(stream);
            }
            // Base64 binary entries are deserialised with BinaryFormatter. Any other entry comes
            // back as its raw string, whose type then fails the Bitmap or Icon comparison below.
            if (mime == "application/x-microsoft.net.object.binary.base64")
                using (var stream = new MemoryStream(Convert.FromBase64String(value.Trim())))
                    return new BinaryFormatter().Deserialize(stream);
            return value;
        }

        static Dictionary<string, XElement> Entries(string resx)
        {
            // ToDictionary throws on two data entries with the same name, or on one with no name
            // attribute, so such a .resx fails every test that reads it.
            return XDocument.Load(resx).Root.Elements("data").ToDictionary(e => (string)e.Attribute("name"));
        }

        [Fact]
        public void EveryFormResourceKeyIsInItsResx()
        {
            // The first regex captures the possibly qualified type inside typeof(...). The second
            // captures the method and string-literal key, and only for calls on a variable named
            // resources. Keys built at run time are not seen.
            var sites = new Regex(@"ComponentResourceManager\s*\(\s*typeof\s*\(\s*([\w.]+)\s*\)\s*\)");
            var reads = new Regex(@"resources\.(GetObject|GetString)\s*\(\s*""([^""]+)""");
            int checkedKeys = 0;
            foreach (string source in Sources())
            {
                string text = File.ReadAllText(source);
                // Only the first site in a file is used, and every read in that file is checked
                // against its .resx.
                Match site = sites.Match(text);
                if (!site.Success)
                    continue;
                // Keeps the last segment of a qualified name, for example
                // "Alronor.Forms.ImageSmooth" becomes "ImageSmooth".
                string cls = site.Groups[1].Value.Split('.').Last();
                // A site naming AlronorWorkspace is checked against ImaginaWorkspace.resx.
                if (cls == "AlronorWorkspace")
                    cls = "ImaginaWorkspace";
                string[] found = Directory.GetFiles(Src, cls + ".resx", SearchOption.AllDirectories);
                // Both a missing .resx and two files of that name under src fail here.
                Assert.True(found.Length == 1, source + ": no single " + cls + ".resx");
                Dictionary<string, XElement> entries = Entries(found[0]);
                foreach (Match read in reads.Matches(text))
                {
                    string key = read.Groups[2].Value;
                    // A missing key reads as null without an error; loading and casting the
                    // entries is done by FormsOpenTests, which opens every form.
                    Assert.True(entries.ContainsKey(key), cls + ".resx lacks " + key);
                    // A GetString key must also have a non-empty value element, not just an entry.
                    if (read.Groups[1].Value == "GetString")
                        Assert.False(string.IsNullOrEmpty((string)entries[key].Element("value")), cls + ": " + key);
                    checkedKeys++;
                }
            }
            // A floor on the number of keys checked guards against the regexes matching nothing
            // after a designer format change.
            Assert.True(checkedKeys >= 110, "only " + checkedKeys + " keys found");
        }

        [Fact]
        public void EveryPropertiesResourceIsInResourcesResx()
        {
            string designer = File.ReadAllText(Path.Combine(Src, "Properties", "Resources.Designer.cs"));
            string resx = Path.Combine(Src, "Properties", "Resources.resx");
            Dictionary<string, XElement> entries = Entries(resx);
            // Matches the designer's generated getter shape: the type, the property name, then a
            // GetObject call with the key. Properties of other types, or laid out differently, are
            // not counted.
            var props = new Regex(@"System\.Drawing\.(Bitmap|Icon) \w+ \{\s*get \{\s*object obj = ResourceManager\.GetObject\(""(\w+)""");
            MatchCollection found = props.Matches(designer);
            // An exact count, so adding or removing an image property, or a regex that stops
            // matching, must be reflected here.
            Assert.Equal(63, found.Count);
            foreach (Match m in found)
            {
                Assert.True(entries.ContainsKey(m.Groups[2].Value), "Resources.resx lacks " + m.Groups[2].Value);
                object value = Load(resx, entries[m.Groups[2].Value]);
                // Compares full names, for example "System.Drawing.Icon" against the loaded
                // object's type.
                Assert.Equal("System.Drawing." + m.Groups[1].Value, value.GetType().FullName);
            }
        }

        [Fact]
        public void EveryEmbeddedPictureIsShippedAndDecodes()
        {
            // Only literal arguments ending exactly in lowercase .tga or .dds are collected. The
            // set merges names that are asked for several times.
            var asks = new Regex(@"\bBitmap\(""([^""]+\.(?:tga|dds))""\)");
            var names = new HashSet<string>();
            foreach (string source in Sources())
                foreach (Match m in asks.Matches(File.ReadAllText(source)))
                    names.Add(m.Groups[1].Value);
            Assert.Equal(12, names.Count);
            foreach (string name in names)
            {
                // Pictures are looked up in Alronor/Resources at the root, not under src.
                string file = Path.Combine(Root, "Alronor", "Resources", name);
                Assert.True(File.Exists(file), "missing " + file);
                byte[] data = File.ReadAllBytes(file);
                // Decoded from memory. An invalid bitmap or a zero width or height fails with the
                // picture's name.
                using (GeBitmap bitmap = new GeBitmap(name, data, data.Length))
                {
                    Assert.True(bitmap.IsValid, name + " does not decode");
                    Assert.True(bitmap.Width > 0 && bitmap.Height > 0, name);
                }
            }
        }
    }
}
