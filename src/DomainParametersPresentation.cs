/*
 * Holds fixed lists of named GOST parameter sets, built once during type initialization by Create.
 * Create turns each dotted OID into DER bytes with BouncyCastle and appends the OID to the display
 * name. The key-pair dialog offers either the 256-bit or the 512-bit list, shows DisplayName and
 * hands Value to the caller. The lists are readonly fields but still mutable List objects, so any
 * change to them is seen by every later user.
 */
using System.Collections.Generic;
using Org.BouncyCastle.Asn1;

namespace DradaLor
{
    /// <summary>
    /// A named GOST parameter set; Value is its DER-encoded OID as the token stores it.
    /// </summary>
    public class DomainParametersPresentation
    {
        public byte[] Value { get; private set; }

        public string DisplayName { get; private set; }

        public DomainParametersPresentation(byte[] value, string displayName)
        {
            Value = value;
            DisplayName = displayName;
        }

        public static readonly List<DomainParametersPresentation> Gost3410Parameters = new List<DomainParametersPresentation>
        {
            Create("1.2.643.2.2.35.1", "CryptoPro A"),
            Create("1.2.643.2.2.35.2", "CryptoPro B"),
            Create("1.2.643.2.2.35.3", "CryptoPro C"),
            Create("1.2.643.2.2.36.0", "CryptoPro XchA"),
            Create("1.2.643.2.2.36.1", "CryptoPro XchB"),
            Create("1.2.643.7.1.2.1.1.1", "TC26 256 A"),
            Create("1.2.643.7.1.2.1.1.2", "TC26 256 B"),
            Create("1.2.643.7.1.2.1.1.3", "TC26 256 C"),
            Create("1.2.643.7.1.2.1.1.4", "TC26 256 D")
        };

        public static readonly List<DomainParametersPresentation> Gost3410_2012_512_Parameters = new List<DomainParametersPresentation>
        {
            Create("1.2.643.7.1.2.1.2.1", "TC26 512 A"),
            Create("1.2.643.7.1.2.1.2.2", "TC26 512 B"),
            Create("1.2.643.7.1.2.1.2.3", "TC26 512 C")
        };

        public static readonly List<DomainParametersPresentation> Gost28147Parameters = new List<DomainParametersPresentation>
        {
            Create("1.2.643.2.2.31.0", "Тестовый набор"),
            Create("1.2.643.2.2.31.1", "CryptoPro A"),
            Create("1.2.643.2.2.31.2", "CryptoPro B"),
            Create("1.2.643.2.2.31.3", "CryptoPro C"),
            Create("1.2.643.2.2.31.4", "CryptoPro D"),
            Create("1.2.643.7.1.2.5.1.1", "TC26 Z")
        };

        private static DomainParametersPresentation Create(string oid, string name)
        {
            // Example: Create("1.2.643.2.2.35.1", "CryptoPro A") shows as "CryptoPro A
            // (1.2.643.2.2.35.1)". A malformed OID string would throw here during static
            // initialization, and that failure would make the whole type unusable.
            return new DomainParametersPresentation(new DerObjectIdentifier(oid).GetDerEncoded(), string.Format("{0} ({1})", name, oid));
        }
    }
}
