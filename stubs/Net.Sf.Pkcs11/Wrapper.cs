// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11.Wrapper): only the constants and
// helpers that DradaLor uses. The work itself is handed on to Pkcs11Interop.
using System;
using System.Runtime.InteropServices;

namespace Net.Sf.Pkcs11.Wrapper
{
    public enum CKO : ulong
    {
        DATA = 0x00000000,
        CERTIFICATE = 0x00000001,
        PUBLIC_KEY = 0x00000002,
        PRIVATE_KEY = 0x00000003,
        SECRET_KEY = 0x00000004
    }

    public enum CKK : ulong
    {
        RSA = 0x00000000,
        EC = 0x00000003,
        DES = 0x00000013,
        DES2 = 0x00000014,
        DES3 = 0x00000015,
        AES = 0x0000001F,
        GOSTR3410 = 0x00000030,
        GOSTR3411 = 0x00000031,
        GOST28147 = 0x00000032,
        GOSTR3410_512 = 0xD4321003,

        CKK_EC = EC,
        CKK_GOSTR3410 = GOSTR3410,
        CKK_GOSTR3410_512 = GOSTR3410_512
    }

    public enum CKM : ulong
    {
        RSA_PKCS_KEY_PAIR_GEN = 0x00000000,
        RSA_PKCS = 0x00000001,
        SHA1_RSA_PKCS = 0x00000006,
        SHA256_RSA_PKCS = 0x00000040,
        DES_KEY_GEN = 0x00000120,
        DES2_KEY_GEN = 0x00000130,
        DES3_KEY_GEN = 0x00000131,
        SHA_1 = 0x00000220,
        SHA256 = 0x00000250,
        AES_KEY_GEN = 0x00001080,
        ECDSA_KEY_PAIR_GEN = 0x00001040,
        ECDSA = 0x00001041,
        GOSTR3410_KEY_PAIR_GEN = 0x00001200,
        GOSTR3410 = 0x00001201,
        GOSTR3411 = 0x00001210,
        GOST28147_KEY_GEN = 0x00001220,
        GOSTR3411_12_256 = 0xD4321012,
        GOSTR3410_512 = 0xD4321006,
        GOSTR3410TC26_KEY_PAIR_GEN = 0xD4321005,
        GOSTR3410_2001_KEY_PAIR_GEN = 0xD4321101
    }

    public enum CKR : ulong
    {
        CKR_OK = 0x00000000,
        CKR_HOST_MEMORY = 0x00000002,
        CKR_GENERAL_ERROR = 0x00000005,
        CKR_FUNCTION_FAILED = 0x00000006,
        CKR_ATTRIBUTE_VALUE_INVALID = 0x00000013,
        CKR_DATA_INVALID = 0x00000020,
        CKR_DEVICE_MEMORY = 0x00000031,
        CKR_DEVICE_REMOVED = 0x00000032,
        CKR_FUNCTION_NOT_SUPPORTED = 0x00000054,
        CKR_KEY_SIZE_RANGE = 0x00000062,
        CKR_MECHANISM_INVALID = 0x00000070,
        CKR_PIN_INCORRECT = 0x000000A0,
        CKR_PIN_INVALID = 0x000000A1,
        CKR_PIN_LEN_RANGE = 0x000000A2,
        CKR_PIN_LOCKED = 0x000000A4,
        CKR_SIGNATURE_INVALID = 0x000000C0,
        CKR_TOKEN_NOT_PRESENT = 0x000000E0,
        CKR_TOKEN_NOT_RECOGNIZED = 0x000000E1,
        CKR_TOKEN_WRITE_PROTECTED = 0x000000E2,
        CKR_USER_ALREADY_LOGGED_IN = 0x00000100,
        CKR_USER_NOT_LOGGED_IN = 0x00000101,
        CKR_USER_PIN_NOT_INITIALIZED = 0x00000102,
        CKR_USER_ANOTHER_ALREADY_LOGGED_IN = 0x00000104,
        CKR_SO_PIN_LOCKED = 0x80000001
    }

    public static class PKCS11Constants
    {
        /// <summary>id-GostR3411-94-CryptoProParamSet, DER-encoded OID 1.2.643.2.2.30.1</summary>
        public static readonly byte[] GostR3411_94_CryptoProParamSet = { 0x06, 0x07, 0x2A, 0x85, 0x03, 0x02, 0x02, 0x1E, 0x01 };

        /// <summary>CK_UNAVAILABLE_INFORMATION</summary>
        public const ulong CK_UNAVAILABLE_INFORMATION = ulong.MaxValue;

        /// <summary>CK_EFFECTIVELY_INFINITE</summary>
        public const ulong CK_EFFECTIVELY_INFINITE = 0;
    }

    public static class KernelUtil
    {
        public static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static bool IsMacOs
        {
            get { return !IsWindows && System.IO.Directory.Exists("/System/Library/CoreServices"); }
        }

        public static bool IsUnix
        {
            get { return !IsWindows && !IsMacOs; }
        }
    }
}
