/*
 * Activates one annotation tool within a group, taking a string argument of the form "group,tool".
 * IsRuning and ExecuteCore parse it the same way. Both throw through Helper with the
 * Error.InvalidArgument message when the argument is missing or does not split into exactly two
 * parts. ExecuteCore calls Active only when the active group or tool differs from the requested
 * pair.
 */
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 切换标准批注工具
    /// 使用 '$GroupName,$Tool' 的 arg 参数
    /// </summary>
    [AddIn()]
    [VerbAttribute("Toolbox", "ChangeDrawTool")]
    class ChangeDrawToolVerb : ToolboxVerb
    {
        public ChangeDrawToolVerb(VerbID id)
            : base(id)
        { }

        public override bool Enabled
        {
            get { return true; }
        }

        public override bool IsRuning(object arg)
        {
            string text = arg as string;
            Helper.ThrowIf(text == null, SR.Get("Error.InvalidArgument", base.VerbID.Id));
            // Split keeps empty pieces, so "Pens," yields two parts with an empty tool name and
            // passes the check, while "a,b,c" yields three parts and throws.
            string[] parts = text.Split(',');
            Helper.ThrowIf(parts.Length != 2, SR.Get("Error.InvalidArgument", base.VerbID.Id));
            string groupName = parts[0];
            string toolName = parts[1];

            IDrawToolService drawTool = GetWorkService<IDrawToolService>();
            // Both the group ID and the tool ID must match for the verb to count as running; a
            // missing group or tool means not running.
            if (drawTool.ActiveGroup == null || drawTool.ActiveGroup.ID != groupName)
            {
                return false;
            }

            if (drawTool.ActiveTool == null || drawTool.ActiveTool.ID != toolName)
            {
                return false;
            }
            return true;
        }

        protected override IAction ExecuteCore(object arg)
        {
            string text = arg as string;
            Helper.ThrowIfNull(text, SR.Get("Error.InvalidArgument", base.VerbID.Id));
            string[] parts = text.Split(',');
            Helper.ThrowIf(parts.Length != 2, SR.Get("Error.InvalidArgument", base.VerbID.Id));
            string groupName = parts[0];
            string toolName = parts[1];

            IDrawToolService drawTool = GetWorkService<IDrawToolService>();
            // Any mismatch in either the group or the tool leads to a single Active call that sets
            // both at once.
            if (drawTool.ActiveGroup == null || drawTool.ActiveGroup.ID != groupName || drawTool.ActiveTool == null || drawTool.ActiveTool.ID != toolName)
            {
                drawTool.Active(groupName, toolName);
            }
            return null;
        }
    }
}
