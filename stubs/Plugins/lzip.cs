// Stand-in for the lzip native zip plug-in for Unity (global class lzip), written from the project's
// callers (src/Encryption.cs, Export.cs, UploadEX.cs, DownloadEX.cs, Import.cs) over
// System.IO.Compression. Only the members they call. Like the native plug-in it does not throw: a
// failure is printed as a warning and returned as a negative code.
using System;
using System.IO;
using System.IO.Compression;

public static class lzip
{
    /// <summary>
    /// Writes sourceDir into a new zipArchive with the folder itself as the top entry
    /// ("folder/..."), which is what DownloadEX and CCCEFilterScript read back after extracting.
    /// Both callers pass includeRoot false and still expect that folder, so it is always kept.
    /// Returns 1, or a negative code on failure.
    /// </summary>
    public static int compressDir(string sourceDir, int levelOfCompression, string zipArchive, bool includeRoot)
    {
        try
        {
            string dir = sourceDir.TrimEnd('/', '\\');
            if (File.Exists(zipArchive)) File.Delete(zipArchive);
            ZipFile.CreateFromDirectory(dir, zipArchive, Level(levelOfCompression), true);
            return 1;
        }
        catch (Exception e)
        {
            return Fail("compressDir", e, -1);
        }
    }

    /// <summary>
    /// Adds inFilePath to zipArchive under its file name (or fileName when given). append keeps what
    /// the zip holds; otherwise a new zip is written. comment is not kept. Returns 1, or a negative
    /// code on failure.
    /// </summary>
    public static int compress_File(int levelOfCompression, string zipArchive, string inFilePath, bool append, string fileName, string comment)
    {
        try
        {
            if (!File.Exists(inFilePath)) throw new FileNotFoundException("no such file", inFilePath);
            if (!append && File.Exists(zipArchive)) File.Delete(zipArchive);
            string entryName = string.IsNullOrEmpty(fileName) ? Path.GetFileName(inFilePath) : fileName;
            using (ZipArchive zip = ZipFile.Open(zipArchive, File.Exists(zipArchive) ? ZipArchiveMode.Update : ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(inFilePath, entryName, Level(levelOfCompression));
            }
            return 1;
        }
        catch (Exception e)
        {
            return Fail("compress_File", e, -1);
        }
    }

    /// <summary>
    /// Extracts every entry of zipArchive under outPath, overwriting. progress is set to the count
    /// of files extracted. Returns 1 when done, or a negative code on failure.
    /// </summary>
    public static int decompress_File(string zipArchive, string outPath, ref int progress)
    {
        try
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
            {
                Directory.CreateDirectory(outPath);
                int files = 0;
                foreach (ZipArchiveEntry entry in zip.Entries)
                    if (entry.Name.Length > 0) files++;
                zip.ExtractToDirectory(outPath, true);
                progress = files;
            }
            return 1;
        }
        catch (Exception e)
        {
            return Fail("decompress_File", e, -1);
        }
    }

    /// <summary>
    /// Extracts the one entry named entry of zipArchive to the file path fullPathAndName,
    /// overwriting. Returns 1, -1 when the zip cannot be read, -2 when it has no such entry.
    /// </summary>
    public static int extract_entry(string zipArchive, string entry, string fullPathAndName)
    {
        try
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
            {
                ZipArchiveEntry found = zip.GetEntry(entry);
                if (found == null || found.Name.Length == 0)
                {
                    UnityEngine.Debug.LogWarning("lzip.extract_entry: " + zipArchive + " has no entry " + entry);
                    return -2;
                }
                string folder = Path.GetDirectoryName(Path.GetFullPath(fullPathAndName));
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                found.ExtractToFile(fullPathAndName, true);
            }
            return 1;
        }
        catch (Exception e)
        {
            return Fail("extract_entry", e, -1);
        }
    }

    static CompressionLevel Level(int level)
    {
        if (level <= 0) return CompressionLevel.NoCompression;
        if (level <= 5) return CompressionLevel.Fastest;
        if (level <= 8) return CompressionLevel.Optimal;
        return CompressionLevel.SmallestSize;
    }

    static int Fail(string what, Exception e, int code)
    {
        UnityEngine.Debug.LogWarning("lzip." + what + ": " + e.Message);
        return code;
    }
}
