/*
 * Checks GetMd5String against three well-known digests. The empty and short strings each fit one
 * padded block, and the 80-character string needs two, since ((80+8)/64+1)*64 = 128.
 */
using Ads;
using Xunit;

public class MD5HelperTests
{
    [Fact]
    public void GivesTheKnownDigests()
    {
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Helper.GetMd5String(""));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Helper.GetMd5String("abc"));
        Assert.Equal("57edf4a22be3c955ac49da2e2107b67a", MD5Helper.GetMd5String("12345678901234567890123456789012345678901234567890123456789012345678901234567890"));
    }
}
