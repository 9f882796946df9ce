using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests.Evsatix
{
    public class EvsatixTests
    {
        /// <summary>
        /// These are the flag bits in a descriptor's fourth field: link 1 &lt;&lt; 15 = 32768,
        /// directory 1 &lt;&lt; 16 = 65536 and gzip 1 &lt;&lt; 18 = 262144. The trailing underscore
        /// keeps the name apart from System.IO.Directory.
        /// </summary>
        private const uint Directory_ = 1 << 16, Gzip = 1 << 18, Link = 1 << 15;

        /// <summary>One entry read back by the image layout: a 32-byte descriptor, its name and content.</summary>
        private class Entry
        {
            public string Name;
            public uint Flag, Offset;
            public byte[] Content;
            public List<Entry> Children = new List<Entry>();
        }

        /// <summary>
        /// A descriptor holds 32-bit fields in this order: name offset, name length, content
        /// offset, flag and content length. A directory's content is its children's descriptors, 32
        /// bytes each, so 96 bytes of content give children at Offset, Offset + 32 and Offset + 64.
        /// </summary>
        private static Entry Read(byte[] image, int at, bool bigEndian)
        {
            uint Field(int i)
            {
                // Field i starts at at + 4 * i. For big-endian images the bytes are reversed
                // first, since BitConverter reads in the machine's byte order, taken here to be
                // little-endian.
                var b = image.Skip(at + 4 * i).Take(4).ToArray();
                if (bigEndian)
                {
                    Array.Reverse(b);
                }
                return BitConverter.ToUInt32(b, 0);
            }
            var entry = new Entry
            {
                Name = Encoding.UTF8.GetString(image, (int)Field(0), (int)Field(1)),
                Offset = Field(2),
                Flag = Field(3),
                Content = image.Skip((int)Field(2)).Take((int)Field(4)).ToArray(),
            };
            if ((entry.Flag & Directory_) != 0)
            {
                // Integer division ignores any trailing bytes short of a full 32-byte descriptor.
                for (var i = 0; i < entry.Content.Length / 32; i++)
                {
                    entry.Children.Add(Read(image, (int)entry.Offset + 32 * i, bigEndian));
                }
            }
            return entry;
        }

        private static string WebFolder()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var web = Directory.CreateDirectory(Path.Combine(dir, "web")).FullName;
            File.WriteAllText(Path.Combine(web, "index.html"), "<html>hello</html>");
            File.WriteAllText(Path.Combine(web, "A.css"), "body{}");
            Directory.CreateDirectory(Path.Combine(web, "img"));
            File.WriteAllBytes(Path.Combine(web, "img", "logo.png"), new byte[] { 1, 2, 3, 4, 5 });
            return web;
        }

        private static (string Output, string Image) Pack(string web, params string[] options)
        {
            // The image goes beside the web folder, so it is not among the files packed. Options
            // are glued to their values, as in "-s<folder>".
            var image = Path.Combine(Path.GetDirectoryName(web), "web.bin");
            var output = Run.Program("evsatix", new[] { "-s" + web, "-t" + image }.Concat(options).ToArray());
            return (output, image);
        }

        [Fact]
        public void PacksAFolderIntoDescriptorsNamesAndContents()
        {
            var (output, image) = Pack(WebFolder());
            Assert.Contains("make success !!!", output);
            var bytes = File.ReadAllBytes(image);

            var root = Read(bytes, 0, false);
            Assert.Equal("elvorio", root.Name);
            // The root descriptor sits at 0, so its children's descriptors start right after it,
            // at 32.
            Assert.Equal(32u, root.Offset);
            // Sorted by name without regard to case; contents lie before all names.
            Assert.Equal(new[] { "A.css", "img", "index.html" }, root.Children.Select(c => c.Name));
            Assert.Equal("body{}", Encoding.UTF8.GetString(root.Children[0].Content));
            Assert.Equal("<html>hello</html>", Encoding.UTF8.GetString(root.Children[2].Content));
            var img = root.Children[1];
            Assert.NotEqual(0u, img.Flag & Directory_);
            // A subdirectory's descriptor table starts on a 4-byte boundary.
            Assert.Equal(0u, img.Offset % 4);
            Assert.Equal("logo.png", img.Children.Single().Name);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, img.Children.Single().Content);
            // All names are stored last. The five names together are 7 + 5 + 3 + 10 + 8 = 33
            // bytes, so every content offset lies below the image length minus 33.
            Assert.True(root.Children.All(c => c.Offset < bytes.Length - "elvorioA.cssimgindex.htmllogo.png".Length));
        }

        [Fact]
        public void GzipStoresCompressedContentButNotSmallImages()
        {
            var (_, image) = Pack(WebFolder(), "-z");
            var root = Read(File.ReadAllBytes(image), 0, false);

            var html = root.Children[2];
            Assert.NotEqual(0u, html.Flag & Gzip);
            using (var gzip = new GZipStream(new MemoryStream(html.Content), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip))
            {
                Assert.Equal("<html>hello</html>", reader.ReadToEnd());
            }
            // The 5-byte logo.png keeps its plain content even under -z.
            Assert.Equal(0u, root.Children[1].Children.Single().Flag & Gzip);
        }

        [Fact]
        public void BigEndianWritesTheDescriptorsBigEndian()
        {
            var (_, image) = Pack(WebFolder(), "-b");
            var root = Read(File.ReadAllBytes(image), 0, true);

            Assert.Equal("elvorio", root.Name);
            Assert.Equal(new[] { "A.css", "img", "index.html" }, root.Children.Select(c => c.Name));
        }

        [Fact]
        public void ASizeLimitBelowTheImageWritesNoFile()
        {
            // -m100 sets a maximum image size of 100 bytes, which the packed folder exceeds.
            var (output, image) = Pack(WebFolder(), "-m100");

            Assert.Contains("output is too big (max_size: 100", output);
            Assert.False(File.Exists(image));
        }

        [Fact]
        public void ALinkInsideTheFolderIsStoredAsALinkWithItsRootRelativeTarget()
        {
            // a target whose name is longer in bytes than in characters
            var web = WebFolder();
            // "ö" takes 2 bytes in UTF-8, so "lögo.png" is 8 characters but 9 bytes. The name
            // length must count bytes.
            File.Copy(Path.Combine(web, "img", "logo.png"), Path.Combine(web, "img", "lögo.png"));
            File.CreateSymbolicLink(Path.Combine(web, "logo"), Path.Combine(web, "img", "lögo.png"));

            var (output, image) = Pack(web);
            Assert.Contains("make success !!!", output);
            var link = Read(File.ReadAllBytes(image), 0, false).Children.Single(c => c.Name == "logo");
            Assert.NotEqual(0u, link.Flag & Link);
            // A link's content is its target's path from the root, with a leading slash, in UTF-8.
            Assert.Equal("/img/lögo.png", Encoding.UTF8.GetString(link.Content));

            // -nl stores the linked file's own content in place of the link.
            var (withoutLinks, plain) = Pack(web, "-nl");
            Assert.Contains("make success !!!", withoutLinks);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, Read(File.ReadAllBytes(plain), 0, false).Children.Single(c => c.Name == "logo").Content);
        }

        [Fact]
        public void ALinkOutsideTheFolderFails()
        {
            var web = WebFolder();
            // A sibling folder whose name starts with the folder's own is outside too.
            var outside = Path.Combine(Directory.CreateDirectory(web + "x").FullName, "secret.txt");
            File.WriteAllText(outside, "x");
            File.CreateSymbolicLink(Path.Combine(web, "secret"), outside);

            var (output, image) = Pack(web);
            Assert.Contains("link target outside the root directory.", output);
            Assert.Contains("setup fail !!!", output);
            Assert.False(File.Exists(image));
        }
    }
}
