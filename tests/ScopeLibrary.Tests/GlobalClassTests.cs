/*
 * Tests of GlobalClass covering authorisation-code decoding and checking, deletion of the document
 * library and daily logging, each run over fresh folders.
 */
using Scope_Library.Properties;
using System;
using System.IO;
using Xunit;

namespace Scope_Library.Tests
{
    public class GlobalClassTests
    {
        [Fact]
        public void DecodeAuthCodeReadsClientAndEnAuExpiryAndRejectsMalformedCodes()
        {
            TestFolders.Use();
            // A code is the Base64 of a client prefix, a dash and an en-AU day/month/year expiry,
            // so 1/02/2027 reads as 1 February 2027.
            var code = GlobalClass.DecodeAuthCode(StringCipher.Base64Encode("ACME-1/02/2027"));
            Assert.True(code.valid);
            Assert.Equal("ACME", code.client);
            Assert.Equal(new DateTime(2027, 2, 1), code.expiryDate);

            // A space instead of the dash, or text that is not Base64, gives an invalid code
            // rather than an exception.
            Assert.False(GlobalClass.DecodeAuthCode(StringCipher.Base64Encode("ACME 1/02/2027")).valid);
            Assert.False(GlobalClass.DecodeAuthCode("not Base64!").valid);
        }

        [Fact]
        public void ValidatAuthCodeRefusesOtherClientsUnlessTheServerAgreesAndExpiredSlCodes()
        {
            var acme = StringCipher.Base64Encode("ACME-1/02/2027");
            using (var server = new CatalogueServer())
            {
                Settings.Default.jsonlastdownload = "";
                // The stub server does not agree to this client, so the code is refused despite
                // its future expiry.
                Assert.False(GlobalClass.validatauthecode(acme));
                // A code for client SL whose expiry has passed is refused.
                Assert.False(GlobalClass.validatauthecode(StringCipher.Base64Encode("SL-1/02/2020")));

                // An error status, or no server at all, refuses too.
                GlobalClass.authoriseurl = GlobalClass.cataloguepdfurl + "index.php/api/unknown";
                Assert.False(GlobalClass.validatauthecode(acme));
            }
            // The stub has been disposed at this point, so the server cannot be reached and the
            // code is still refused.
            Assert.False(GlobalClass.validatauthecode(acme));
        }

        [Fact]
        public void KillDeletesTheDocumentLibraryFolder()
        {
            TestFolders.Use();
            Directory.CreateDirectory(GlobalClass.documentLibraryFolder);
            File.WriteAllText(Path.Combine(GlobalClass.documentLibraryFolder, "Shaker.scope"), "");
            // kill removes the folder itself along with its contents.
            GlobalClass.kill();
            Assert.False(Directory.Exists(GlobalClass.documentLibraryFolder));
        }

        [Fact]
        public void LogAppendsToTheDaysScopelog()
        {
            TestFolders.Use();
            GlobalClass.Log("first entry");
            GlobalClass.Log("second entry");
            var text = TestFolders.LogText();
            Assert.True(text.IndexOf("first entry") >= 0);
            // The second entry follows the first, which shows that Log appends to the day's file
            // instead of overwriting it.
            Assert.True(text.IndexOf("first entry") < text.IndexOf("second entry"));
        }
    }
}
