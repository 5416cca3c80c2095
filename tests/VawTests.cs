/*
 * Xunit tests checking that the vaw class turns the encrypted fixtures call.vaw and call.rc4 back
 * into call.wav and returns the expected vawErr codes. Each test builds a new vaw with a
 * passphrase and passes an open BinaryReader to vawDecrypt or rc4Decrypt. It then either compares
 * the destination bytes with call.wav or checks that no destination file was created.
 */
using System.IO;
using com.selraren;
using Xunit;

namespace callIndicator.Tests
{
    public class VawTests
    {
        private static string data(string name)
        {
            // Fixtures are looked up in a data folder next to the compiled test assembly, not the
            // working directory.
            return Path.Combine(Path.GetDirectoryName(typeof(VawTests).Assembly.Location), "data", name);
        }

        private static BinaryReader open(string name)
        {
            // The caller owns the reader and disposes it through using, which also closes the file
            // stream.
            return new BinaryReader(File.OpenRead(data(name)));
        }

        [Fact]
        public void VawFileDecryptsToTheRecording()
        {
            string destination = Path.GetTempFileName();
            byte[] newSha;
            using (BinaryReader source = open("call.vaw"))
            {
                Assert.Equal(vaw.vawErr.ok, new vaw("secret").vawDecrypt(source, destination, source.BaseStream.Length, out newSha));
            }
            Assert.Equal(File.ReadAllBytes(data("call.wav")), File.ReadAllBytes(destination));
            // The hash handed back through newSha must equal a SHA-1 of the expected plaintext.
            Assert.Equal(System.Security.Cryptography.SHA1.Create().ComputeHash(File.ReadAllBytes(data("call.wav"))), newSha);
        }

        [Fact]
        public void Rc4FileDecryptsToTheRecording()
        {
            string destination = Path.GetTempFileName();
            using (BinaryReader source = open("call.rc4"))
            {
                Assert.Equal(vaw.vawErr.ok, new vaw("secret").rc4Decrypt(source, destination));
            }
            Assert.Equal(File.ReadAllBytes(data("call.wav")), File.ReadAllBytes(destination));
        }

        [Fact]
        public void WrongPassphraseLeavesNoDestination()
        {
            // GetRandomFileName only makes up a name and creates no file, so File.Exists below
            // shows whether vawDecrypt created the destination.
            string destination = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            byte[] newSha;
            using (BinaryReader source = open("call.vaw"))
            {
                Assert.Equal(vaw.vawErr.wrongPassphrase, new vaw("wrong").vawDecrypt(source, destination, source.BaseStream.Length, out newSha));
            }
            Assert.False(File.Exists(destination));
        }

        [Fact]
        public void EmptyPassphraseWritesNothing()
        {
            string destination = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            byte[] newSha;
            using (BinaryReader source = open("call.vaw"))
            {
                Assert.Equal(vaw.vawErr.noPassphrase, new vaw("").vawDecrypt(source, destination, source.BaseStream.Length, out newSha));
                // Both calls share one reader and one destination, so the File.Exists check covers
                // both calls.
                Assert.Equal(vaw.vawErr.noPassphrase, new vaw("").rc4Decrypt(source, destination));
            }
            Assert.False(File.Exists(destination));
        }

        [Fact]
        public void InputShorterThanTheHashIsAFileError()
        {
            byte[] newSha;
            using (BinaryReader source = new BinaryReader(new MemoryStream(new byte[19])))
            {
                // Nineteen bytes is one short of the 20 bytes of a SHA-1 digest, the hash type
                // that newSha is checked against above.
                Assert.Equal(vaw.vawErr.fileError, new vaw("secret").vawDecrypt(source, Path.GetTempFileName(), 19, out newSha));
            }
        }
    }
}
