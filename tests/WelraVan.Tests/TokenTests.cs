using System.Collections.Generic;
using ASPTypeLibrary;
using WelraVan;
using Xunit;

namespace WelraVan.Tests
{
    public class TokenTests
    {
        private static Request RequestFrom(string sRemoteAddr)
        {
            return new Request("http://host/vd/Helpdesk_All/page.asp", null,
                               new Dictionary<string, string> { { "REMOTE_ADDR", sRemoteAddr } });
        }

        [Fact]
        public void TokenIsValidForTheSameAddressOnly()
        {
            string sToken = new VNTokenMgr().Generate(RequestFrom("10.1.2.3"));

            Assert.Equal(32, sToken.Length);
            Assert.True(VNTokenMgr.Validate(sToken, RequestFrom("10.1.2.3")));
            Assert.False(VNTokenMgr.Validate(sToken, RequestFrom("10.1.2.4")));
            Assert.False(VNTokenMgr.Validate("", RequestFrom("10.1.2.3")));
        }
    }
}
