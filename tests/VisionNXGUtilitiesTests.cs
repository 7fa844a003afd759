/*
 * Tests the plug-in by acting as its scripting engine: each test composes the plug-in's assembly
 * with this instance handed in as IMocScriptor, so ScriptGvi calls land in ScriptVIAsync here. The
 * engine's task is a TaskCompletionSource that the test completes or faults, to hold the engine
 * busy, finish it or fail it. xUnit builds a fresh instance per test, so recipe and done start new
 * each time.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NationalInstruments.GTemplateScripting;
using NationalInstruments.VisionCOMPlugin.Interfaces;
using Xunit;

namespace NationalInstruments.VisionCOMPlugin.Tests
{
    /// <summary>
    /// Gets the plug-in as its host does, from a MEF container with an engine handed in.
    /// </summary>
    public class VisionNXGUtilitiesTests : IMocScriptor
    {
        private string recipe;
        /// <summary>
        /// Never completed unless a test does so, so the engine stays busy by default.
        /// </summary>
        private readonly TaskCompletionSource done = new TaskCompletionSource();

        public Task ScriptVIAsync(string codegenRecipe)
        {
            recipe = codegenRecipe;
            return done.Task;
        }

        private IVisionNXGUtilities Compose()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(VisionNXGUtilities).Assembly));
            container.ComposeExportedValue<IMocScriptor>(this);
            return container.GetExportedValue<IVisionNXGUtilities>();
        }

        private Thread StartScriptGvi(bool waitUntilDone)
        {
            IVisionNXGUtilities utilities = Compose();
            // Runs the call on its own thread so the test can watch whether it blocks.
            var call = new Thread(() => utilities.ScriptGvi("recipe", waitUntilDone));
            call.Start();
            return call;
        }

        [Fact]
        public void ScriptGviWaitsUntilTheEngineIsDone()
        {
            Thread call = StartScriptGvi(true);
            // The call must still be blocked 200 ms in, while the engine's task is unfinished.
            Assert.False(call.Join(200));
            done.SetResult();
            call.Join();
            Assert.Equal("recipe", recipe);
        }

        [Fact]
        public void ScriptGviReportsTheEngineFailure()
        {
            // Faulted before the call, so the plug-in meets an already failed task.
            done.SetException(new Exception("no VI"));
            var error = Assert.Throws<InvalidOperationException>(() => Compose().ScriptGvi("recipe", true));
            Assert.StartsWith("Error thrown in ScriptGvi - no VI", error.Message);
        }

        [Fact]
        public void ScriptGviWithoutWaitReturnsWhileTheEngineWorks()
        {
            // done is never completed here, so returning within 5 s shows that nowait does not
            // wait on the engine.
            Assert.True(StartScriptGvi(false).Join(5000));
            Assert.Equal("recipe", recipe);
        }

        [Fact]
        public void ScriptGvi2DecodesUtf8()
        {
            done.SetResult();
            Compose().ScriptGvi2(System.Text.Encoding.UTF8.GetBytes("Größe µm"), true);
            Assert.Equal("Größe µm", recipe);
            Assert.Throws<ArgumentNullException>(() => Compose().ScriptGvi2(null, true));
        }

        [Fact]
        public void GetVersionGivesTheFileVersion()
        {
            Assembly plugin = typeof(VisionNXGUtilities).Assembly;
            Assert.Equal(plugin.GetCustomAttribute<AssemblyFileVersionAttribute>().Version, Compose().GetVersion());
        }
    }
}
