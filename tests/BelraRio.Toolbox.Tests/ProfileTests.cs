/*
 * Reads the add-in's two toolbox configs through the ProfileService stub, using the add-in's
 * ToolboxCustomConfigurator and ToolboxSubToolConfigurator created by reflection. The shipped
 * files must yield the expected tool and group IDs in order. Hand-written files with one list left
 * out must yield an empty list, not null. A data folder with no file must give null rather than
 * throw.
 */
using System;
using System.IO;
using System.Linq;
using BelraRio.Framework;
using Xunit;

namespace BelraRio.Toolbox.Tests
{
    public class ProfileTests
    {
        private static ProfileService CreateService(string dataFolder)
        {
            // The tests never write to this user folder. Application reads only the data folder.
            // System first tries this folder and then falls back to the data folder when nothing
            // loads from it.
            string userFolder = Path.Combine(Path.GetTempPath(), "BelraRio.Toolbox.Tests.NoUser");
            ProfileConfigurator[] configurators =
            {
                (ProfileConfigurator)AddIn.Create("ToolboxCustomConfigurator"),
                (ProfileConfigurator)AddIn.Create("ToolboxSubToolConfigurator")
            };
            return new ProfileService(dataFolder, userFolder, configurators);
        }

        private static ProfileService CreateShippedService()
        {
            // The shipped configs are expected in a Profiles folder beside the test assembly.
            return CreateService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Profiles"));
        }

        [Fact]
        public void ToolboxCustom_ReadsShippedToolsAndHeldTools()
        {
            // The name is matched against each configurator's Name. First throws if no
            // configurator has that name.
            ToolboxCustomConfig config = CreateShippedService().Get<ToolboxCustomConfig>(SettingsType.Application, "ToolboxCustom");

            Assert.Equal(new[]
            {
                "Toolbox.Select", "Toolbox.Pen", "Toolbox.Eraser", "Toolbox.Undo", "Toolbox.Do", "Toolbox.Delete",
                "Toolbox.Spotlight", "Toolbox.ScreenCapture", "Toolbox.Shade", "Toolbox.OpenEdit", "Toolbox.Minimize",
                "Toolbox.Magnifier", "Toolbox.ScreenRecord", "Toolbox.HandWrite", "Toolbox.Kits", "Toolbox.BackgroundSet"
            }, config.Tools.Select(t => t.ID));
            // HoldTools is a separate list from Tools, and its two IDs also appear in Tools.
            Assert.Equal(new[] { "Toolbox.Select", "Toolbox.Minimize" }, config.HoldTools.Select(t => t.ID));
        }

        [Fact]
        public void ToolboxSubTool_ReadsShippedGroupsWithTheirTools()
        {
            // System exercises the fallback path: nothing is saved in the user folder, so the
            // shipped copy in the data folder is read.
            ToolboxSubToolConfig config = CreateShippedService().Get<ToolboxSubToolConfig>(SettingsType.System, "ToolboxSubTool");

            Assert.Equal(new[] { "Pen", "Eraser" }, config.Tools.Select(g => g.GroupID));
            // Tools is indexed in group order, so index 0 is Pen and index 1 is Eraser.
            Assert.Equal(new[] { "Pen.Pencil", "Pen.Brush", "Pen.Highlighter" }, config.Tools[0].ToolReferences.Select(t => t.ID));
            Assert.Equal(new[] { "Eraser.Small", "Eraser.Large" }, config.Tools[1].ToolReferences.Select(t => t.ID));
        }

        [Fact]
        public void ToolboxCustom_WithoutToolsOrHoldTools_ReadsTheOtherList()
        {
            string dataFolder = Path.Combine(Path.GetTempPath(), "BelraRio.Toolbox.Tests.Minimal");
            Directory.CreateDirectory(dataFolder);
            string file = Path.Combine(dataFolder, "ToolboxCustom.xml");

            // Both cases share one file and overwrite it, each read through a new service. Here
            // only Tools is present, and HoldTools must come back empty, not null.
            File.WriteAllText(file, "<ToolboxCustomConfig><Tools><Tool ID=\"Toolbox.Pen\" /></Tools></ToolboxCustomConfig>");
            ToolboxCustomConfig config = CreateService(dataFolder).Get<ToolboxCustomConfig>(SettingsType.Application, "ToolboxCustom");
            Assert.Equal(new[] { "Toolbox.Pen" }, config.Tools.Select(t => t.ID));
            Assert.Empty(config.HoldTools);

            // This time only HoldTools is present, and Tools must come back empty.
            File.WriteAllText(file, "<ToolboxCustomConfig><HoldTools><Tool ID=\"Toolbox.Select\" /></HoldTools></ToolboxCustomConfig>");
            config = CreateService(dataFolder).Get<ToolboxCustomConfig>(SettingsType.Application, "ToolboxCustom");
            Assert.Empty(config.Tools);
            Assert.Equal(new[] { "Toolbox.Select" }, config.HoldTools.Select(t => t.ID));
        }

        [Fact]
        public void MissingFile_GivesNull()
        {
            // This folder is never created, so neither the user folder nor the data folder holds a
            // file.
            ProfileService service = CreateService(Path.Combine(Path.GetTempPath(), "BelraRio.Toolbox.Tests.NoData"));

            Assert.Null(service.Get<ToolboxCustomConfig>(SettingsType.Application, "ToolboxCustom"));
            // The System read falls through both folders and must still give null.
            Assert.Null(service.Get<ToolboxSubToolConfig>(SettingsType.System, "ToolboxSubTool"));
        }
    }
}
