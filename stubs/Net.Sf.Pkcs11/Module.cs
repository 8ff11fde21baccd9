// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): a loaded PKCS#11 library, its
// slots and their tokens. The PKCS#11 calls are handed on to Pkcs11Interop.
using System;
using System.Collections.Generic;
using System.Security;
using Net.Sf.History;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;

namespace Net.Sf.Pkcs11
{
    public class Module : IDisposable
    {
        /// <summary>Loads and initialises the PKCS#11 library; throws when it cannot be loaded.</summary>
        public static Module GetInstance(string libraryPath)
        {
            throw new NotImplementedException();
        }

        /// <summary>Every slot of the library (tokenPresentOnly = false) or only those holding a token.
        /// The same Slot instance is returned for a slot ID on every call.</summary>
        public Slot[] GetSlotList(bool tokenPresentOnly)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }

    public class SlotInfo
    {
        public string SlotDescription { get; internal set; }
        public string ManufacturerId { get; internal set; }
        public Version HardwareVersion { get; internal set; }
        public Version FirmwareVersion { get; internal set; }
        public bool IsTokenPresent { get; internal set; }
        public bool IsRemovableDevice { get; internal set; }
        public bool IsHardwareSlot { get; internal set; }
    }

    public class Slot
    {
        public Module Module { get; internal set; }

        public ulong SlotId { get; internal set; }

        /// <summary>Read from the library on each call.</summary>
        public SlotInfo SlotInfo
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>The token in the slot, or null when there is none. The same Token instance is kept while
        /// the token stays in the slot, so its login state is kept.</summary>
        public Token Token
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class TokenInfo
    {
        public string Label { get; internal set; }
        public string ManufacturerId { get; internal set; }
        public string Model { get; internal set; }
        public string SerialNumber { get; internal set; }
        /// <summary>Counts and memory sizes: PKCS11Constants.CK_UNAVAILABLE_INFORMATION when the token
        /// gives no figure, CK_EFFECTIVELY_INFINITE for the session counts without limit.</summary>
        public ulong MaxSessionCount { get; internal set; }
        public ulong SessionCount { get; internal set; }
        public ulong MaxRwSessionCount { get; internal set; }
        public ulong RwSessionCount { get; internal set; }
        public ulong MaxPinLen { get; internal set; }
        public ulong MinPinLen { get; internal set; }
        public ulong TotalPublicMemory { get; internal set; }
        public ulong FreePublicMemory { get; internal set; }
        public ulong TotalPrivateMemory { get; internal set; }
        public ulong FreePrivateMemory { get; internal set; }
        public Version HardwareVersion { get; internal set; }
        public Version FirmwareVersion { get; internal set; }
        public bool TokenInitialized { get; internal set; }
        public bool LoginRequired { get; internal set; }
        public bool UserPinInitialized { get; internal set; }
        public bool UserPinCountLow { get; internal set; }
        public bool UserPinFinalTry { get; internal set; }
        public bool UserPinLocked { get; internal set; }
        public bool SoPinCountLow { get; internal set; }
        public bool SoPinFinalTry { get; internal set; }
        public bool SoPinLocked { get; internal set; }
    }

    /// <summary>A token in a slot. It holds one read-write session that all calls use; Login and the
    /// object calls work on that session. Every failing PKCS#11 call throws TokenException with the
    /// library's return value.</summary>
    public class Token
    {
        public Slot Slot { get; internal set; }

        /// <summary>Read from the library on each call.</summary>
        public TokenInfo TokenInfo
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>True while the user (or the SO) is logged in on the token's session.</summary>
        public bool IsLoggedIn
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>True while the SO is logged in on the token's session.</summary>
        public bool IsSoLoggedIn
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>User login. A wrong PIN is recorded in the history (UserAccessViolation).</summary>
        public void Login(SecureString pin)
        {
            throw new NotImplementedException();
        }

        /// <summary>SO login. A wrong PIN is recorded in the history (AdminAccessViolation).</summary>
        public void LoginAsSo(SecureString soPin)
        {
            throw new NotImplementedException();
        }

        /// <summary>Logs out whoever is logged in; does nothing when nobody is.</summary>
        public void Logout()
        {
            throw new NotImplementedException();
        }

        /// <summary>C_InitToken: erases the token and gives it a label (history: TokenInitialization).
        /// The token's session is closed and reopened around it.</summary>
        public void InitToken(SecureString soPin, string label)
        {
            throw new NotImplementedException();
        }

        /// <summary>C_InitPIN as the logged-in SO: sets the user PIN (history: InitialPersonalization when
        /// the user PIN was not initialised yet, else UserPinChanged).</summary>
        public void InitPin(SecureString newUserPin)
        {
            throw new NotImplementedException();
        }

        /// <summary>C_SetPIN for whoever is logged in (history: UserPinChanged, or AdminPinChanged for the
        /// SO). A wrong old PIN is recorded as an access violation.</summary>
        public void SetPin(SecureString oldPin, SecureString newPin)
        {
            throw new NotImplementedException();
        }

        /// <summary>Starts the token's fingerprint enrolment. A token without a fingerprint reader
        /// throws TokenException(CKR_FUNCTION_NOT_SUPPORTED).</summary>
        public void EnrollFingerprints()
        {
            throw new NotImplementedException();
        }

        /// <summary>The token's history, oldest first; empty when the token keeps none.</summary>
        public List<HistoryEntry> GetHistory()
        {
            throw new NotImplementedException();
        }

        /// <summary>Names of the CryptoPro containers on the token.</summary>
        public string[] GetCryptoProContainerNames()
        {
            throw new NotImplementedException();
        }

        /// <summary>The DER certificate of a CryptoPro container, or null when it has none.</summary>
        public byte[] GetCryptoProCertificate(string containerName)
        {
            throw new NotImplementedException();
        }

        public CKM[] GetMechanismList()
        {
            throw new NotImplementedException();
        }

        /// <summary>Every object of the class on the token (private ones only when logged in), as the typed
        /// object classes: Data, X509PublicKeyCertificate, RSAPublicKey/RSAPrivateKey,
        /// GostEcDsaPublicKey/GostEcDsaPrivateKey (EC keys), GostPublicKey/GostPrivateKey, GostSecretKey,
        /// SecretKey, with their attributes read.</summary>
        public P11Object[] FindObjects(CKO objectClass)
        {
            throw new NotImplementedException();
        }

        /// <summary>Creates the object on the token from the attributes that were assigned, then reads its
        /// attributes back; sets its Handle.</summary>
        public void CreateObject(P11Object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>Writes the attributes assigned since the object was read or created.</summary>
        public void UpdateObject(P11Object obj)
        {
            throw new NotImplementedException();
        }

        public void DestroyObject(P11Object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>Generates a token secret key (DES, DES2, DES3, AES with 32 bytes, GOST 28147).</summary>
        public SecretKey GenerateKey(CKM mechanism, string label, byte[] id)
        {
            throw new NotImplementedException();
        }

        /// <summary>Generates a token key pair: RSA (modulusBits), ECDSA or GOST (ecParams / GOST
        /// parameter set as DER OID).</summary>
        public KeyPair GenerateKeyPair(CKM mechanism, string label, byte[] id, ulong modulusBits, byte[] parameters)
        {
            throw new NotImplementedException();
        }

        public byte[] Sign(PrivateKey key, CKM mechanism, byte[] data)
        {
            throw new NotImplementedException();
        }

        public byte[] Digest(CKM mechanism, byte[] data)
        {
            throw new NotImplementedException();
        }
    }
}
