/*
 * Checks that nine control types throw InvalidProgramException on construction while
 * Registration.Instance holds no valid key, and that they build once TalnoZaSupport.Register has
 * supplied one. The registration is one shared instance. Dispose therefore registers again after
 * every test, so the tests that follow start with a valid key.
 */
using System;
using System.Windows.Forms;
using TalnoZa;
using TalnoZa.Data.TextBox;
using TalnoZa.ListView;
using TalnoZa.Messages;
using TalnoZa.Security;
using TalnoZa.ToolTips;
using Xunit;

namespace Tests.Part003
{
    public class RegistrationTests : IDisposable
    {
        /// <summary>
        /// There is one factory per checked type, so the same list serves both the refusal pass and
        /// the build pass.
        /// </summary>
        private static readonly Func<object>[] CHECKED = {
            () => new HyperTextBox(), () => new HyperTextBoxItems(), () => new DataHyperTextBox(),
            () => new QueryHyperTextBox(), () => new ListSectionItemsControl(), () => new MessageControl(),
            () => new MotionHiddenContainer(), () => new DataListView(), () => new MultipleToolTips() };

        public void Dispose()
        {
            TalnoZaSupport.Register();
        }

        [Fact]
        public void CheckedControlsRefuseToBuildWithoutTheKeyAndBuildWithIt()
        {
            Registration.Instance.SetRegistration(null);
            foreach (Func<object> create in CHECKED)
                Assert.Throws<InvalidProgramException>(() => create());

            TalnoZaSupport.Register();
            foreach (Func<object> create in CHECKED)
                Assert.NotNull(create());
        }

        [Fact]
        public void AlteredOrShortKeyIsRefused()
        {
            byte[] key = BlebsGen.Generate();
            // Flipping all eight bits of the first byte gives a key that differs from a generated
            // one in exactly one byte.
            key[0] ^= 0xFF;
            Registration.Instance.SetRegistration(key);
            Assert.False(Registration.Instance.IsValid);

            Registration.Instance.SetRegistration(new byte[16]);
            Assert.False(Registration.Instance.IsValid);
            Assert.Throws<InvalidProgramException>(() => new HyperTextBox());
        }

        [Fact]
        public void ControlBuiltWithKeyStopsPaintingWhenKeyIsWithdrawn()
        {
            TalnoZaSupport.Register();
            ListSectionItemsControl list = new ListSectionItemsControl();
            // The key is withdrawn only after construction, which shows that the paint path checks
            // the registration again, not just the constructor.
            Registration.Instance.SetRegistration(null);
            Assert.Throws<InvalidProgramException>(() => TalnoZaSupport.Paint(list));
        }
    }
}
