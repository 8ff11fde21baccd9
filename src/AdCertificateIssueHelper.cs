using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;

namespace DradaLor
{
  /// <summary>
  /// This class enables CA client side enrollment.
  /// 
  /// It wraps around the Microsoft Certificate Enrollment
  /// (CERTCLILib.dll, CERTENROLLLib.dll) and Certificate Services
  /// Client Certificate Request (CERTCLILib.dll, CERTCLILib.dll)
  /// to make the CA client side enrollment process easier to
  /// work with.
  /// 
  /// TR: Bu sinif CA tarafindaki onaya dayanan cift yonlu iklim
  /// gerektiren yazlimlari istemci tarafinda calistirabilmek web
  /// uzerinden gelistirilmis CA tarafina istemciden (degerli veri)
  /// iletebilmek icin gerekli altyapiyi kodsal sarmallarda (method call)
  /// toplar.
  /// </summary>
  public static class AdCertificateIssueHelper
  {
    public enum CertificateConfiguration
    {
      CC_DEFAULTCONFIG = 0,
      CC_UIPICKCONFIG = 0x1,
      CC_FIRSTCONFIG = 0x2,
      CC_LOCALCONFIG = 0x3,
      CC_LOCALACTIVECONFIG = 0x4,
      CC_UIPICKCONFIGSKIPLOCALCA = 0x5
    }

    /// <summary>
    /// Input and output values share numbers, and an input value is ORed with a Format value. For
    /// example, CR_IN_BASE64 | CR_IN_PKCS10 is 0x101. Only CR_IN_BASE64 is passed here, which
    /// leaves the format as "any".
    /// </summary>
    public enum Encoding
    {
      CR_IN_BASE64HEADER = 0,
      CR_IN_BASE64       = 0x1,
      CR_IN_BINARY       = 0x2,
      CR_IN_ENCODEANY    = 0xff,
      CR_OUT_BASE64HEADER = 0,
      CR_OUT_BASE64      = 0x1,
      CR_OUT_BINARY      = 0x2
    }

    public enum Format
    {
      CR_IN_FORMATANY = 0,
      CR_IN_PKCS10    = 0x100,
      CR_IN_KEYGEN    = 0x200,
      CR_IN_PKCS7     = 0x300,
      CR_IN_CMC       = 0x400
    }

    public enum RequestDisposition
    {
      CR_DISP_INCOMPLETE      = 0,
      CR_DISP_ERROR           = 0x1,
      CR_DISP_DENIED          = 0x2,
      CR_DISP_ISSUED          = 0x3,
      CR_DISP_ISSUED_OUT_OF_BAND = 0x4,
      CR_DISP_UNDER_SUBMISSION = 0x5,
      CR_DISP_REVOKED         = 0x6,
      CCP_DISP_INVALID_SERIALNBR = 0x7,
      CCP_DISP_CONFIG         = 0x8,
      CCP_DISP_DB_FAILED      = 0x9
    }
    /// <summary>
    /// Takes the text after the first "CN=" up to the nearest comma, slash or end of string, so
    /// "CN=Test User, OU=Staff" gives "Test User"; a quoted value, as in "CN=\"Doe, John\"", is
    /// taken whole without its quotes. Only the first match is used, and the value is not trimmed.
    /// </summary>
    static readonly Regex commonNameRegularExpression = new Regex("CN=(?:\"(?<name>(?:[^\"]|\"\")*)\"|(?<name>.+?))(?:[,/]|$)", RegexOptions.Compiled);

