// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11.Objects): token objects and their
// attributes, read from and written to the token through Pkcs11Interop.
using System;
using System.Text;
using Net.Sf.Pkcs11.Wrapper;
using CKA = Net.Pkcs11Interop.Common.CKA;

namespace Net.Sf.Pkcs11.Objects
{
    /// <summary>An attribute of a token object. Assigning a value marks it modified: CreateObject and
    /// UpdateObject write the modified attributes.</summary>
    public abstract class P11Attribute
    {
        internal ulong Type { get; private set; }

        public bool IsModified { get; internal set; }

        protected P11Attribute(CKA type)
        {
            Type = (ulong)type;
        }
    }

    public class ByteArrayAttribute : P11Attribute
    {
        private byte[] value;

        public ByteArrayAttribute(CKA type) : base(type) { }

        public byte[] Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class CharArrayAttribute : P11Attribute
    {
        private char[] value;

        public CharArrayAttribute(CKA type) : base(type) { }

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

        public BooleanAttribute(CKA type) : base(type) { }

        public bool Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class UIntAttribute : P11Attribute
    {
        private ulong value;

        public UIntAttribute(CKA type) : base(type) { }

        public ulong Value
        {
            get { return value; }
            set { this.value = value; IsModified = true; }
        }
    }

    public class DateAttribute : P11Attribute
    {
        private DateTime value;

        public DateAttribute(CKA type) : base(type) { }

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

        public KeyTypeAttribute(CKA type) : base(type) { }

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
            Token = new BooleanAttribute(CKA.CKA_TOKEN);
            Private = new BooleanAttribute(CKA.CKA_PRIVATE);
            Modifiable = new BooleanAttribute(CKA.CKA_MODIFIABLE);
            Label = new CharArrayAttribute(CKA.CKA_LABEL);
        }
    }

    public class Data : P11Object
    {
        public CharArrayAttribute Application { get; private set; }
        public ByteArrayAttribute ObjectId { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public Data() : base(CKO.DATA)
        {
            Application = new CharArrayAttribute(CKA.CKA_APPLICATION);
            ObjectId = new ByteArrayAttribute(CKA.CKA_OBJECT_ID);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
        }
    }

    public class X509PublicKeyCertificate : P11Object
    {
        /// <summary>CKA_CERTIFICATE_CATEGORY: the token user's own, or an authority (trusted).</summary>
        public const ulong CategoryTokenUser = Net.Pkcs11Interop.Common.CK.CK_CERTIFICATE_CATEGORY_TOKEN_USER;
        public const ulong CategoryAuthority = Net.Pkcs11Interop.Common.CK.CK_CERTIFICATE_CATEGORY_AUTHORITY;

        public BooleanAttribute Trusted { get; private set; }
        public UIntAttribute CertificateCategory { get; private set; }
        public ByteArrayAttribute Id { get; private set; }
        public ByteArrayAttribute Subject { get; private set; }
        public ByteArrayAttribute Issuer { get; private set; }
        public ByteArrayAttribute SerialNumber { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public X509PublicKeyCertificate() : base(CKO.CERTIFICATE)
        {
            Trusted = new BooleanAttribute(CKA.CKA_TRUSTED);
            CertificateCategory = new UIntAttribute(CKA.CKA_CERTIFICATE_CATEGORY);
            Id = new ByteArrayAttribute(CKA.CKA_ID);
            Subject = new ByteArrayAttribute(CKA.CKA_SUBJECT);
            Issuer = new ByteArrayAttribute(CKA.CKA_ISSUER);
            SerialNumber = new ByteArrayAttribute(CKA.CKA_SERIAL_NUMBER);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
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
            KeyType = new KeyTypeAttribute(CKA.CKA_KEY_TYPE);
            KeyType.KeyType = keyType;
            Id = new ByteArrayAttribute(CKA.CKA_ID);
            StartDate = new DateAttribute(CKA.CKA_START_DATE);
            EndDate = new DateAttribute(CKA.CKA_END_DATE);
            Derive = new BooleanAttribute(CKA.CKA_DERIVE);
            Local = new BooleanAttribute(CKA.CKA_LOCAL);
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
            Subject = new ByteArrayAttribute(CKA.CKA_SUBJECT);
            Encrypt = new BooleanAttribute(CKA.CKA_ENCRYPT);
            Verify = new BooleanAttribute(CKA.CKA_VERIFY);
            VerifyRecover = new BooleanAttribute(CKA.CKA_VERIFY_RECOVER);
            Wrap = new BooleanAttribute(CKA.CKA_WRAP);
            Trusted = new BooleanAttribute(CKA.CKA_TRUSTED);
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
            Subject = new ByteArrayAttribute(CKA.CKA_SUBJECT);
            Sensitive = new BooleanAttribute(CKA.CKA_SENSITIVE);
            Decrypt = new BooleanAttribute(CKA.CKA_DECRYPT);
            Sign = new BooleanAttribute(CKA.CKA_SIGN);
            SignRecover = new BooleanAttribute(CKA.CKA_SIGN_RECOVER);
            Unwrap = new BooleanAttribute(CKA.CKA_UNWRAP);
            Extractable = new BooleanAttribute(CKA.CKA_EXTRACTABLE);
            AlwaysSensitive = new BooleanAttribute(CKA.CKA_ALWAYS_SENSITIVE);
            NeverExtractable = new BooleanAttribute(CKA.CKA_NEVER_EXTRACTABLE);
            WrapWithTrusted = new BooleanAttribute(CKA.CKA_WRAP_WITH_TRUSTED);
            AlwaysAuthenticate = new BooleanAttribute(CKA.CKA_ALWAYS_AUTHENTICATE);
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
            Sensitive = new BooleanAttribute(CKA.CKA_SENSITIVE);
            Encrypt = new BooleanAttribute(CKA.CKA_ENCRYPT);
            Decrypt = new BooleanAttribute(CKA.CKA_DECRYPT);
            Sign = new BooleanAttribute(CKA.CKA_SIGN);
            Verify = new BooleanAttribute(CKA.CKA_VERIFY);
            Wrap = new BooleanAttribute(CKA.CKA_WRAP);
            Unwrap = new BooleanAttribute(CKA.CKA_UNWRAP);
            Extractable = new BooleanAttribute(CKA.CKA_EXTRACTABLE);
            AlwaysSensitive = new BooleanAttribute(CKA.CKA_ALWAYS_SENSITIVE);
            NeverExtractable = new BooleanAttribute(CKA.CKA_NEVER_EXTRACTABLE);
            Trusted = new BooleanAttribute(CKA.CKA_TRUSTED);
            WrapWithTrusted = new BooleanAttribute(CKA.CKA_WRAP_WITH_TRUSTED);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
            CheckValue = new ByteArrayAttribute(CKA.CKA_CHECK_VALUE);
        }
    }

