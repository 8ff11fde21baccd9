// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): reads and writes token objects' attributes through Pkcs11Interop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Net.Pkcs11Interop.HighLevelAPI;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using P11 = Net.Pkcs11Interop.Common;

namespace Net.Sf.Pkcs11
{
    internal static class ObjectIo
    {
        private const ulong CkcX509 = (ulong)P11.CKC.CKC_X_509;

        /// <summary>The typed object for the handle with its attributes read; null for a certificate type
        /// that has no class here.</summary>
        internal static P11Object Read(ISession session, ulong handle)
        {
            var kinds = session.GetAttributeValue(session.Factories.ObjectHandleFactory.Create(handle),
                new List<P11.CKA> { P11.CKA.CKA_CLASS, P11.CKA.CKA_KEY_TYPE, P11.CKA.CKA_CERTIFICATE_TYPE });
            var objectClass = (CKO)kinds[0].GetValueAsUlong();
            var keyType = kinds[1].CannotBeRead ? (CKK)ulong.MaxValue : (CKK)kinds[1].GetValueAsUlong();
            var obj = New(objectClass, keyType, kinds[2].CannotBeRead ? ulong.MaxValue : kinds[2].GetValueAsUlong());
            if (obj == null)
                return null;
            obj.Handle = handle;
            ReadAttributes(session, obj);
            return obj;
        }

        private static P11Object New(CKO objectClass, CKK keyType, ulong certificateType)
        {
            switch (objectClass)
            {
                case CKO.DATA:
                    return new Data();
                case CKO.CERTIFICATE:
                    return certificateType == CkcX509 ? new X509PublicKeyCertificate() : null;
                case CKO.PUBLIC_KEY:
                    if (keyType == CKK.RSA)
                        return new RSAPublicKey();
                    if (keyType == CKK.EC)
                        return new GostEcDsaPublicKey();
                    if (keyType == CKK.GOSTR3410 || keyType == CKK.GOSTR3410_512)
                        return new GostPublicKey(keyType);
                    return new PublicKey(keyType);
                case CKO.PRIVATE_KEY:
                    if (keyType == CKK.RSA)
                        return new RSAPrivateKey();
                    if (keyType == CKK.EC)
                        return new GostEcDsaPrivateKey();
                    if (keyType == CKK.GOSTR3410 || keyType == CKK.GOSTR3410_512)
                        return new GostPrivateKey(keyType);
                    return new PrivateKey(keyType);
                case CKO.SECRET_KEY:
                    return keyType == CKK.GOST28147 ? new GostSecretKey() : new SecretKey(keyType);
                default:
                    return null;
            }
        }

        /// <summary>Reads every attribute the object declares; those the token lacks or will not reveal keep
        /// their default. Afterwards no attribute counts as modified.</summary>
        internal static void ReadAttributes(ISession session, P11Object obj)
        {
            var handle = session.Factories.ObjectHandleFactory.Create(obj.Handle);
            var attributes = Attributes(obj);
            List<IObjectAttribute> values;
            try
            {
                values = session.GetAttributeValue(handle, attributes.Select(a => a.Type).ToList());
            }
            catch (P11.Pkcs11Exception)
            {
                // One attribute spoils the whole call (SoftHSM2 2.6.1 fails with CKR_GENERAL_ERROR on the
                // dates of private objects): read them one by one and skip those that fail.
                values = attributes.Select(a => ReadOne(session, handle, a.Type)).ToList();
            }
            for (int i = 0; i < attributes.Count; i++)
            {
                if (values[i] != null && !values[i].CannotBeRead)
                    Assign(attributes[i], values[i]);
                attributes[i].IsModified = false;
            }
        }

        private static IObjectAttribute ReadOne(ISession session, IObjectHandle handle, ulong type)
        {
            try
            {
                return session.GetAttributeValue(handle, new List<ulong> { type })[0];
            }
            catch (P11.Pkcs11Exception e) when (e.RV != P11.CKR.CKR_OBJECT_HANDLE_INVALID)
            {
                return null;
            }
        }

        /// <summary>CKA_CLASS, CKA_KEY_TYPE of a key, CKA_CERTIFICATE_TYPE of a certificate, and every
        /// modified attribute.</summary>
        internal static List<IObjectAttribute> Template(Pkcs11InteropFactories factories, P11Object obj)
        {
            var f = factories.ObjectAttributeFactory;
            var template = new List<IObjectAttribute> { f.Create(P11.CKA.CKA_CLASS, (ulong)obj.Class) };
            var key = obj as Key;
            if (key != null)
                template.Add(f.Create(P11.CKA.CKA_KEY_TYPE, (ulong)key.KeyType.KeyType));
            if (obj is X509PublicKeyCertificate)
                template.Add(f.Create(P11.CKA.CKA_CERTIFICATE_TYPE, CkcX509));
            foreach (var a in Attributes(obj))
                if (a.IsModified && template.All(t => t.Type != a.Type))
                    template.Add(ToP11(factories, a));
            return template;
        }

        /// <summary>The object's attributes, found as its P11Attribute properties.</summary>
        internal static List<P11Attribute> Attributes(P11Object obj)
        {
            return obj.GetType().GetProperties()
                .Where(p => typeof(P11Attribute).IsAssignableFrom(p.PropertyType))
                .Select(p => (P11Attribute)p.GetValue(obj))
                .Where(a => a != null)
                .ToList();
        }

        internal static IObjectAttribute ToP11(Pkcs11InteropFactories factories, P11Attribute attribute)
        {
            var f = factories.ObjectAttributeFactory;
            var bytes = attribute as ByteArrayAttribute;
            if (bytes != null)
                return f.Create(attribute.Type, bytes.Value ?? new byte[0]);
            var chars = attribute as CharArrayAttribute;
            if (chars != null)
                return f.Create(attribute.Type, chars.StringValue ?? string.Empty);
            var boolean = attribute as BooleanAttribute;
            if (boolean != null)
                return f.Create(attribute.Type, boolean.Value);
            var number = attribute as UIntAttribute;
            if (number != null)
                return f.Create(attribute.Type, number.Value);
            var keyType = attribute as KeyTypeAttribute;
            if (keyType != null)
                return f.Create(attribute.Type, (ulong)keyType.KeyType);
            var date = ((DateAttribute)attribute).Value;
            // CK_DATE: 8 ASCII characters YYYYMMDD; empty for no date.
            return f.Create(attribute.Type, date == DateTime.MinValue ? new byte[0]
                : Encoding.ASCII.GetBytes(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
        }

        private static void Assign(P11Attribute attribute, IObjectAttribute value)
        {
            var bytes = attribute as ByteArrayAttribute;
            if (bytes != null)
                bytes.Value = value.GetValueAsByteArray();
            var chars = attribute as CharArrayAttribute;
            if (chars != null)
                chars.StringValue = value.GetValueAsString();
            var boolean = attribute as BooleanAttribute;
            if (boolean != null)
                boolean.Value = value.GetValueAsBool();
            var number = attribute as UIntAttribute;
            if (number != null)
                number.Value = value.GetValueAsUlong();
            var keyType = attribute as KeyTypeAttribute;
            if (keyType != null)
                keyType.KeyType = (CKK)value.GetValueAsUlong();
            var date = attribute as DateAttribute;
            if (date != null)
                date.Value = ToDate(value.GetValueAsByteArray());
        }

        private static DateTime ToDate(byte[] value)
        {
            DateTime date;
            return value != null && value.Length == 8 && DateTime.TryParseExact(Encoding.ASCII.GetString(value),
                "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }
    }
}
