/*
 * Switches the active annotation tool group from a string argument holding a group ID, where a
 * null or empty argument means no group. IsRuning reports whether the current state already
 * matches that argument. ExecuteCore calls Active only when the state does not match, then opens
 * or closes the sub-toolbar depending on whether a tool ended up active.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 切换批注工具组
    /// 使用 '$GroupName' 的 arg 参数
    /// </summary>
    [AddIn("Verbs.ChangeDrawToolGroup")]
    [VerbAttribute("Toolbox", "ChangeDrawToolGroup")]
    class ChangeDrawToolGroupVerb : ToolboxVerb
    {
        public ChangeDrawToolGroupVerb(VerbID id)
            : base(id)
        { }

        public override bool IsRuning(object arg)
        {
            string groupName = arg as string;
            IDrawToolService drawTool = GetWorkService<IDrawToolService>();
            
            if (string.IsNullOrEmpty(groupName))
            {
                // With no group name, the verb counts as running only while no group at all is
                // active.
                return drawTool.ActiveGroup == null;
            }
            else
            {
                // Groups are compared by ID, so an argument of "Pens" is running only when the
                // active group's ID is exactly "Pens".
                return drawTool.ActiveGroup != null && drawTool.ActiveGroup.ID == groupName;
            }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        protected override IAction ExecuteCore(object arg)
        {
            string groupName = arg as string;
            IDrawToolService drawTool = GetWorkService<IDrawToolService>();
            if (string.IsNullOrEmpty(groupName))
            {
                if (drawTool.ActiveGroup != null)
                {
                    // The null or empty name is passed on to Active, so an active group is
                    // replaced by none; if no group is active, nothing is called.
                    drawTool.Active(groupName, null);
                }
            }
            else if (drawTool.ActiveGroup == null || drawTool.ActiveGroup.ID != groupName)
            {
                drawTool.Active(groupName, null);
            }

            // The sub-toolbar is checked after the switch, and also when nothing changed, so it
            // always follows whether a tool is active now.
            IToolboxSubToolbarService subToolbar = GetSpareService<IToolboxSubToolbarService>();
            if (drawTool.ActiveTool != null)
            {
                subToolbar.OpenSubToolbar(groupName);
            }
            else
            {
                subToolbar.CloseSubToolbar();
            }
            return null;
        }
    }
}
