/*
 * Encrypts a folder holding a text file and a binary file with Encryption.EncryptFolder, then
 * restores it with Encryption.Decrypt. It checks that both files come back byte for byte and that
 * another password yields no files.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void EncryptFolderThenDecryptGivesTheFilesBackOnlyWithThePassword()
        {
            Game.Fresh();
            string folder = Path.Combine(Game.Data, "pack");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "first file");
            File.WriteAllBytes(Path.Combine(folder, "b.bin"), new byte[] { 0, 1, 2, 250, 251 });

            Encryption.EncryptFolder(folder, Game.Data + "/pack.enc", "secret");
            // No zip named after the folder is left beside it once encryption is done.
            Assert.False(File.Exists(folder + ".zip"));
            // Decrypt takes a progress counter by reference; the test never reads it.
            int progress = 0;
            Encryption.Decrypt(ref progress, Game.Data + "/pack.enc", Game.Data + "/out", "secret");
            // Decrypt extracts into a subfolder named after the encrypted folder, under the output
            // path.
            Assert.Equal("first file", File.ReadAllText(Game.Data + "/out/pack/a.txt"));
            Assert.Equal(new byte[] { 0, 1, 2, 250, 251 }, File.ReadAllBytes(Game.Data + "/out/pack/b.bin"));

            // A wrong key mostly fails on the padding; where the padding happens to fit, what comes out is no zip.
            try { Encryption.Decrypt(ref progress, Game.Data + "/pack.enc", Game.Data + "/wrong", "other"); }
            catch (System.Security.Cryptography.CryptographicException) { }
            // Whichever way the wrong password fails, no extracted file may appear.
            Assert.False(File.Exists(Game.Data + "/wrong/pack/a.txt"));
        }
    }
}