    /// <summary>
    /// The key is generated on the card before the authority is contacted. If the request later
    /// throws, the key stays on the card without a certificate.
    /// </summary>
    public static void IssueCertificate(string commonName, string pin, string readerName = null, string templateName = "SmartcardUser", string cryptoProviderName = "Microsoft Base Smart Card Crypto Provider")
    {
      CERTENROLLLib.CX509PrivateKey privateKey = new CERTENROLLLib.CX509PrivateKeyClass();
      privateKey.ProviderName = cryptoProviderName;
      privateKey.Length = 2048;
      privateKey.KeySpec = CERTENROLLLib.X509KeySpec.XCN_AT_KEYEXCHANGE;
      privateKey.KeyUsage = CERTENROLLLib.X509PrivateKeyUsageFlags.XCN_NCRYPT_ALLOW_ALL_USAGES;
      if (!string.IsNullOrEmpty(pin))
      {
        privateKey.Pin = pin;
      }
      if (!string.IsNullOrEmpty(readerName))
      {
        privateKey.ReaderName = readerName;
      }
      // Create must run before InitializeFromPrivateKey, because the request is built from the
      // public key of the created key.
      privateKey.Create();

      CERTENROLLLib.IX509CertificateRequestPkcs10 userRequest = new CERTENROLLLib.CX509CertificateRequestPkcs10Class();
      userRequest.InitializeFromPrivateKey(CERTENROLLLib.X509CertificateEnrollmentContext.ContextUser, privateKey, templateName);
      CERTENROLLLib.CX500DistinguishedName distinguishedName = new CERTENROLLLib.CX500DistinguishedNameClass();
      // commonName is quoted, with any quote in it doubled, so a comma or equals sign in it stays
      // part of the one name.
      string distinguishedNameString = string.Format("CN = \"{0}\"", commonName.Replace("\"", "\"\""));
      distinguishedName.Encode(distinguishedNameString, CERTENROLLLib.X500NameFlags.XCN_CERT_NAME_STR_NONE);
      userRequest.Subject = distinguishedName;

      CERTENROLLLib.IX509Enrollment2 enrollment = new CERTENROLLLib.CX509EnrollmentClass();
      enrollment.InitializeFromRequest(userRequest);
      // The PKCS#10 request is taken out as base64 and decoded again in GetCertificate, where it
      // is wrapped in a CMC request signed by the agent.
      string requestResult = enrollment.CreateRequest(CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64);
      string certificateData = GetCertificate(requestResult, templateName);
      if (!string.IsNullOrEmpty(certificateData))
      {
        // Writes the issued certificate next to the key created above. Enroll throws for any
        // outcome other than issued, so this is skipped only for an empty result.
        privateKey.set_Certificate(CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64, certificateData);
      }
    }

    /// <summary>
    /// Determines whether current user is a certificate manager.
    /// </summary>
    public static bool IsUserEnrollmentAgent()
    {
      // Counts only valid certificates from the EnrollmentAgent template in the current user's
      // personal store.
      return GetEnrollmentAgentCertificates().Count > 0;
    }

