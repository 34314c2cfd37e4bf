/*
 * Exercises the add-in's ToolbarManager and SubToolbarManager through AddIn's reflection helpers,
 * so every call here goes by method or property name. Each test builds a fresh manager, feeds it
 * Tool objects that carry only an ID, and compares the resulting order of IDs. The tests pin down
 * appending, removal of present and absent tools, zero-based indexes, moves in both directions,
 * and per-group tool lists.
 */
using System.Collections.Generic;
using System.Linq;
using BelraRio.Framework;
using Xunit;

namespace BelraRio.Toolbox.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Adds the tools one AddTool call at a time, so the toolbar's order is the order of the
        /// arguments.
        /// </summary>
        private static object CreateToolbar(params string[] ids)
        {
            object manager = AddIn.Create("ToolbarManager");
            foreach (string id in ids)
            {
                AddIn.Call(manager, "AddTool", new Tool { ID = id });
            }
            return manager;
        }

        private static IEnumerable<string> Ids(object manager)
        {
            return AddIn.Get<IEnumerable<Tool>>(manager, "Tools").Select(t => t.ID);
        }

        /// <summary>
        /// GetTools is reached through Call rather than Get because it takes the group ID as an
        /// argument.
        /// </summary>
        private static IEnumerable<string> SubToolIds(object manager, string groupID)
        {
            return ((IEnumerable<Tool>)AddIn.Call(manager, "GetTools", groupID)).Select(t => t.ID);
        }

        [Fact]
        public void ToolbarAddTool_Appends()
        {
            object manager = CreateToolbar("A", "B", "C");

            Assert.Equal(new[] { "A", "B", "C" }, Ids(manager));
            Assert.Equal(3, AddIn.Get<int>(manager, "ToolCount"));
            // Indexes are zero-based: C is third, so its index is 2.
            Assert.Equal(2, AddIn.Call(manager, "GetIndex", "C"));
        }

        [Fact]
        public void ToolbarRemove_TakesOutOnlyThatTool_AndIgnoresAnAbsentOne()
        {
            object manager = CreateToolbar("A", "B", "C");

            AddIn.Call(manager, "Remove", "B");
            // Removing an ID the toolbar lacks must neither throw nor change the list.
            AddIn.Call(manager, "Remove", "X");

            Assert.Equal(new[] { "A", "C" }, Ids(manager));
        }

        [Fact]
        public void ToolbarGetIndex_OfAbsentTool_IsMinusOne()
        {
            Assert.Equal(-1, AddIn.Call(CreateToolbar("A", "B"), "GetIndex", "X"));
        }

        [Fact]
        public void ToolbarChangePosition_MovesForwardAndBack()
        {
            object manager = CreateToolbar("A", "B", "C", "D");

            // ChangePosition(from, to) is expected to take the tool out and insert it at the new
            // index. On A,B,C,D, A leaves index 0, giving B,C,D, and goes in at index 2, giving
            // B,C,A,D.
            AddIn.Call(manager, "ChangePosition", 0, 2);
            Assert.Equal(new[] { "B", "C", "A", "D" }, Ids(manager));

            // On B,C,A,D, D leaves index 3, giving B,C,A, and goes in at index 1, giving B,D,C,A.
            AddIn.Call(manager, "ChangePosition", 3, 1);
            Assert.Equal(new[] { "B", "D", "C", "A" }, Ids(manager));
        }

        [Fact]
        public void SubToolbar_KeepsGroupsInOrderWithTheirOwnTools()
        {
            object manager = AddIn.Create("SubToolbarManager");
            AddIn.Call(manager, "AddGroup", "Pen");
            AddIn.Call(manager, "AddGroup", "Eraser");
            // The tools are added to the two groups in mixed order, yet each group must keep only
            // its own tools, in the order they were added.
            AddIn.Call(manager, "AddTool", "Pen", new Tool { ID = "Pen.Pencil" });
            AddIn.Call(manager, "AddTool", "Eraser", new Tool { ID = "Eraser.Small" });
            AddIn.Call(manager, "AddTool", "Pen", new Tool { ID = "Pen.Brush" });

            Assert.Equal(new[] { "Pen", "Eraser" }, AddIn.Get<IEnumerable<string>>(manager, "Groups"));
            Assert.Equal(new[] { "Pen.Pencil", "Pen.Brush" }, SubToolIds(manager, "Pen"));
            Assert.Equal(new[] { "Eraser.Small" }, SubToolIds(manager, "Eraser"));
            Assert.Equal(true, AddIn.Call(manager, "Contains", "Pen"));
            Assert.Equal(false, AddIn.Call(manager, "Contains", "Marker"));
        }
    }
}