    public class GostSecretKey : SecretKey
    {
        /// <summary>CKA_GOST28147_PARAMS (DER OID)</summary>
        public ByteArrayAttribute Params { get; private set; }

        public GostSecretKey() : base(CKK.GOST28147)
        {
            Params = new ByteArrayAttribute(CKA.CKA_GOST28147_PARAMS);
        }
    }

    public class RSAPublicKey : PublicKey
    {
        public ByteArrayAttribute Modulus { get; private set; }
        public UIntAttribute ModulusBits { get; private set; }
        public ByteArrayAttribute PublicExponent { get; private set; }

        public RSAPublicKey() : base(CKK.RSA)
        {
            Modulus = new ByteArrayAttribute(CKA.CKA_MODULUS);
            ModulusBits = new UIntAttribute(CKA.CKA_MODULUS_BITS);
            PublicExponent = new ByteArrayAttribute(CKA.CKA_PUBLIC_EXPONENT);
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
            Modulus = new ByteArrayAttribute(CKA.CKA_MODULUS);
            PublicExponent = new ByteArrayAttribute(CKA.CKA_PUBLIC_EXPONENT);
            PrivateExponent = new ByteArrayAttribute(CKA.CKA_PRIVATE_EXPONENT);
            Prime1 = new ByteArrayAttribute(CKA.CKA_PRIME_1);
            Prime2 = new ByteArrayAttribute(CKA.CKA_PRIME_2);
            Exponent1 = new ByteArrayAttribute(CKA.CKA_EXPONENT_1);
            Exponent2 = new ByteArrayAttribute(CKA.CKA_EXPONENT_2);
            Coefficient = new ByteArrayAttribute(CKA.CKA_COEFFICIENT);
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
            EcParams = new ByteArrayAttribute(CKA.CKA_EC_PARAMS);
            EcPoint = new ByteArrayAttribute(CKA.CKA_EC_POINT);
        }
    }

    /// <summary>An EC (ECDSA) private key.</summary>
    public class GostEcDsaPrivateKey : PrivateKey
    {
        public ByteArrayAttribute EcParams { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public GostEcDsaPrivateKey() : base(CKK.EC)
        {
            EcParams = new ByteArrayAttribute(CKA.CKA_EC_PARAMS);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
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
            Params = new ByteArrayAttribute(CKA.CKA_GOSTR3410_PARAMS);
            HashParams = new ByteArrayAttribute(CKA.CKA_GOSTR3411_PARAMS);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
        }
    }

    public class GostPrivateKey : PrivateKey
    {
        public ByteArrayAttribute Params { get; private set; }
        public ByteArrayAttribute HashParams { get; private set; }
        public ByteArrayAttribute Value { get; private set; }

        public GostPrivateKey(CKK keyType = CKK.GOSTR3410) : base(keyType)
        {
            Params = new ByteArrayAttribute(CKA.CKA_GOSTR3410_PARAMS);
            HashParams = new ByteArrayAttribute(CKA.CKA_GOSTR3411_PARAMS);
            Value = new ByteArrayAttribute(CKA.CKA_VALUE);
        }
    }
}
