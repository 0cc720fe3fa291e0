/*
 * Tests the licence helpers on their own, without any window. The licence info object must turn a
 * string into different text and back, and the validator's expiry, full and demo checks must
 * follow the version and status numbers it is given. Storage use is counted against the size limit
 * in the module details, and the converter turns size text into bytes and byte counts back into
 * text.
 */
using CloudInterfaces;
using System;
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
            // The last 12 characters are replaced by another 12, so the length stays the same and
            // only the tail differs; decrypting the altered text must not give the plaintext back.
            Assert.NotEqual("client secret 42", info.Decrypt(strCipher.Substring(0, strCipher.Length - 12) + "AAAAAAAAAAA=", true));
        }

        // Only a working full licence is full-valid; a demo passes the expiry check; no licence (0) passes nothing.
        [Theory]
        [InlineData(EnumSoftwareversionId.DemoLicense, (EnumLicenseStatus)0, true, false, true)]
        [InlineData(EnumSoftwareversionId.FullLicense, EnumLicenseStatus.NormalWorking, true, true, false)]
        [InlineData(EnumSoftwareversionId.FullLicense, EnumLicenseStatus.Expired, false, false, false)]
        [InlineData((EnumSoftwareversionId)0, (EnumLicenseStatus)0, false, false, false)]
        public void ChecksFollowVersionAndStatus(EnumSoftwareversionId version, EnumLicenseStatus status, bool bExpiry, bool bFull, bool bDemo)
        {
            // Version and status are stored as ints, which is why the rows can pass the cast value
            // 0. The second argument is a new braced GUID on every run.
            CLicenseValidator validator = new CLicenseValidator(new ModuleWiseLicenseDetails
            {
                m_strModuleName = "Amazon S3",
                m_iSoftwareVersion = (int)version,
                m_iLicenseStatus = (int)status,
                m_strLicenseID = Guid.NewGuid().ToString(),
                m_strSizeWithType = "2 GB"
            }, "{" + Guid.NewGuid() + "}");
            // Each check takes the same message string by reference; only the returned booleans
            // are asserted, not the text.
            string strErr = "";
            Assert.Equal(bExpiry, validator.CheckForExpiry(ref strErr));
            Assert.Equal(bFull, validator.CheckForFullValid(ref strErr));
            Assert.Equal(bDemo, validator.CheckForDemo(ref strErr));
        }

        [Fact]
        public void StorageIsMeteredAgainstTheLimit()
        {
            CLicenseValidator validator = new CLicenseValidator(new ModuleWiseLicenseDetails
            {
                m_strModuleName = "Amazon S3",
                m_iSoftwareVersion = (int)EnumSoftwareversionId.FullLicense,
                m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking,
                m_strLicenseID = Guid.NewGuid().ToString(),
                m_strSizeWithType = "1 KB"
            }, "{" + Guid.NewGuid() + "}");
            // The limit "1 KB" is 1024 bytes. A 1000-byte request fits, AddStorage records it and
            // leaves 24, so a further 25 is refused.
            Assert.True(validator.CheckStorageLeft(1000));
            Assert.True(validator.AddStorage(1000));
            Assert.False(validator.CheckStorageLeft(25));
        }

        /// <summary>
        /// Units are binary: 3 KB is 3 × 1024 = 3072 and 2 GB is 2 × 1024³ = 2147483648. Text with
        /// no size and unit gives 0.
        /// </summary>
        [Theory]
        [InlineData("3 KB", 3072L)]
        [InlineData("2 GB", 2147483648L)]
        [InlineData("bad", 0L)]
        public void StorageSizeConvertsToBytes(string strSize, long lBytes)
        {
            Assert.Equal(lBytes, CStorageConverter.ConvertStorageToByte(strSize));
        }

        /// <summary>
        /// The expected text is the scaled value with its unit, then the exact count in brackets.
        /// 1536 / 1024 = 1.5 KB and 3221225472 / 1024³ = 3 GB, while 512 is under 1024 and stays in
        /// bytes.
        /// </summary>
        [Theory]
        [InlineData("512", "512 bytes (512 bytes)")]
        [InlineData("1536", "1.5 KB (1536 bytes)")]
        [InlineData("3221225472", "3 GB (3221225472 bytes)")]
        public void StorageSizeShowsWithUnit(string strBytes, string strShown)
        {
            Assert.Equal(strShown, CStorageConverter.GetStorageWithUnit(strBytes));
        }
    }
}
