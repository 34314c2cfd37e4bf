/*
 * Control creator registered under the ID Toolbox.SwapControl. It builds a new SwapControl on each
 * Create call and accepts only UI services that implement IToolboxUIService.
 */
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("ControlCreator.ToolboxSwapControlCreator")]
    internal class SwapControlCreator : IControlCreator
    {
        #region Public methods

        public string ID
        {
            get
            {
                return "Toolbox.SwapControl";
            }
        }

        public UIElement Create()
        {
            return new SwapControl();
        }

        public bool IsSupport(object uiService)
        {
            return uiService is IToolboxUIService;
        }

        #endregion
    }
}
