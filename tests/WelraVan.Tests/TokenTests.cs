/*
 * Tests that VNTokenMgr tokens pass Validate only for the client address they were generated for,
 * and that a digest built without the manager's key is refused.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ASPTypeLibrary;
using WelraVan;
using Xunit;

namespace WelraVan.Tests
{
    public class TokenTests
    {
        /// <summary>
        /// Builds a request that carries only a REMOTE_ADDR server variable, so the client address
        /// is the one input that varies between the requests.
        /// </summary>
        private static Request RequestFrom(string sRemoteAddr)
        {
            return new Request("http://host/vd/Helpdesk_All/page.asp", null,
                               new Dictionary<string, string> { { "REMOTE_ADDR", sRemoteAddr } });
        }

        [Fact]
        public void TokenIsValidForTheSameAddressOnly()
        {
            string sToken = new VNTokenMgr().Generate(RequestFrom("10.1.2.3"));

            Assert.Equal(64, sToken.Length);
            Assert.True(VNTokenMgr.Validate(sToken, RequestFrom("10.1.2.3")));
            Assert.False(VNTokenMgr.Validate(sToken, RequestFrom("10.1.2.4")));
            // An empty token must fail even for the matching address.
            Assert.False(VNTokenMgr.Validate("", RequestFrom("10.1.2.3")));
        }

        [Fact]
        public void TokenMadeWithoutTheKeyIsRefused()
        {
            byte[] aSeed = Encoding.ASCII.GetBytes("10.1.2.3" + DateTime.Now.ToString("yyyyMMddHHmm"));
            // Unkeyed MD5 of the address plus the current minute, as uppercase hex with no
            // separators.
            string sForged = BitConverter.ToString(MD5.Create().ComputeHash(aSeed)).Replace("-", "");

            Assert.False(VNTokenMgr.Validate(sForged, RequestFrom("10.1.2.3")));
        }
    }
}
