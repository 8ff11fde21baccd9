/*
 * Turns an exception into a message for the user. A token error with a known return code gets a
 * localized explanation, and any other token code falls back to the exception's own text; either
 * one is then placed into the token error template. An unsupported-certificate error gets a fixed
 * localized message, and every other exception keeps its Message unchanged.
 */
using System;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;
using UnsupportedCertificateException = Net.Sf.UnsupportedCertificateException;

namespace DradaLor
{
    public static class ErrorMessagesHelper
    {
        public static string GetErrorMessage(Exception exception)
        {
            // This default result is kept for any exception that is neither of the two types
            // handled below.
            string message = exception.Message;
            if (exception is TokenException)
            {
                var e = (TokenException) exception;
                string innerMessage;
                // Each listed CKR code maps to one resource string; for example, CKR_PIN_INCORRECT
                // gives PinIncorrectMessage, which then goes into the template.
                switch (e.ErrorCode)
                {
                    case CKR.CKR_GENERAL_ERROR:
                        innerMessage = Resources.GeneralErrorMessage;
                        break;
                    case CKR.CKR_FUNCTION_FAILED:
                        innerMessage = Resources.FunctionFailedMessage;
                        break;
                    case CKR.CKR_FUNCTION_NOT_SUPPORTED:
                        innerMessage = Resources.FunctionNotSupportedMessage;
                        break;
                    case CKR.CKR_HOST_MEMORY:
                        innerMessage = Resources.HostMemoryMessage;
                        break;
                    case CKR.CKR_DEVICE_MEMORY:
                        innerMessage = Resources.TokenMemoryMessage;
                        break;
                    case CKR.CKR_DEVICE_REMOVED:
                        innerMessage = Resources.DeviceRemovedMessage;
                        break;
                    case CKR.CKR_TOKEN_NOT_PRESENT:
                        innerMessage = Resources.TokenNotPresentMessage;
                        break;
                    case CKR.CKR_TOKEN_NOT_RECOGNIZED:
                        innerMessage = Resources.TokenNotSupportedMessage;
                        break;
                    case CKR.CKR_TOKEN_WRITE_PROTECTED:
                        innerMessage = Resources.TokenWriteProtectedMessage;
                        break;
                    case CKR.CKR_ATTRIBUTE_VALUE_INVALID:
                        innerMessage = Resources.AttributeValueInvalidMessage;
                        break;
                    case CKR.CKR_PIN_INCORRECT:
                        innerMessage = Resources.PinIncorrectMessage;
                        break;
                    case CKR.CKR_PIN_LOCKED:
                        innerMessage = Resources.PinLockedMessage;
                        break;
                    case CKR.CKR_SO_PIN_LOCKED:
                        innerMessage = Resources.SoPinLockedMessage;
                        break;
                    case CKR.CKR_USER_ALREADY_LOGGED_IN:
                        innerMessage = Resources.UserAlreadyLoggedInMessage;
                        break;
                    case CKR.CKR_USER_ANOTHER_ALREADY_LOGGED_IN:
                        innerMessage = Resources.AnotherUserLoggedInMessage;
                        break;
                    case CKR.CKR_DATA_INVALID:
                        innerMessage = Resources.DataInvalidMessage;
                        break;
                    default:
                        // A code not listed here shows the exception's own message text, so an
                        // unlisted code still produces some explanation.
                        innerMessage = e.Message;
                        break;
                }

                // string.Format puts the inner text into the template's {0} placeholder, if the
                // template has one.
                message = string.Format(Resources.TokenErrorMessage, innerMessage);
            }
            else if (exception is UnsupportedCertificateException)
            {
                // Unlike the token branch, this drops the exception's own message entirely.
                message = Resources.UnsupportedCertificateMessage;
            }
            return message;
        }
    }
}
