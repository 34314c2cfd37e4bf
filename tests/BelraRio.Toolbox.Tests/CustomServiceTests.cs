/*
 * Checks the add-in's ToolboxCustomService, built through AddIn's reflection. Setting IsDesigning
 * should raise IsDesigningChanged only when the value actually changes, and ResetTool should raise
 * Reset exactly once.
 */
using Xunit;

namespace BelraRio.Toolbox.Tests
{
    public class CustomServiceTests
    {
        private static IToolboxCustomService CreateService()
        {
            return (IToolboxCustomService)AddIn.Create("ToolboxCustomService");
        }

        [Fact]
        public void SettingIsDesigning_RaisesIsDesigningChangedOnlyOnAChange()
        {
            IToolboxCustomService service = CreateService();
            int raised = 0;
            service.IsDesigningChanged += (s, e) => raised++;

            service.IsDesigning = true;
            service.IsDesigning = true;
            service.IsDesigning = false;

            // The three sets are true, true and false. The repeated true is no change, so two
            // events are expected, and the value left behind is false.
            Assert.Equal(2, raised);
            Assert.False(service.IsDesigning);
        }

        [Fact]
        public void ResetTool_RaisesReset()
        {
            IToolboxCustomService service = CreateService();
            int raised = 0;
            service.Reset += (s, e) => raised++;

            service.ResetTool();

            Assert.Equal(1, raised);
        }
    }
}
