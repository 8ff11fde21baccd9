/*
 * Holds what is shown about a signed file and its signing certificate, filled by one of two
 * constructors. The certificate constructor sets subject, serial, owner, issuer, validity dates
 * and the signature verdict, but leaves the file unset, so the file-derived getters need the
 * second constructor. The file constructor sets the file, its hash and algorithm, and the subject,
 * thumbprint and serial from a CertificatePresentation, but not the owner, issuer, dates or
 * verdict.
 */
using System;
using System.IO;

namespace DradaLor
{
    public class SignFileInfo
    {
        private readonly FileInfo file;

        public string FilePath
        {
            get { return file.FullName; }
        }

        public string FileDir
        {
            get { return file.DirectoryName; }
        }

        public string FileName
        {
            get { return file.Name; }
        }

        public DateTime FileCreatedTime
        {
            get { return file.CreationTime; }
        }

        public DateTime FileModifiedTime
        {
            get { return file.LastWriteTime; }
        }

        public Net.Sf.Pkcs11.Wrapper.CKM FileHashAlgorythm { get; private set; }

        public string FileHash { get; private set; }

        public string FileSize
        {
            // Divides by 1024.0 so the result is fractional: 1536 bytes gives "1.5 KB" with one
            // decimal in the current culture's format.
            get { return String.Format("{0:F1} KB", file.Length / 1024.0); }
        }

        public string CertificateSubject { get; private set; }

        public string CertificateHash { get; private set; }

        public string CertificateSerial { get; private set; }

        public string CertificateOwner { get; private set; }

        public string CertificateIssuer { get; private set; }

        public DateTime CertificateNotBefore { get; private set; }

        public DateTime CertificateNotAfter { get; private set; }

        /// <summary>
        /// Является ли подпись верной
        /// </summary>
        public bool IsValidSignature { get; private set; }

        public SignFileInfo(Org.BouncyCastle.X509.X509Certificate certificate, bool isValidSignature)
        {
            var cns = certificate.SubjectDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN);

            CertificateSubject = certificate.SubjectDN.ToString();
            // Renders the serial as uppercase base-16, so a serial of 255 becomes "FF".
            CertificateSerial = certificate.SerialNumber.ToString(16).ToUpperInvariant();
            // Takes the first CN value of the subject, and falls back to the whole subject DN
            // string when it has no CN.
            CertificateOwner = cns.Count > 0 ? (string)cns[0] : CertificateSubject;
            CertificateIssuer = certificate.IssuerDN.ToString();
            CertificateNotBefore = certificate.NotBefore;
            CertificateNotAfter = certificate.NotAfter;

            IsValidSignature = isValidSignature;
        }

        /// <summary>
        /// CertificateHash is only set here, from the certificate thumbprint.
        /// </summary>
        public SignFileInfo(FileInfo file, Net.Sf.Pkcs11.Wrapper.CKM fileHashAlgorythm, string fileHash, CertificatePresentation certificate)
        {
            this.file = file;
            FileHash = fileHash;
            FileHashAlgorythm = fileHashAlgorythm;
            CertificateSubject = certificate.Subject;
            CertificateHash = certificate.Thumbprint;
            CertificateSerial = certificate.SerialNumber;
        }
    }
}
