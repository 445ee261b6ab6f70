using System.IO;
using Xunit;

namespace PrinoVex.Zip.SysZipUtils.Tests
{
    public class SysZipUtilityTests
    {
        [Fact]
        public void Smoke()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zt");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "hello");
            Assert.True(SysZipUtility.Compress(dir, Path.Combine(Path.GetTempPath(), "zt.zip")));
            Assert.True(SysZipUtility.Decompress(Path.Combine(Path.GetTempPath(), "zt.zip"), Path.Combine(Path.GetTempPath(), "zt_out")));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(Path.GetTempPath(), "zt_out", "a.txt")));
        }
    }
}
