/*
 * Checks the registration form's two refusals: a blank key and a key that is not accepted each
 * show their own message, and the form stays open after the refusal.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace XSpider.Tests
{
    public class RegisterFormTests
    {
        [Fact]
        public void ABlankKeyAndARefusedKeyGetTheirMessagesAndTheFormStaysOpen()
        {
            using (frmRegister form = new frmRegister())
            {
                form.Show();
                TextBox key = FormAccess.Get<TextBox>(form, "txtRegistrationKey");

                // A single space counts as blank, so the key is trimmed before the check.
                key.Text = " ";
                Func<string> message = FormAccess.AnswerMessageBox(DialogResult.OK);
                FormAccess.Click(form, "cmdRegister");
                Assert.Equal("Registration key is not specified", message());

                key.Text = "ABCD-1234";
                message = FormAccess.AnswerMessageBox(DialogResult.OK);
                FormAccess.Click(form, "cmdRegister");
                Assert.Equal("Registration key is not valid", message());
                Assert.True(form.Visible);
            }
        }
    }
}
