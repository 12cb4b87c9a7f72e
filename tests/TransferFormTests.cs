/*
 * Checks the dialog that turns a distance and a pulse count into a resolution. OK with valid
 * fields closes it with distance divided by pulses. An empty or zero field keeps it open with a
 * message, and Resolution stays zero. Input is typed in from the Shown handler because ShowDialog
 * blocks until the dialog closes.
 */
using System.Windows.Forms;
using Xunit;

namespace DRAVALIN.Device.Tests
{
    public class TransferFormTests
    {
        static void Type(Form aForm, string aDistance, string aPulses)
        {
            // Fills both fields and clicks OK, as a user would.
            StandIn.Find<TextBox>(aForm, "textBoxDistance").Text = aDistance;
            StandIn.Find<TextBox>(aForm, "textBoxPulses").Text = aPulses;
            StandIn.Find<Button>(aForm, "buttonOK").PerformClick();
        }

        [Fact]
        public void OkGivesDistanceOverPulses()
        {
            using (TransferForm form = new TransferForm()) {
                form.Shown += (s, e) => Type(form, "10", "5000");
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                // 10 divided by 5000 pulses gives 0.002.
                Assert.Equal(0.002, form.Resolution, 12);
            }
        }

        [Fact]
        public void BadFieldKeepsTheDialogOpenAndSaysWhy()
        {
            using (TransferForm form = new TransferForm()) {
                string[] messages = new string[2];
                bool[] open = new bool[2];
                form.Shown += (s, e) => {
                    Label message = StandIn.Find<Label>(form, "labelMessage");
                    Type(form, "", "5000");
                    messages[0] = message.Text;
                    // Open means still visible with DialogResult None, so OK did not close the
                    // dialog.
                    open[0] = form.Visible && form.DialogResult == DialogResult.None;
                    Type(form, "10", "0");
                    messages[1] = message.Text;
                    open[1] = form.Visible && form.DialogResult == DialogResult.None;
                    StandIn.Find<Button>(form, "buttonCancel").PerformClick();
                };
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.Equal(new[] { true, true }, open);
                Assert.Contains("number", messages[0]);
                Assert.Contains("zero", messages[1]);
                // After a refused entry and Cancel, Resolution keeps zero.
                Assert.Equal(0, form.Resolution);
            }
        }
    }
}
