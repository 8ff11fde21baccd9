// SKELETON - to be replaced by the presentations developer (split into one file per class).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string resourceName) : base(resourceName) { }
    }

    public class YesNoBoolConverter : BooleanConverter
    {
    }

    public abstract class PublicKeyPresentation
    {
        [Browsable(false)]
        public PublicKey Key { get; private set; }
        [Browsable(false)]
        public abstract string DisplayName { get; }
        public virtual string KeyType { get { return null; } }
        protected PublicKeyPresentation(PublicKey key) { Key = key; }
    }

    public abstract class PrivateKeyPresentation
    {
        [Browsable(false)]
        public PrivateKey Key { get; private set; }
        [Browsable(false)]
        public abstract string DisplayName { get; }
        public virtual string KeyType { get { return null; } }
        protected PrivateKeyPresentation(PrivateKey key) { Key = key; }
    }

    public interface IContainerPresentation
    {
        string DisplayName { get; }
        KeyPair KeyPair { get; }
        X509PublicKeyCertificate Certificate { get; }
    }

    public class ContainerPresentation : IContainerPresentation
    {
        public string DisplayName { get { return null; } }
        public KeyPair KeyPair { get; private set; }
        public X509PublicKeyCertificate Certificate { get; private set; }
        public ContainerPresentation(KeyPair keyPair, X509PublicKeyCertificate certificate) { KeyPair = keyPair; Certificate = certificate; }
    }

    public class CryptoProContainerPresentation : IContainerPresentation
    {
        public string Name { get; private set; }
        public string DisplayName { get { return Name; } }
        public KeyPair KeyPair { get { return null; } }
        public X509PublicKeyCertificate Certificate { get; private set; }
        public CryptoProContainerPresentation(string name, X509PublicKeyCertificate certificate) { Name = name; Certificate = certificate; }
    }

    public class CertificatePresentation
    {
        [Browsable(false)]
        public X509PublicKeyCertificate Certificate { get; private set; }
        [Browsable(false)]
        public string DisplayName { get { return null; } }
        public string Subject { get { return null; } }
        public string Thumbprint { get { return null; } }
        public string SerialNumber { get { return null; } }
        public string Issuer { get { return null; } }
        public DateTime NotBefore { get { return DateTime.MinValue; } }
        public DateTime NotAfter { get { return DateTime.MinValue; } }
        public CertificatePresentation(X509PublicKeyCertificate certificate) { Certificate = certificate; }
    }

    public class DomainParametersPresentation
    {
        public byte[] Value { get; private set; }
        public string DisplayName { get; private set; }
        public DomainParametersPresentation(byte[] value, string displayName) { Value = value; DisplayName = displayName; }
        public static readonly List<DomainParametersPresentation> Gost3410Parameters = new List<DomainParametersPresentation>();
        public static readonly List<DomainParametersPresentation> Gost3410_2012_512_Parameters = new List<DomainParametersPresentation>();
        public static readonly List<DomainParametersPresentation> Gost28147Parameters = new List<DomainParametersPresentation>();
    }

    public static class PresentationHelper
    {
        public static KeyPairPresentation GetKeyPairPresentation(KeyPair keyPair) { throw new NotImplementedException(); }
        public static SecretKeyPresentation GetSecretKeyPresentation(SecretKey key) { return new SecretKeyPresentation(key); }
        public static string GetOidString(byte[] derOid) { throw new NotImplementedException(); }
    }
}
