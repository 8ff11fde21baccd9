/*
 * Wraps a PKCS#11 X.509 certificate object for display in a property grid. The constructor parses
 * the DER value with BouncyCastle once, and every shown property reads from that parsed
 * certificate or from the token object's attributes. Subject and issuer are rendered with an
 * extended symbol table, so the Russian identifier OIDs appear by name. Single subject fields are
 * looked up through GetSubjectValue. The nested PresentFieldsConverter hides every property whose
 * value is null, which is how absent subject fields disappear from the grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using DradaLor.Properties;
using Net.Sf;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using BouncyX509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace DradaLor
{
    /// <summary>
    /// Shows a certificate stored on the token; its DER value is parsed once, on construction.
    /// </summary>
    [TypeConverter(typeof(PresentFieldsConverter))]
    public class CertificatePresentation
    {
        /// <summary>
        /// Indexed by the integer in the IdentificationKind extension; a value outside 0..3 is
        /// shown as its number instead.
        /// </summary>
        private static readonly string[] IdentificationKinds =
        {
            "Лично", "Удалённо с использованием квалифицированной подписи", "Удалённо по паспорту с биометрией", "Удалённо через ЕСИА и ЕБС"
        };

        /// <summary>
        /// Russian subject attribute OIDs, read by the matching properties below and given names in
        /// NameSymbols.
        /// </summary>
        private static readonly DerObjectIdentifier InnOid = new DerObjectIdentifier("1.2.643.3.131.1.1");
        private static readonly DerObjectIdentifier InnLEOid = new DerObjectIdentifier("1.2.643.100.4");
        private static readonly DerObjectIdentifier OgrnOid = new DerObjectIdentifier("1.2.643.100.1");
        private static readonly DerObjectIdentifier OgrnipOid = new DerObjectIdentifier("1.2.643.100.5");
        private static readonly DerObjectIdentifier SnilsOid = new DerObjectIdentifier("1.2.643.100.3");

        /// <summary>
        /// Names for the Russian subject fields, so that Subject and Issuer read "ИНН=..." instead of
        /// the OID.
        /// </summary>
        private static readonly IDictionary NameSymbols = new Hashtable(X509Name.DefaultSymbols)
        {
            { InnOid, "ИНН" }, { InnLEOid, "ИНН ЮЛ" }, { OgrnOid, "ОГРН" }, { OgrnipOid, "ОГРНИП" }, { SnilsOid, "СНИЛС" }
        };

        /// <summary>
        /// Hidden from the grid; the raw token object, kept for its Label and Id attributes.
        /// </summary>
        [Browsable(false)]
        public X509PublicKeyCertificate Certificate { get; private set; }

        /// <summary>
        /// Set in the constructor and not null once construction succeeds; every certificate
        /// property below reads from it.
        /// </summary>
        [Browsable(false)]
        public BouncyX509Certificate BouncyCertificate { get; private set; }

        /// <summary>
        /// Caption for trees: the owner and the last day of validity, e.g. "Иванов И.И. (до 01.02.2027)".
        /// </summary>
        [Browsable(false)]
        public string DisplayName
        {
            // NotAfter is already in local time, so the date is the local last day of validity.
            get { return string.Format("{0} (до {1:dd.MM.yyyy})", Owner, NotAfter); }
        }

        [LocalizedDisplayName("Key_Label"), LocalizedCategory("Category_Common")]
        public string Label
        {
            // A missing label becomes an empty string rather than null, so PresentFieldsConverter
            // still lists the row.
            get { return Certificate.Label.StringValue ?? string.Empty; }
        }

        [LocalizedDisplayName("Key_Id"), LocalizedCategory("Category_Extended")]
        public string Id
        {
            // Empty for the same reason; otherwise the raw CKA_ID bytes in hex.
            get { return Certificate.Id.Value == null ? string.Empty : Utils.ToHexString(Certificate.Id.Value); }
        }

        [LocalizedDisplayName("Certificate_Owner"), LocalizedCategory("Category_Common")]
        public string Owner
        {
            // Falls back to the whole subject string when there is no CN, so a certificate without
            // a common name still gets a caption in DisplayName.
            get { return GetSubjectValue(X509Name.CN) ?? Subject; }
        }

        [LocalizedDisplayName("Certificate_Subject"), LocalizedCategory("Category_Common")]
        public string Subject
        {
            // false keeps the RDNs in encoded order instead of reversing them; NameSymbols turns
            // the Russian OIDs into names such as ИНН=.
            get { return BouncyCertificate.SubjectDN.ToString(false, NameSymbols); }
        }

        [LocalizedDisplayName("Certificate_Issuer"), LocalizedCategory("Category_Common")]
        public string Issuer
        {
            get { return BouncyCertificate.IssuerDN.ToString(false, NameSymbols); }
        }

        [LocalizedDisplayName("Certificate_NotBefore"), LocalizedCategory("Category_Common")]
        public DateTime NotBefore
        {
            // BouncyCastle gives the validity dates in UTC; they are converted to local time for
            // display and for DisplayName.
            get { return BouncyCertificate.NotBefore.ToLocalTime(); }
        }

        [LocalizedDisplayName("Certificate_NotAfter"), LocalizedCategory("Category_Common")]
        public DateTime NotAfter
        {
            get { return BouncyCertificate.NotAfter.ToLocalTime(); }
        }

        [LocalizedDisplayName("Certificate_Inn"), LocalizedCategory("Category_Common")]
        public string Inn
        {
            // Null when the subject lacks the attribute, which makes PresentFieldsConverter hide
            // the row; the same holds for the OGRN, OGRNIP and SNILS properties below.
            get { return GetSubjectValue(InnOid); }
        }

        [LocalizedDisplayName("Certificate_InnLE"), LocalizedCategory("Category_Common")]
        public string InnLE
        {
            get { return GetSubjectValue(InnLEOid); }
        }

        [DisplayName("ОГРН"), LocalizedCategory("Category_Common")]
        public string Ogrn
        {
            get { return GetSubjectValue(OgrnOid); }
        }

        [LocalizedDisplayName("Certificate_Ogrnip"), LocalizedCategory("Category_Common")]
        public string Ogrnip
        {
            get { return GetSubjectValue(OgrnipOid); }
        }

        [LocalizedDisplayName("Certificate_Snils"), LocalizedCategory("Category_Common")]
        public string Snils
        {
            get { return GetSubjectValue(SnilsOid); }
        }

        /// <summary>
        /// The IdentificationKind extension (1.2.643.100.114): how the owner was identified when the
        /// certificate was issued.
        /// </summary>
        [LocalizedDisplayName("Certificate_IdentificationKind"), LocalizedCategory("Category_Common")]
        public string IdentificationKind
        {
            get
            {
                // GetExtensionValue returns the extension's octet string; its octets hold a DER
                // INTEGER, which is why the next lines parse a second time.
                Asn1OctetString extension = BouncyCertificate.GetExtensionValue(new DerObjectIdentifier("1.2.643.100.114"));
                if (extension == null)
                {
                    return null;
                }
                // IntValueExact throws when the integer does not fit in an int, and the exception
                // leaves this getter.
                int kind = DerInteger.GetInstance(Asn1Object.FromByteArray(extension.GetOctets())).IntValueExact;
                // For example, 0 gives "Лично" and 7 gives "7".
                return kind >= 0 && kind < IdentificationKinds.Length ? IdentificationKinds[kind] : kind.ToString();
            }
        }

        [LocalizedDisplayName("Certificate_Version"), LocalizedCategory("Category_Extended")]
        public string Version
        {
            // The version number from the certificate, e.g. "V3".
            get { return "V" + BouncyCertificate.Version; }
        }

        [LocalizedDisplayName("Certificate_SerialNumber"), LocalizedCategory("Category_Extended")]
        public string SerialNumber
        {
            // The serial in hex without leading zeros, uppercased.
            get { return BouncyCertificate.SerialNumber.ToString(16).ToUpperInvariant(); }
        }

        [LocalizedDisplayName("Certificate_SignatureAlgorithm"), LocalizedCategory("Category_Extended")]
        public string SignatureAlgorithm
        {
            // Falls back to the dotted OID when BouncyCastle has no name for the signature
            // algorithm.
            get { return BouncyCertificate.SigAlgName ?? BouncyCertificate.SigAlgOid; }
        }

        [LocalizedDisplayName("Certificate_PublicKeyType"), LocalizedCategory("Category_Extended")]
        public string PublicKeyType
        {
            get
            {
                // The key algorithm OID from SubjectPublicKeyInfo. Known OIDs map to localized
                // names; any other OID is shown as it is.
                string oid = BouncyCertificate.CertificateStructure.SubjectPublicKeyInfo.AlgorithmID.Algorithm.Id;
                switch (oid)
                {
                    case "1.2.840.113549.1.1.1": return Resources.Rsa;
                    case "1.2.840.10045.2.1": return Resources.KeyName_ECDSA;
                    case "1.2.643.2.2.19": return Resources.Gost3410_2001;
                    case "1.2.643.7.1.1.1.1": return Resources.Gost3410_2012_256;
                    case "1.2.643.7.1.1.1.2": return Resources.Gost3410_2012_512;
                    default: return oid;
                }
            }
        }

        [LocalizedDisplayName("Certificate_PublicKey"), LocalizedCategory("Category_Extended")]
        public string PublicKey
        {
            get
            {
                try
                {
                    // Only checks that BouncyCastle can build a key object for this algorithm. The
                    // result is discarded, and the hex below comes from the raw key bits.
                    BouncyCertificate.GetPublicKey();
                }
                catch (Exception)
                {
                    return Resources.Certificate_PublicKeyNotSupported;
                }
                // The contents of the subject public key BIT STRING in hex, as encoded in the
                // certificate.
                return Utils.ToHexString(BouncyCertificate.CertificateStructure.SubjectPublicKeyInfo.PublicKeyData.GetBytes());
            }
        }

        [LocalizedDisplayName("Certificate_Thumbprint"), LocalizedCategory("Category_Extended")]
        public string Thumbprint
        {
            get
            {
                // SHA-1 over the full DER encoding, recomputed on every read.
                using (var sha1 = SHA1.Create())
                {
                    return Utils.ToHexString(sha1.ComputeHash(BouncyCertificate.GetEncoded()));
                }
            }
        }

        /// <exception cref="UnsupportedCertificateException">The value is not a DER X.509 certificate.</exception>
        public CertificatePresentation(X509PublicKeyCertificate certificate)
        {
            Certificate = certificate;
            try
            {
                // Any parser error is wrapped in UnsupportedCertificateException, so callers catch
                // a single type. ContainerPresentation.DisplayName relies on this to fall back to
                // the label.
                BouncyCertificate = new X509CertificateParser().ReadCertificate(certificate.Value.Value);
            }
            catch (Exception e)
            {
                throw new UnsupportedCertificateException("Не удалось разобрать сертификат", e);
            }
            // A null parse result is treated as unsupported too, so BouncyCertificate is never
            // left null.
            if (BouncyCertificate == null)
            {
                throw new UnsupportedCertificateException("Нет значения сертификата");
            }
        }

        private string GetSubjectValue(DerObjectIdentifier oid)
        {
            // When the subject repeats an attribute, only its first value is returned.
            var values = BouncyCertificate.SubjectDN.GetValueList(oid);
            return values.Count > 0 ? (string)values[0] : null;
        }

        /// <summary>
        /// Leaves out of the grid the subject fields that the certificate does not have.
        /// </summary>
        private class PresentFieldsConverter : TypeConverter
        {
            /// <summary>
            /// Makes the grid ask this converter for the property list.
            /// </summary>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // The attributes from the grid are passed through, so Browsable(false) properties
                // stay out. Each remaining property is read here to decide whether it shows, so
                // every getter runs when the grid builds its rows, and a getter that throws throws
                // from here.
                return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(value, attributes, true)
                    .Cast<PropertyDescriptor>().Where(p => p.GetValue(value) != null).ToArray());
            }
        }
    }
}