    /// <summary>
    /// Determines whether current Enterprise CA is available.
    /// </summary>
    public static bool IsCaAvailable()
    {
      try
      {
        // The configuration string is discarded. Only whether GetConfig throws decides the result.
        GetCAConfiguration();
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    private static string GetCertificate(string base64EncodedRequestData, string certificateTemplateName)
    {
      CERTENROLLLib.CX509CertificateRequestPkcs10Class userRequest = new CERTENROLLLib.CX509CertificateRequestPkcs10Class();
      userRequest.InitializeDecode(base64EncodedRequestData, CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64);
      return Enroll(BuildAgentRequest(userRequest, certificateTemplateName));
    }

    private static CERTENROLLLib.IX509CertificateRequestCmc BuildAgentRequest(CERTENROLLLib.IX509CertificateRequestPkcs10 userRequest, string certificateTemplateName)
    {
      // NOTE: 
      // I do not use IX509CertificateRequestCmc2 here because it
      // breaks versioning and causes problems. If we do not use
      // version 2 features we should not use version 2 COM interface.
      //
      // TR: 
      // IX509CertificateRequestCmc2 arayuzunu kullanmiyoruz zira
      // bu versiyonlamayi bozar ve hatalari beraberinde getirir.
      // 2 numarali versiyon ozelliklerini kullanmiyorsak 2 numarali
      // COM veri iletimi kullanmamalayiz.
      CERTENROLLLib.IX509CertificateRequestCmc agentRequest = new CERTENROLLLib.CX509CertificateRequestCmcClass();
      // The template name must be the one used for the inner request in IssueCertificate.
      agentRequest.InitializeFromInnerRequestTemplateName(userRequest, certificateTemplateName);
      // Throws when the subject has no CN. The requester is the CN of the inner request, not a
      // full account name.
      agentRequest.RequesterName = GetCommonNameFromDistinguishedName(userRequest.Subject);
      // Add expects the concrete CSignerCertificate class, so the interface is cast.
      agentRequest.SignerCertificates.Add((CERTENROLLLib.CSignerCertificate)GetSignerCertificate());
      // Encode must come after the requester name and signer are set, or the encoded request would
      // lack them.
      agentRequest.Encode();
      return agentRequest;
    }

    private static string GetCommonNameFromDistinguishedName(CERTENROLLLib.IX500DistinguishedName distinguishedName)
    {
      MatchCollection matches = commonNameRegularExpression.Matches(distinguishedName.Name);
      if (matches.Count > 0)
      {
        return matches[0].Groups["name"].Value.Replace("\"\"", "\"");
      }
      else
      {
        throw new Exception("There is no common name defined in the distinguished name '" + distinguishedName.Name + "'");
      }
    }

    private static CERTENROLLLib.ISignerCertificate GetSignerCertificate()
    {
      // The account that will be used to sign the request
      // (from the Enterprise CA perspective) must be an
      // enrollment agent, and there must exist a valid
      // enrollment agent certificate for this account.
      CERTENROLLLib.ISignerCertificate signerCertificate = new CERTENROLLLib.CSignerCertificateClass();

      // This property defines whether smart card reader GUI will pop up
      // if the enrollment agent certificate used for enrollment is private
      // key protected certificate rather than software protected certificate.
      // Therefore we set this property to true to make enrollment operation
      // totally silent.
      signerCertificate.Silent = true;
      // The first agent certificate found is used. VerifyNone skips checking its private key here,
      // so a missing key only surfaces when signing.
      signerCertificate.Initialize(false, CERTENROLLLib.X509PrivateKeyVerify.VerifyNone, CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64, GetBase64EncodedEnrollmentAgentCertificate());
      return signerCertificate;
    }

    private static string GetBase64EncodedEnrollmentAgentCertificate()
    {
      X509Certificate2Collection enrollmentAgentCertificates = GetEnrollmentAgentCertificates();
      if (enrollmentAgentCertificates.Count > 0)
      {
        // With several agent certificates, the first one in store order is chosen.
        return Convert.ToBase64String(enrollmentAgentCertificates[0].GetRawCertData());
      }
      else
      {
        throw new Exception("The service account does not have an enrollment agent certificate available.");
      }
    }

    private static X509Certificate2Collection GetEnrollmentAgentCertificates()
    {
      X509Store store = new X509Store(StoreLocation.CurrentUser);
      store.Open(OpenFlags.ReadOnly);
      // Passing true for validOnly drops expired or untrusted certificates, so an expired agent
      // certificate counts as none.
      return store.Certificates.Find(X509FindType.FindByTemplateName, "EnrollmentAgent", true);
    }

    private static string Enroll(CERTENROLLLib.IX509CertificateRequestCmc agentRequest)
    {
      string enterpriseCaConfigurationString = GetCAConfiguration();
      CERTCLILib.ICertRequest2 caCertRequest = new CERTCLILib.CCertRequestClass();
      string rawRequest = agentRequest.get_RawData(CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64);
      // NOTE: 
      // We pass null as the attributes parameter to disable version
      // 2 features in submitting request from Enterprise CA perspective.
      // TR: 
      // Attributes 2 ozelliklerini de kaldirip CA'ya sunmak ve
      // bu opsiyonel baglantiyi gerektirmemek icin null geciyoruz.
      int status = caCertRequest.Submit((int)Encoding.CR_IN_BASE64, rawRequest, null, enterpriseCaConfigurationString);
      // Only an issued outcome is accepted. A request left pending for approval is reported as a
      // failure too.
      if (status == (int)RequestDisposition.CR_DISP_ISSUED)
      {
        return caCertRequest.GetCertificate((int)Encoding.CR_OUT_BASE64);
      }
      else
      {
        throw new Exception(string.Format("Failed to get a certificate for the request. {0}", caCertRequest.GetDispositionMessage()));
      }
    }

    private static string GetCAConfiguration()
    {
      CERTCLILib.CCertConfigClass config = new CERTCLILib.CCertConfigClass();
      // Throws when no enterprise authority can be found. IsCaAvailable relies on that.
      return config.GetConfig((int)CertificateConfiguration.CC_DEFAULTCONFIG);
    }
  }
}
