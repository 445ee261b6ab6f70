using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using PrinoVex.Zip.SysZipUtils.CustomExceptions;
using Xunit;

// The stop flags and DeflateProgressChanged are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrinoVex.Zip.SysZipUtils.Tests
{
    public class SysZipUtilityTests : IDisposable
    {
        private static readonly byte[] s_deflated = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("deflate me ", 500)));

        private static readonly byte[] s_stored = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();

        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "zt_" + Guid.NewGuid().ToString("N"));

        public SysZipUtilityTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Writes a deflated "a.txt" and a stored entry; a seekable stream puts real sizes in the local headers.
        /// </summary>
        private string MakeArchive(string p_strName, string p_strStoredName = "sub/b.bin", byte[] p_bytesStored = null)
        {
            string f_strPath = Path.Combine(m_strDir, p_strName);
            byte[] f_bytesStored = p_bytesStored ?? s_stored;
            var f_crc = new Crc32();
            f_crc.Update(f_bytesStored);
            using (var f_zip = new ZipOutputStream(File.Create(f_strPath)) { NameTransform = null })
            {
                f_zip.PutNextEntry(new ZipEntry("a.txt") { Size = s_deflated.Length });
                f_zip.Write(s_deflated, 0, s_deflated.Length);
                f_zip.PutNextEntry(new ZipEntry(p_strStoredName) { CompressionMethod = CompressionMethod.Stored, Size = f_bytesStored.Length, Crc = f_crc.Value });
                f_zip.Write(f_bytesStored, 0, f_bytesStored.Length);
            }
            return f_strPath;
        }

        private static void AssertExtracted(string p_strFolder)
        {
            Assert.Equal(s_deflated, File.ReadAllBytes(Path.Combine(p_strFolder, "a.txt")));
            Assert.Equal(s_stored, File.ReadAllBytes(Path.Combine(p_strFolder, "sub", "b.bin")));
        }

        private static void AssertNotLocked(string p_strPath)
        {
            using (File.Open(p_strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }
        }

        private void MakeSourceFolder(string p_strFolder)
        {
            Directory.CreateDirectory(Path.Combine(p_strFolder, "sub"));
            File.WriteAllBytes(Path.Combine(p_strFolder, "a.txt"), s_deflated);
            File.WriteAllBytes(Path.Combine(p_strFolder, "sub", "b.bin"), s_stored);
        }

        private static Dictionary<string, byte[]> ReadArchive(string p_strPath)
        {
            using (var f_zip = new ZipFile(p_strPath))
            {
                return f_zip.Cast<ZipEntry>().ToDictionary(e => e.Name, e =>
                {
                    using (var f_stream = new MemoryStream())
                    {
                        f_zip.GetInputStream(e).CopyTo(f_stream);
                        return f_stream.ToArray();
                    }
                });
            }
        }

        [Fact]
        public void Decompress_WritesDeflatedAndStoredEntriesAndReportsProgressTo100()
        {
            var f_listProgress = new List<int>();
            DeflateProgress f_handler = p => { lock (f_listProgress) f_listProgress.Add(p); };
            string f_strOut = Path.Combine(m_strDir, "out");
            string f_strArchive = MakeArchive("t.zip");
            SysZipUtility.DeflateProgressChanged += f_handler;
            try
            {
                Assert.True(SysZipUtility.Decompress(f_strArchive, f_strOut));
                AssertNotLocked(f_strArchive);
            }
            finally
            {
                SysZipUtility.DeflateProgressChanged -= f_handler;
            }
            AssertExtracted(f_strOut);
            Assert.Equal(100, f_listProgress.Last());
        }

        [Fact]
        public void Decompress_SalvagesEntriesWithoutCentralDirectory()
        {
            string f_strPath = MakeArchive("t.zip");
            byte[] f_bytes = File.ReadAllBytes(f_strPath);
            int f_intCd = Enumerable.Range(0, f_bytes.Length).First(i => f_bytes[i] == 0x50 && f_bytes[i + 1] == 0x4B && f_bytes[i + 2] == 1 && f_bytes[i + 3] == 2);
            File.WriteAllBytes(f_strPath, f_bytes.Take(f_intCd).ToArray());
            Assert.True(SysZipUtility.Decompress(f_strPath, Path.Combine(m_strDir, "out")));
            AssertExtracted(Path.Combine(m_strDir, "out"));
        }

        [Fact]
        public void Decompress_StoredNestedArchive_IsWrittenAsOneFile()
        {
            string f_strOut = Path.Combine(m_strDir, "out");
            byte[] f_bytesInner = File.ReadAllBytes(MakeArchive("inner.zip"));
            Assert.True(SysZipUtility.Decompress(MakeArchive("t.zip", "inner.zip", f_bytesInner), f_strOut));
            Assert.Equal(new[] { "a.txt", "inner.zip" }, Directory.GetFileSystemEntries(f_strOut).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(f_bytesInner, File.ReadAllBytes(Path.Combine(f_strOut, "inner.zip")));
        }

        [Fact]
        public void Decompress_Utf8EntryName_KeepsItsName()
        {
            string f_strOut = Path.Combine(m_strDir, "out");
            Assert.True(SysZipUtility.Decompress(MakeArchive("t.zip", "sub/b\u00e4\u20ac.bin"), f_strOut));
            Assert.Equal(s_stored, File.ReadAllBytes(Path.Combine(f_strOut, "sub", "b\u00e4\u20ac.bin")));
        }

        [Fact]
        public void Decompress_WithoutFolder_WritesToBaseDirectoryPlusArchiveName()
        {
            string f_strName = Path.GetFileName(m_strDir);
            string f_strOut = AppDomain.CurrentDomain.BaseDirectory + f_strName;
            try
            {
                Assert.True(SysZipUtility.Decompress(MakeArchive(f_strName + ".zip")));
                AssertNotLocked(Path.Combine(m_strDir, f_strName + ".zip"));
                AssertExtracted(f_strOut);
            }
            finally
            {
                if (Directory.Exists(f_strOut)) Directory.Delete(f_strOut, true);
            }
        }

        [Fact]
        public void Compress_StoresFilesUnderRelativePaths()
        {
            string f_strSource = Path.Combine(m_strDir, "src");
            string f_strArchive = Path.Combine(m_strDir, "c.zip");
            MakeSourceFolder(f_strSource);
            Assert.True(SysZipUtility.Compress(f_strSource, f_strArchive));
            var f_dictEntries = ReadArchive(f_strArchive);
            Assert.Equal(new[] { "a.txt", "sub/b.bin" }, f_dictEntries.Keys.OrderBy(k => k));
            Assert.Equal(s_deflated, f_dictEntries["a.txt"]);
            Assert.Equal(s_stored, f_dictEntries["sub/b.bin"]);
        }

        [Fact]
        public void Compress_ReportsWhetherEveryFileInSubfoldersIsStored()
        {
            string f_strSource = Path.Combine(m_strDir, "src");
            Directory.CreateDirectory(Path.Combine(f_strSource, "sub"));
            File.WriteAllBytes(Path.Combine(f_strSource, "sub", "b.bin"), s_stored);
            Assert.True(SysZipUtility.Compress(f_strSource, Path.Combine(m_strDir, "c.zip")));
            Assert.Equal(s_stored, ReadArchive(Path.Combine(m_strDir, "c.zip"))["sub/b.bin"]);
            // A subfolder file held open without sharing cannot be stored, so the call fails.
            File.WriteAllBytes(Path.Combine(f_strSource, "a.txt"), s_deflated);
            using (new FileStream(Path.Combine(f_strSource, "sub", "b.bin"), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.False(SysZipUtility.Compress(f_strSource, Path.Combine(m_strDir, "d.zip")));
            }
        }

        [Fact]
        public void Compress_IntoExistingFolder_WritesSourceNameZipThere()
        {
            string f_strSource = Path.Combine(m_strDir, "src");
            string f_strFolder = Path.Combine(m_strDir, "dest");
            MakeSourceFolder(f_strSource);
            Directory.CreateDirectory(f_strFolder);
            Assert.True(SysZipUtility.Compress(f_strSource, f_strFolder));
            Assert.Equal(s_stored, ReadArchive(Path.Combine(f_strFolder, "src.zip"))["sub/b.bin"]);
        }

        [Fact]
        public void Compress_SingleFile_StoresItUnderItsName()
        {
            string f_strArchive = Path.Combine(m_strDir, "c.zip");
            File.WriteAllBytes(Path.Combine(m_strDir, "good.docx"), s_stored);
            Assert.True(SysZipUtility.Compress(m_strDir + "\\good.docx", f_strArchive));
            var f_dictEntries = ReadArchive(f_strArchive);
            Assert.Equal("good.docx", Assert.Single(f_dictEntries.Keys));
            Assert.Equal(s_stored, f_dictEntries["good.docx"]);
        }

        [Fact]
        public void Compress_WithoutArchivePath_WritesBaseDirectoryPlusSourceNameZip()
        {
            string f_strSource = Path.Combine(m_strDir, Path.GetFileName(m_strDir));
            string f_strArchive = AppDomain.CurrentDomain.BaseDirectory + Path.GetFileName(m_strDir) + ".zip";
            MakeSourceFolder(f_strSource);
            try
            {
                Assert.True(SysZipUtility.Compress(f_strSource));
                Assert.Equal(s_stored, ReadArchive(f_strArchive)["sub/b.bin"]);
            }
            finally
            {
                File.Delete(f_strArchive);
            }
        }

        [Fact]
        public void Decompress_MissingArchive_ThrowsFileDoesNotExist()
        {
            string f_strMissing = Path.Combine(m_strDir, "missing.zip");
            Assert.Throws<FileDoesNotExistException>(() => SysZipUtility.Decompress(f_strMissing, Path.Combine(m_strDir, "out")));
            Assert.Throws<FileDoesNotExistException>(() => SysZipUtility.Decompress(f_strMissing));
        }

        [Fact]
        public void StopFlags_HaltDecompressAndCompress()
        {
            string f_strOut = Path.Combine(m_strDir, "out");
            string f_strSource = Path.Combine(m_strDir, Path.GetFileName(m_strDir));
            string f_strDefaultArchive = AppDomain.CurrentDomain.BaseDirectory + Path.GetFileName(m_strDir) + ".zip";
            string f_strArchive = MakeArchive("t.zip");
            MakeSourceFolder(f_strSource);
            try
            {
                SysZipUtility.StopDecompress = true;
                SysZipUtility.StopCompress = true;
                Assert.False(SysZipUtility.Decompress(f_strArchive, f_strOut));
                Assert.False(Directory.Exists(f_strOut));
                Assert.False(SysZipUtility.Compress(f_strSource, Path.Combine(m_strDir, "c.zip")));
                Assert.Empty(ReadArchive(Path.Combine(m_strDir, "c.zip")));
                Assert.False(SysZipUtility.Compress(f_strSource));
                Assert.False(File.Exists(f_strDefaultArchive));
            }
            finally
            {
                File.Delete(f_strDefaultArchive);
                SysZipUtility.StopDecompress = false;
                SysZipUtility.StopCompress = false;
            }
        }

        [Theory]
        [InlineData("../evil.bin")]
        [InlineData("..\\evil.bin")]
        public void Decompress_SkipsEntryOutsideOutputFolder(string p_strEntryName)
        {
            string f_strOut = Path.Combine(m_strDir, "out");
            Assert.True(SysZipUtility.Decompress(MakeArchive("t.zip", p_strEntryName), f_strOut));
            Assert.Equal(s_deflated, File.ReadAllBytes(Path.Combine(f_strOut, "a.txt")));
            Assert.Empty(Directory.GetFiles(m_strDir, "evil.bin", SearchOption.AllDirectories));
        }
    }
}
