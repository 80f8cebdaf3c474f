/*
 * Checks that Encrypt changes the text and that Decrypt gives it back with the same password. With
 * another password, Decrypt may either throw CryptographicException or return some other text, and
 * the test passes in both cases.
 */
using AttendanceSolution.Class;
using System.Security.Cryptography;
using Xunit;

public class EncryptionDecryptionTests
{
    [Fact]
    public void DecryptGivesTheTextBackWithThePasswordOnly()
    {
        EncryptionDecryption crypt = new EncryptionDecryption();
        string secret = crypt.Encrypt("attendance", "pass");
        Assert.NotEqual("attendance", secret);
        Assert.Equal("attendance", crypt.Decrypt(secret, "pass"));

        string other = null;
        try { other = crypt.Decrypt(secret, "other"); } catch (CryptographicException) { }
        Assert.NotEqual("attendance", other);
    }
}
