/*
 * Tests for License that issue licences from comma-separated hardware ID, start date and month
 * text, and pin how reading back and checking treat the key, term and malformed fields.
 */
namespace JALNENOR.Helper.Common.Tests
{
    using System;
    using Xunit;

    public class LicenseTests
    {
        private const string Key = "secretkey";

        // {0} is today, {1} is 13 months ago
        private static string Text(string format)
        {
            // Dates are relative to now, so a 6-month licence starting today is still in term,
            // while a 12-month one starting 13 months ago has run out.
            return string.Format(format, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddMonths(-13).ToString("yyyy-MM-dd"));
        }

        [Fact]
        public void GetLicenseEncryptsWithTheKeysFirstEightCharacters()
        {
            string license = License.GetLicense("HW-1,2026-10-01,6", Key);
            Assert.NotEqual("HW-1,2026-10-01,6", license);
            // The decoded bytes must fill whole 8-byte blocks.
            Assert.Equal(0, Convert.FromBase64String(license).Length % 8);
            // "secretkeXYZ" shares "secretke" with the key, so the licence matches; "secretKey"
            // differs at the seventh character, so it does not.
            Assert.Equal(license, License.GetLicense("HW-1,2026-10-01,6", "secretkeXYZ"));
            Assert.NotEqual(license, License.GetLicense("HW-1,2026-10-01,6", "secretKey"));
        }

        [Fact]
        public void GetCodeReadsTheLicenceBack()
        {
            Assert.Equal("HW-1,2026-10-01,6", License.GetCode(License.GetLicense("HW-1,2026-10-01,6", Key), Key));
        }

        [Theory]
        [InlineData("HW-1,{0},6")]
        [InlineData("HW-1,{1},0")]
        public void CheckLicenseAcceptsItsHardwareIdWithinTheTermOrWithNoEnd(string format)
        {
            Assert.True(License.CheckLicense("HW-1", Key, License.GetLicense(Text(format), Key)));
        }

        [Theory]
        [InlineData("HW-2,{0},6", Key)]
        [InlineData("HW-1,{1},12", Key)]
        [InlineData("HW-1,{0},6", "otherkey")]
        [InlineData("HW-1,{0}", Key)]
        [InlineData("HW-1,{0},6,x", Key)]
        [InlineData("HW-1,not a date,6", Key)]
        [InlineData("HW-1,{0},six", Key)]
        public void CheckLicenseRefuses(string format, string issueKey)
        {
            // Each case breaks one thing: the hardware ID, the term, the key, too few or too many
            // fields, or an unreadable date or month count.
            Assert.False(License.CheckLicense("HW-1", Key, License.GetLicense(Text(format), issueKey)));
        }

        [Fact]
        public void InputThatDoesNotDecryptIsHandedBackAndRefused()
        {
            Assert.Equal("no licence", License.GetCode("no licence", Key));
            Assert.False(License.CheckLicense("HW-1", Key, "no licence"));
        }

        [Fact]
        public void GetLicenseWithAKeyShorterThanEightCharactersHandsBackItsText()
        {
            // With fewer than eight key characters, the text comes back unchanged.
            Assert.Equal("HW-1,2026-10-01,6", License.GetLicense("HW-1,2026-10-01,6", "short"));
        }
    }
}
