// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): the error a token call returns.
using System;
using Net.Sf.Pkcs11.Wrapper;

namespace Net.Sf.Pkcs11
{
    public class TokenException : Exception
    {
        public CKR ErrorCode { get; private set; }

        public TokenException(CKR errorCode)
            : base(errorCode.ToString())
        {
            ErrorCode = errorCode;
        }
    }
}

namespace Net.Sf
{
    public class UnsupportedCertificateException : Exception
    {
        public UnsupportedCertificateException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
