// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11.Objects): token objects and their
// attributes, read from and written to the token through Pkcs11Interop.
using System;
using System.Text;
using Net.Sf.Pkcs11.Wrapper;

namespace Net.Sf.Pkcs11.Objects
{
    /// <summary>An attribute of a token object. Assigning a value marks it modified: CreateObject and
    /// UpdateObject write the modified attributes.</summary>
    public abstract class P11Attribute
    {
        internal ulong Type { get; private set; }

        public bool IsModified { get; internal set; }

        protected P11Attribute(ulong type)
        {
            Type = type;
        }
    }

    public class ByteArrayAttribute : P11Attribute
    {
        private byte[] value;

        public ByteArrayAttribute(ulong type) : base(type) { }

        public byte[] Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class CharArrayAttribute : P11Attribute
    {
        private char[] value;

        public CharArrayAttribute(ulong type) : base(type) { }

        public char[] Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }

        public string StringValue
        {
            get { return value == null ? null : new string(value); }
            set { Value = value == null ? null : value.ToCharArray(); }
        }
    }

    public class BooleanAttribute : P11Attribute
    {
        private bool value;

        public BooleanAttribute(ulong type) : base(type) { }

        public bool Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class UIntAttribute : P11Attribute
    {
        private ulong value;

        public UIntAttribute(ulong type) : base(type) { }

        public ulong Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class DateAttribute : P11Attribute
    {
        private DateTime value;

        public DateAttribute(ulong type) : base(type) { }

        /// <summary>DateTime.MinValue when the token holds no date.</summary>
        public DateTime Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class KeyTypeAttribute : P11Attribute
    {
        private CKK keyType;

        public KeyTypeAttribute(ulong type) : base(type) { }

        public CKK KeyType
        {
            get { return keyType; }
            set { keyType = value; IsModified = true; }
        }
    }

    public abstract class P11Object
    {
        /// <summary>The object's handle on the token; 0 for an object not (yet) on the token.</summary>
        public ulong Handle { get; internal set; }

        public CKO Class { get; private set; }

        public BooleanAttribute Token { get; private set; }
        public BooleanAttribute Private { get; private set; }
        public BooleanAttribute Modifiable { get; private set; }
        public CharArrayAttribute Label { get; private set; }

        protected P11Object(CKO objectClass)
        {
            Class = objectClass;
            Token = new BooleanAttribute(0x01);
            Private = new BooleanAttribute(0x02);
            Modifiable = new BooleanAttribute(0x170);
            Label = new CharArrayAttribute(0x03);
        }
    }

    public class Data : P11Object
    {
        public CharArrayAttribute Application { get; private set; }
        public ByteArrayAttribute ObjectId { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public Data() : base(CKO.DATA)
        {
            Application = new CharArrayAttribute(0x10);
            ObjectId = new ByteArrayAttribute(0x12);
            Value = new ByteArrayAttribute(0x11);
        }
    }

    public class X509PublicKeyCertificate : P11Object
    {
        /// <summary>CKA_CERTIFICATE_CATEGORY: 1 = the token user's own, 2 = an authority (trusted).</summary>
        public const ulong CategoryTokenUser = 1;
        public const ulong CategoryAuthority = 2;

        public BooleanAttribute Trusted { get; private set; }
        public UIntAttribute CertificateCategory { get; private set; }
        public ByteArrayAttribute Id { get; private set; }
        public ByteArrayAttribute Subject { get; private set; }
        public ByteArrayAttribute Issuer { get; private set; }
        public ByteArrayAttribute SerialNumber { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public X509PublicKeyCertificate() : base(CKO.CERTIFICATE)
        {
            Trusted = new BooleanAttribute(0x86);
            CertificateCategory = new UIntAttribute(0x87);
            Id = new ByteArrayAttribute(0x102);
            Subject = new ByteArrayAttribute(0x101);
            Issuer = new ByteArrayAttribute(0x81);
            SerialNumber = new ByteArrayAttribute(0x82);
            Value = new ByteArrayAttribute(0x11);
        }
    }

    public abstract class Key : P11Object
    {
        public KeyTypeAttribute KeyType { get; private set; }
        public ByteArrayAttribute Id { get; private set; }
        public DateAttribute StartDate { get; private set; }
        public DateAttribute EndDate { get; private set; }
        public BooleanAttribute Derive { get; private set; }
        public BooleanAttribute Local { get; private set; }

        protected Key(CKO objectClass, CKK keyType) : base(objectClass)
        {
            KeyType = new KeyTypeAttribute(0x100);
            KeyType.KeyType = keyType;
            Id = new ByteArrayAttribute(0x102);
            StartDate = new DateAttribute(0x110);
            EndDate = new DateAttribute(0x111);
            Derive = new BooleanAttribute(0x10C);
            Local = new BooleanAttribute(0x163);
        }
    }

    public class PublicKey : Key
    {
        public ByteArrayAttribute Subject { get; private set; }
        public BooleanAttribute Encrypt { get; private set; }
        public BooleanAttribute Verify { get; private set; }
        public BooleanAttribute VerifyRecover { get; private set; }
        public BooleanAttribute Wrap { get; private set; }
        public BooleanAttribute Trusted { get; private set; }

        public PublicKey(CKK keyType) : base(CKO.PUBLIC_KEY, keyType)
        {
            Subject = new ByteArrayAttribute(0x101);
            Encrypt = new BooleanAttribute(0x104);
            Verify = new BooleanAttribute(0x10A);
            VerifyRecover = new BooleanAttribute(0x10B);
            Wrap = new BooleanAttribute(0x106);
            Trusted = new BooleanAttribute(0x86);
        }
    }

    public class PrivateKey : Key
    {
        public ByteArrayAttribute Subject { get; private set; }
        public BooleanAttribute Sensitive { get; private set; }
        public BooleanAttribute Decrypt { get; private set; }
        public BooleanAttribute Sign { get; private set; }
        public BooleanAttribute SignRecover { get; private set; }
        public BooleanAttribute Unwrap { get; private set; }
        public BooleanAttribute Extractable { get; private set; }
        public BooleanAttribute AlwaysSensitive { get; private set; }
        public BooleanAttribute NeverExtractable { get; private set; }
        public BooleanAttribute WrapWithTrusted { get; private set; }
        public BooleanAttribute AlwaysAuthenticate { get; private set; }

        public PrivateKey(CKK keyType) : base(CKO.PRIVATE_KEY, keyType)
        {
            Subject = new ByteArrayAttribute(0x101);
            Sensitive = new BooleanAttribute(0x103);
            Decrypt = new BooleanAttribute(0x105);
            Sign = new BooleanAttribute(0x108);
            SignRecover = new BooleanAttribute(0x109);
            Unwrap = new BooleanAttribute(0x107);
            Extractable = new BooleanAttribute(0x162);
            AlwaysSensitive = new BooleanAttribute(0x165);
            NeverExtractable = new BooleanAttribute(0x164);
            WrapWithTrusted = new BooleanAttribute(0x210);
            AlwaysAuthenticate = new BooleanAttribute(0x202);
        }
    }

    public class SecretKey : Key
    {
        public BooleanAttribute Sensitive { get; private set; }
        public BooleanAttribute Encrypt { get; private set; }
        public BooleanAttribute Decrypt { get; private set; }
        public BooleanAttribute Sign { get; private set; }
        public BooleanAttribute Verify { get; private set; }
        public BooleanAttribute Wrap { get; private set; }
        public BooleanAttribute Unwrap { get; private set; }
        public BooleanAttribute Extractable { get; private set; }
        public BooleanAttribute AlwaysSensitive { get; private set; }
        public BooleanAttribute NeverExtractable { get; private set; }
        public BooleanAttribute Trusted { get; private set; }
        public BooleanAttribute WrapWithTrusted { get; private set; }
        public ByteArrayAttribute Value { get; private set; }
        public ByteArrayAttribute CheckValue { get; private set; }

        public SecretKey(CKK keyType) : base(CKO.SECRET_KEY, keyType)
        {
            Sensitive = new BooleanAttribute(0x103);
            Encrypt = new BooleanAttribute(0x104);
            Decrypt = new BooleanAttribute(0x105);
            Sign = new BooleanAttribute(0x108);
            Verify = new BooleanAttribute(0x10A);
            Wrap = new BooleanAttribute(0x106);
            Unwrap = new BooleanAttribute(0x107);
            Extractable = new BooleanAttribute(0x162);
            AlwaysSensitive = new BooleanAttribute(0x165);
            NeverExtractable = new BooleanAttribute(0x164);
            Trusted = new BooleanAttribute(0x86);
            WrapWithTrusted = new BooleanAttribute(0x210);
            Value = new ByteArrayAttribute(0x11);
            CheckValue = new ByteArrayAttribute(0x90);
        }
    }

    public class GostSecretKey : SecretKey
    {
        /// <summary>CKA_GOST28147_PARAMS (DER OID)</summary>
        public ByteArrayAttribute Params { get; private set; }

        public GostSecretKey() : base(CKK.GOST28147)
        {
            Params = new ByteArrayAttribute(0x252);
        }
    }

    public class RSAPublicKey : PublicKey
    {
        public ByteArrayAttribute Modulus { get; private set; }
        public UIntAttribute ModulusBits { get; private set; }
        public ByteArrayAttribute PublicExponent { get; private set; }

        public RSAPublicKey() : base(CKK.RSA)
        {
            Modulus = new ByteArrayAttribute(0x120);
            ModulusBits = new UIntAttribute(0x121);
            PublicExponent = new ByteArrayAttribute(0x122);
        }
    }

    public class RSAPrivateKey : PrivateKey
    {
        public ByteArrayAttribute Modulus { get; private set; }
        public ByteArrayAttribute PublicExponent { get; private set; }
        public ByteArrayAttribute PrivateExponent { get; private set; }
        public ByteArrayAttribute Prime1 { get; private set; }
        public ByteArrayAttribute Prime2 { get; private set; }
        public ByteArrayAttribute Exponent1 { get; private set; }
        public ByteArrayAttribute Exponent2 { get; private set; }
        public ByteArrayAttribute Coefficient { get; private set; }

        public RSAPrivateKey() : base(CKK.RSA)
        {
            Modulus = new ByteArrayAttribute(0x120);
            PublicExponent = new ByteArrayAttribute(0x122);
            PrivateExponent = new ByteArrayAttribute(0x123);
            Prime1 = new ByteArrayAttribute(0x124);
            Prime2 = new ByteArrayAttribute(0x125);
            Exponent1 = new ByteArrayAttribute(0x126);
            Exponent2 = new ByteArrayAttribute(0x127);
            Coefficient = new ByteArrayAttribute(0x128);
        }
    }

    /// <summary>An EC (ECDSA) public key.</summary>
    public class GostEcDsaPublicKey : PublicKey
    {
        public ByteArrayAttribute EcParams { get; private set; }
        public ByteArrayAttribute EcPoint { get; private set; }

        public byte[] ValueBytes
        {
            get { return EcPoint.Value; }
        }

        public GostEcDsaPublicKey() : base(CKK.EC)
        {
            EcParams = new ByteArrayAttribute(0x180);
            EcPoint = new ByteArrayAttribute(0x181);
        }
    }

    /// <summary>An EC (ECDSA) private key.</summary>
    public class GostEcDsaPrivateKey : PrivateKey
    {
        public ByteArrayAttribute EcParams { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public GostEcDsaPrivateKey() : base(CKK.EC)
        {
            EcParams = new ByteArrayAttribute(0x180);
            Value = new ByteArrayAttribute(0x11);
        }
    }

    public class GostPublicKey : PublicKey
    {
        /// <summary>CKA_GOSTR3410_PARAMS, CKA_GOSTR3411_PARAMS (DER OIDs)</summary>
        public ByteArrayAttribute Params { get; private set; }
        public ByteArrayAttribute HashParams { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public GostPublicKey(CKK keyType = CKK.GOSTR3410) : base(keyType)
        {
            Params = new ByteArrayAttribute(0x250);
            HashParams = new ByteArrayAttribute(0x251);
            Value = new ByteArrayAttribute(0x11);
        }
    }

    public class GostPrivateKey : PrivateKey
    {
        public ByteArrayAttribute Params { get; private set; }
        public ByteArrayAttribute HashParams { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public GostPrivateKey(CKK keyType = CKK.GOSTR3410) : base(keyType)
        {
            Params = new ByteArrayAttribute(0x250);
            HashParams = new ByteArrayAttribute(0x251);
            Value = new ByteArrayAttribute(0x11);
        }
    }
}
