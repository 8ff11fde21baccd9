/*
 * Drives MainForm's token operations against new SoftHSM tokens from the shared fixture:
 * initialising, clearing, changing and unlocking PINs, data objects and history. It also covers
 * the static label and PIN validators. Each test takes a newly initialised token with its own
 * label, so no test sees another's objects. The static imports let tests call Secure, the PIN
 * constants, Field and Handle directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.History;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Xunit;
using static DradaLor.Tests.Reflect;
using static DradaLor.Tests.SoftHsmFixture;

namespace DradaLor.Tests
{
    [Collection("SoftHSM")]
    public class TokenOperationsTests
    {
        private readonly SoftHsmFixture fixture;

        public TokenOperationsTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Passes only if the action throws TokenException with CKR_PIN_INCORRECT; any other
        /// exception or error code fails.
        /// </summary>
        private static void AssertPinIncorrect(Action action)
        {
            Assert.Equal(CKR.CKR_PIN_INCORRECT, Assert.Throws<TokenException>(action).ErrorCode);
        }

        [Fact]
        public void InitTokenSetsLabelAndUserPin()
        {
            var token = fixture.NewToken("tok-init");
            using (var form = fixture.NewMainForm())
            {
                // A wrong SO PIN must leave the label unchanged and log an AdminAccessViolation as
                // the newest history event.
                AssertPinIncorrect(() => form.InitToken(token, Secure("87654321"), "tok-wrong", Secure("abc123")));
                Assert.Equal("tok-init", token.TokenInfo.Label);
                Assert.Equal(HistoryEvent.AdminAccessViolation, token.GetHistory().Last().Event);
                form.InitToken(token, Secure(SoPin), "tok-inited", Secure("abc123"));
            }
            // After a successful init, the token has the new label, is not logged in, and accepts
            // the new user PIN.
            Assert.Equal("tok-inited", token.TokenInfo.Label);
            Assert.False(token.IsLoggedIn);
            token.Login(Secure("abc123"));
            token.Logout();
        }

        [Fact]
        public void ClearTokenDeletesEveryObjectAndCryptoProContainer()
        {
            var token = fixture.NewToken("tok-clear");
            // The container is created as a folder named after the token serial inside the
            // fixture's token folder. The test expects each .cer file there to be listed as a
            // container name without its extension.
            var container = Directory.CreateDirectory(Path.Combine(fixture.Folder, "tokens", "dradalor-cryptopro-" + token.TokenInfo.SerialNumber));
            File.WriteAllBytes(Path.Combine(container.FullName, "cont1.cer"), new byte[] { 0x30, 0 });
            Assert.Equal(new[] { "cont1" }, token.GetCryptoProContainerNames());
            token.Login(Secure(UserPin));
            using (var form = fixture.NewMainForm())
            {
                // One data object, one AES key and one RSA pair are created, so ClearToken has an
                // object of each kind except certificates to remove.
                form.AddData(token, "data", "value");
                token.GenerateKey(CKM.AES_KEY_GEN, "secret", new byte[] { 1 });
                token.GenerateKeyPair(CKM.RSA_PKCS_KEY_PAIR_GEN, "pair", new byte[] { 2 }, 1024, null);
                form.ClearToken(token);
            }
            // Every object class must be empty afterwards, and the container folder's entries must
            // be gone as well.
            foreach (var objectClass in new[] { CKO.DATA, CKO.CERTIFICATE, CKO.PUBLIC_KEY, CKO.PRIVATE_KEY, CKO.SECRET_KEY })
                Assert.Empty(token.FindObjects(objectClass));
            Assert.Empty(token.GetCryptoProContainerNames());
            token.Logout();
        }

        [Fact]
        public void ChangePinReplacesUserPin()
        {
            var token = fixture.NewToken("tok-change");
            token.Login(Secure(UserPin));
            using (var form = fixture.NewMainForm())
            {
                // A wrong current PIN is rejected before anything changes.
                AssertPinIncorrect(() => form.ChangePin(token, Secure("9999"), Secure("abc123")));
                form.ChangePin(token, Secure(UserPin), Secure("abc123"));
            }
            token.Logout();
            // After the change, the old PIN fails and the new one logs in.
            AssertPinIncorrect(() => token.Login(Secure(UserPin)));
            token.Login(Secure("abc123"));
            token.Logout();
        }

        [Fact]
        public void UnlockPinSetsUserPinAsSo()
        {
            var token = fixture.NewToken("tok-unlock");
            using (var form = fixture.NewMainForm())
            {
                // With a wrong SO PIN the new-PIN callback must not run. If it did, it would throw
                // InvalidOperationException instead of the expected PIN error.
                AssertPinIncorrect(() => form.UnlockPin(token, Secure("87654321"), () => throw new InvalidOperationException("asked for a new PIN")));
                // A callback that returns null is expected to leave the PIN as it was and the
                // token logged out.
                form.UnlockPin(token, Secure(SoPin), () => null);
                Assert.False(token.IsLoggedIn);
                form.UnlockPin(token, Secure(SoPin), () => Secure("xyz789"));
            }
            Assert.False(token.IsLoggedIn);
            // After the unlock, the old user PIN fails and the PIN from the callback works.
            AssertPinIncorrect(() => token.Login(Secure(UserPin)));
            token.Login(Secure("xyz789"));
            token.Logout();
        }

        [Fact]
        public void EnrollFingerprintsShowsFunctionNotSupported()
        {
            var token = fixture.NewToken("tok-enroll");
            // SoftHSM lacks this function, and the message helper must wrap its
            // FunctionNotSupportedMessage in the generic token error text.
            var error = Assert.Throws<TokenException>(() => token.EnrollFingerprints());
            Assert.Equal(string.Format(Resources.TokenErrorMessage, Resources.FunctionNotSupportedMessage), ErrorMessagesHelper.GetErrorMessage(error));
        }

        [Fact]
        public void DataObjectsAreAddedEditedAndDeleted()
        {
            var token = fixture.NewToken("tok-data");
            token.Login(Secure(UserPin));
            using (var form = fixture.NewMainForm())
            {
                var lvData = Field<ListView>(form, "lvData");
                // The list's window handle is created first, so the list is a realised control
                // when items are added and selected.
                GC.KeepAlive(lvData.Handle);
                form.AddData(token, "note", "привет");
                Handle(form, "refreshDataMenuItem_Click");
                var item = lvData.Items.Cast<ListViewItem>().Single();
                // Each row shows the label and the value as text.
                Assert.Equal(new[] { "note", "привет" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                item.Selected = true;
                // Selecting the row enables the edit menu item.
                Assert.True(Field<ToolStripMenuItem>(form, "editDataMenuItem").Enabled);

                form.EditData(token, (Data)item.Tag, "note2", "мир");
                Handle(form, "refreshDataMenuItem_Click");
                item = lvData.Items.Cast<ListViewItem>().Single();
                Assert.Equal(new[] { "note2", "мир" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // A second edit that changes only the label must also be written back.
                form.EditData(token, (Data)item.Tag, "note3", "мир");
                Handle(form, "refreshDataMenuItem_Click");
                item = lvData.Items.Cast<ListViewItem>().Single();
                Assert.Equal(new[] { "note3", "мир" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                token.DestroyObject((Data)item.Tag);
                Handle(form, "refreshDataMenuItem_Click");
                Assert.Empty(lvData.Items);
                // After logout, a refresh disables adding data.
                token.Logout();
                Handle(form, "refreshDataMenuItem_Click");
                Assert.False(Field<ToolStripMenuItem>(form, "addNewDataMenuItem").Enabled);
            }
            // FormatDataValue renders the bytes as uppercase hex, so 0, 1, 0xFF become "0001FF".
            Assert.Equal("0001FF", MainForm.FormatDataValue(new byte[] { 0, 1, 0xFF }));
            Assert.Equal(Resources.Validating_RequiredField, DataObjectForm.ValidateLabel(""));
            // A label may be at most 64 characters: 65 gives the length error, 64 returns null,
            // which means valid.
            Assert.Equal(Resources.Validating_MustBeLessEqual64, DataObjectForm.ValidateLabel(new string('a', 65)));
            Assert.Null(DataObjectForm.ValidateLabel(new string('a', 64)));
        }

        [Fact]
        public void WrongPinAppearsFirstInHistory()
        {
            var token = fixture.NewToken("tok-history");
            AssertPinIncorrect(() => token.Login(Secure("0000")));
            using (var form = fixture.NewMainForm())
            {
                Handle(form, "miHistoryUpdate_Click");
                // The history list shows the newest event first, with the event text in column 1.
                // The failed login comes first and the token initialisation made by NewToken comes
                // last.
                var events = Field<ListView>(form, "lvHistory").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
                Assert.Equal(Resources.HistoryEvent_UserAccessViolation, events.First());
                Assert.Equal(Resources.HistoryEvent_TokenInitialization, events.Last());
            }
        }

        [Fact]
        public void PinRules()
        {
            var settings = new AppSettings
            {
                MinPinLength = 6,
                MinSoPinLength = 8,
                PinMustContainsDigits = true,
                PinMustContainsLowercaseLetters = true,
                PinMustContainsCapitalLetters = true,
                PinMustContainsNonAlphaNumeric = true
            };
            var tooShort = string.Format(Resources.ChangePinForm_pinLengthIncorrect, 6);
            // Mismatched confirmation is reported even though both PINs are otherwise valid.
            Assert.Equal(Resources.NewPinMismatch, ChangePinForm.ValidateNewPin("Old12!x", "Abc12!x", "Abc12!y", settings));
            Assert.Equal(tooShort, ChangePinForm.ValidateNewPin("Old12!x", "Ab1!", "Ab1!", settings));
            // A new PIN equal to the old one is refused as not unique.
            Assert.Equal(Resources.ChangePinForm_pinMustBeUnique, ChangePinForm.ValidateNewPin("Abc12!x", "Abc12!x", "Abc12!x", settings));
            // Each weak PIN lacks one required class, in order: capitals, lowercase letters,
            // digits, a non-alphanumeric character.
            foreach (var weak in new[] { "abc12!x", "ABC12!X", "Abcde!x", "Abc123x" })
                Assert.Equal(Resources.Validating_WeakPassword, ChangePinForm.ValidateNewPin("Old12!x", weak, weak, settings));
            Assert.Null(ChangePinForm.ValidateNewPin("Old12!x", "Abc12!x", "Abc12!x", settings));
            // A null old PIN skips the uniqueness check.
            Assert.Null(ChangePinForm.ValidateNewPin(null, "Abc12!x", "Abc12!x", settings));

            // The first argument is held to the SO minimum of 8, so seven characters give the
            // length message with 8.
            Assert.Equal(string.Format(Resources.ChangePinForm_pinLengthIncorrect, 8), InitTokenForm.Validate("1234567", "123456", "123456", settings));
            Assert.Equal(Resources.NewPinMismatch, InitTokenForm.Validate("12345678", "123456", "123457", settings));
            Assert.Equal(tooShort, InitTokenForm.Validate("12345678", "12345", "12345", settings));
            // A digits-only user PIN passes here, so the complexity settings are not expected to
            // apply to InitTokenForm.Validate.
            Assert.Null(InitTokenForm.Validate("12345678", "123456", "123456", settings));
        }
    }
}
