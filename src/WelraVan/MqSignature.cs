using System;
using System.Collections.Generic;
using System.Linq;
using MqUtilsNET;
using System.Web;
using System.Web.Security;

namespace WelraVan
{
    internal class SessionContext
    {
        public string UserName;
        public int SessionID;
    }

    public static class MqSignature
    {
        public static bool VerifySignature(string Signature, HttpRequest Request, bool Encrypt, bool Hash, object SignatureParams, int NumMins=2)
        {
            // We will check the signature that was given to us to see if it's correct.  To do that, we will
            // go back n minutes and re-create the signature that should've been given to us and compare it to
            // the one that we received
            if (!String.IsNullOrWhiteSpace(Signature))
            {
                // We will get a list of signatures that might be correct at this time.
                List<string> Signatures = GetPossibleSignatures(Request, Encrypt, Hash, SignatureParams, NumMins);
                // We will check and see whether the signature that we received is in our list of valid signatures
                if (Signatures.Contains(Signature))
                {
                    // Success!!!
                    return true;
                }
            }

            // Failure
            return false;
        }

        private static List<string> GetPossibleSignatures(HttpRequest Request, bool Encrypt, bool Hash, object SignatureParams, int NumMinsInPast)
        {
            List<string> Signatures = new List<string>();

            // Make sure the number of minutes in past is not negative
            if (NumMinsInPast < 0)
            {
                NumMinsInPast = 0;
            }

            // Get signature for last "n" minutes
            for (long i = 0; i < NumMinsInPast; ++i)
            {
                Signatures.Add(DoGetSignature(Request, Encrypt, Hash, SignatureParams, i));
            }

            return Signatures;
        }

        private static string DoGetSignature(HttpRequest Request, bool Encrypt, bool Hash, object SignatureParams, long MinDiff)
        {
            // YYYYMMDDHHMM format
            string DateFormatString = "yyyyMMddHHmm";

            // Point to our session information
            string UnEncryptedSignature = "";
            
            if( Request != null ){
                UnEncryptedSignature = Request.ServerVariables["HTTP_HOST"] + Request.ServerVariables["REMOTE_ADDR"] + Request.ServerVariables["APPL_PHYSICAL_PATH"];
            }

            // Add any signature parameters..
            UnEncryptedSignature = UnEncryptedSignature + String.Join("", (SignatureParams as System.Collections.IEnumerable ?? new[] { SignatureParams }).Cast<object>());

            // Get date as a string
            DateTime CurrentTime = DateTime.Now;
            CurrentTime = CurrentTime.AddMinutes(-MinDiff);
            UnEncryptedSignature = UnEncryptedSignature + CurrentTime.ToString(DateFormatString);

            string Signature = UnEncryptedSignature;
            
            // Encrypt
            if (Encrypt)
            {
                Mqsysutils40.CMqStringManipulation objTypeLib = new Mqsysutils40.CMqStringManipulation();
                Signature = objTypeLib.MqEncrypt(ref UnEncryptedSignature);
            }

            // Hash
            if (Hash)
            {
                Signature = FormsAuthentication.HashPasswordForStoringInConfigFile(Signature, "MD5").ToLower();
            }

            return Signature;
        }
    }
}
