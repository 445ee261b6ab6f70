namespace PrinoVex.Zip.SysZipUtils
{
    /// <summary>
    /// Reports the progress of a decompression, in percent, to DeflateProgressChanged.
    /// </summary>
    public delegate void DeflateProgress(int p_percentage);

    /// <summary>
    /// Reports the progress of one archive operation, in percent, to eProgressPercent.
    /// </summary>
    public delegate void ProgressPercent(int p_percentage);

    /// <summary>
    /// Instance calls of SysZipUtility.
    /// </summary>
    public interface ISysZipUtils
    {
        bool DecompressArchive(string p_strSourceArchivePath);

        bool DecompressArchive(string p_strSourceArchivePath, string p_strOutputArchivePath);
    }
}
