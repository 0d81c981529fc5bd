using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AC.Shared.DatabaseAccess;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ConnectionTests
    {
        private static Dictionary<string, object> Beam(double length, double volume)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            foreach (string name in new[] { "Width", "Height", "Area", "Perimeter", "Size", "OverallHeight", "OverallWidth" })
            {
                map[name] = 0.0;
            }
            map["Category"] = "Structural Framing";
            map["Family"] = "W Shapes";
            map["Length"] = length;
            map["Volume"] = volume;
            return map;
        }

        [Fact]
        public void BothProceduresReturnTheMarksOfMatchingElementsOnly()
        {
            BIMProjectDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.Windows,
                string.Format(BIMProjectDatabaseAccess.WindowsConnectionString, "localhost", "BIMProject"));

            DataSet marks = BIMProjectDatabaseAccess.GetSingleMarkStatusDataSet(Beam(6096.0, 0.071), "C100");
            Assert.Equal(1, marks.Tables["Mark"].Rows.Count);
            Assert.NotEmpty(marks.Tables["Mark"].Rows[0].GetChildRows("MarkPhase")[0].GetChildRows("MarkPhaseLot"));
            Assert.Equal(0, BIMProjectDatabaseAccess.GetSingleMarkStatusDataSet(Beam(4572.0, 0.085), "C100").Tables["Mark"].Rows.Count);

            string xml = "<RevitMarks>" +
                "<RevitMark UniqueID=\"b1\" category=\"Structural Framing\" family=\"W Shapes\" length=\"6096\" width=\"0\" height=\"0\" area=\"0\" volume=\"0.071\" perimeter=\"0\" size=\"0\" overallheight=\"0\" overallwidth=\"0\" />" +
                "<RevitMark UniqueID=\"b3\" category=\"Structural Framing\" family=\"W Shapes\" length=\"4572\" width=\"0\" height=\"0\" area=\"0\" volume=\"0.085\" perimeter=\"0\" size=\"0\" overallheight=\"0\" overallwidth=\"0\" />" +
                "</RevitMarks>";
            DataRow status = (DataRow)Assert.Single(BIMProjectDatabaseAccess.GetBatchMarkStatusDataSet("C100", xml).Rows);
            Assert.Equal("b1", status[0]);
            Assert.Equal(8, status.ItemArray.Length);
        }

        [Fact]
        public void DetailsDialogKeepsAskingUntilEveryNeededFieldIsGiven()
        {
            using (BIMProjectDetailsForm form = new BIMProjectDetailsForm())
            {
                form.Show();
                int messages = 0;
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
                form.Authentication = "SQL Server Authentication";
                form.UserID = "bimproject";
                clickOK();
                Assert.Equal(2, messages);
                Assert.Equal(DialogResult.None, form.DialogResult);

                form.Password = "bimproject";
                clickOK();
                Assert.Equal(2, messages);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
