/*
 * Drives the connection details dialog through three OK clicks: each click made while a needed
 * field is blank raises one message box and leaves the dialog open, and only a complete set of
 * fields closes it with OK.
 */
using System.Windows.Forms;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void DetailsDialogKeepsAskingUntilEveryNeededFieldIsGiven()
        {
            using (BIMProjectDetailsForm form = new BIMProjectDetailsForm())
            {
                form.Show();
                int messages = 0;
                // Each click runs with a timer that counts and closes any message box, so a
                // validation message cannot block the test inside its modal loop.
                System.Action clickOK = () =>
                {
                    using (Modal.Answer<Form>(box => { messages++; box.Close(); }, Modal.IsMessageBox))
                    {
                        Modal.Click(form, "mOKButtom");
                    }
                };
                form.ServerName = "localhost";
                form.DatabaseName = "BIMProject";
                clickOK();
                Assert.Equal(1, messages);

                form.ContractName = "C100";
                // With SQL Server authentication chosen, the blank password still blocks the
                // click: the count rises to 2 and DialogResult stays None.
                form.Authentication = "SQL Server Authentication";
                form.UserID = "bimproject";
                clickOK();
                Assert.Equal(2, messages);
                Assert.Equal(DialogResult.None, form.DialogResult);

                form.Password = "bimproject";
                clickOK();
                // The count stays at 2 because no message appeared this time.
                Assert.Equal(2, messages);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
