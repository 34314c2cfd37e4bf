/*
 * Tests the add-in's verb errors and its resources. ChangeDrawToolVerb, created by reflection,
 * must throw InvalidOperationException with the resource's message from both IsRuning and Execute
 * when its argument is invalid. A second test reads SR's resource base name by reflection and
 * checks that the embedded resources hold that same message under that name.
 */
using System;
using System.Reflection;
using System.Resources;
using BelraRio.Framework;
using Xunit;

namespace BelraRio.Toolbox.Tests
{
    /// <summary>
    /// A test that runs only where PresentationFramework loads (.NET Framework on Windows): under Mono,
    /// SR's ResourceManager reads the add-in's assembly attributes and fails on ThemeInfo.
    /// </summary>
    internal sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            // The Mono.Runtime type exists only under Mono. Setting Skip makes xUnit report the
            // test as skipped instead of running it.
            if (Type.GetType("Mono.Runtime") != null)
            {
                this.Skip = "SR needs PresentationFramework, which Mono lacks.";
            }
        }
    }

    public class VerbTests
    {
        /// <summary>
        /// The exact text expected for Error.InvalidArgument, used both as the formatted exception
        /// message and as the raw resource string.
        /// </summary>
        private const string InvalidArgument = "The argument of the verb {0} is not valid.";

        [WpfFact]
        public void ChangeDrawTool_WithoutGroupAndTool_ThrowsTheResourceMessage()
        {
            // The verb's ID is ChangeDrawTool, and that is the value the message is formatted
            // with.
            object verb = AddIn.Create("ChangeDrawToolVerb", new VerbID("Toolbox", "ChangeDrawTool"));

            foreach (string method in new[] { "IsRuning", "Execute" })
            {
                // Both a null argument and a group with no tool ("Pen") must be rejected.
                foreach (string arg in new[] { null, "Pen" })
                {
                    // A method called by reflection wraps its exception in
                    // TargetInvocationException, so the verb's own exception is checked as the
                    // inner one.
                    TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => AddIn.Call(verb, method, arg));
                    Assert.IsType<InvalidOperationException>(e.InnerException);
                    Assert.Equal(string.Format(InvalidArgument, "ChangeDrawTool"), e.InnerException.Message);
                }
            }
        }

        [Fact]
        public void Resources_StandUnderTheNameSRReads()
        {
            Assembly assembly = typeof(IToolboxCustomService).Assembly;
            // BaseName is a private static field of SR, read here so the test looks up the same
            // resource name SR uses.
            FieldInfo baseName = assembly.GetType("BelraRio.Toolbox.SR").GetField("BaseName", BindingFlags.NonPublic | BindingFlags.Static);

            // If the name built from BaseName plus ".resources" matches no embedded resource, the
            // stream is null and the ResourceSet cannot be built, so the test fails here.
            using (ResourceSet resources = new ResourceSet(assembly.GetManifestResourceStream(baseName.GetValue(null) + ".resources")))
            {
                Assert.Equal(InvalidArgument, resources.GetString("Error.InvalidArgument"));
            }
        }
    }
}
