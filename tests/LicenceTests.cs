using CloudInterfaces;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        [Fact]
        public void EncryptedTextDecryptsBackAndWrongTextDoesNot()
        {
            ReadWriteLicenseInfo info = new ReadWriteLicenseInfo();
            string strCipher = info.Encrypt("client secret 42", true);
            Assert.NotEqual("client secret 42", strCipher);
            Assert.Equal("client secret 42", info.Decrypt(strCipher, true));
            Assert.NotEqual("client secret 42", info.Decrypt(strCipher.Substring(0, strCipher.Length - 12) + "AAAAAAAAAAA=", true));
        }
    }
}
