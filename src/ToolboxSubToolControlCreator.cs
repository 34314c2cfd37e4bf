/*
 * Control creator registered under Toolbox.SubTool, for toolbox UI services only. Each Create call
 * returns a new vertical SubToolBarControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("ControlCreator.ToolboxSubToolControlCreator")]
    internal class ToolboxSubToolControlCreator : IControlCreator
    {
        #region Public methods

        public string ID
        {
            get { return "Toolbox.SubTool"; }
        }

        public bool IsSupport(object uiService)
        {
            return uiService is IToolboxUIService;
        }

        public UIElement Create()
        {
            var subToolBarControl = new SubToolBarControl();
            subToolBarControl.Orientation = Orientation.Vertical;
            FlowDirection flowDirection;

            // The flow direction is applied only when the value for UI.ToolboxPreviewFlowDirection
            // parses as a FlowDirection and differs from the control's current one. An unparsable
            // value leaves the default.
            if (Enum.TryParse(SR.Get("UI.ToolboxPreviewFlowDirection"), out flowDirection) && subToolBarControl.FlowDirection != flowDirection)
            {
                subToolBarControl.FlowDirection = flowDirection;
            }

            return subToolBarControl;
        }

        #endregion

    }
}
