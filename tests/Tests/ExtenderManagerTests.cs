/*
 * Drives ExtenderManager against the TestExtenders assembly, whose registrations log their calls
 * to the static Journal: Editor depends on what Renderer publishes, and Stubborn's Init answer is
 * chosen per test. The tests check start and stop order, that Folder and Pattern lock while
 * running, how a retrying or failing Init is handled with and without partial start, and loading
 * from a copied assembly elsewhere. Because Journal is static, tests that change StubbornAnswer
 * reset it in a finally.
 */
using System;
using System.IO;
using Api;
using TestExtenders;
using Xunit;

namespace Tests
{
    public class ExtenderManagerTests
    {
        private static ExtenderManager NewManager()
        {
            Journal.Calls.Clear();
            // Clears the shared journal and limits loading to the TestExtenders assembly in the
            // test output folder.
            return new ExtenderManager { Folder = AppContext.BaseDirectory, Pattern = "TestExtenders.dll" };
        }

        [Fact]
        public void ExtendersStartInDependencyOrderAndStopInReverse()
        {
            Journal.StubbornAnswer = ExtenderRegistration.Error.OK;
            var manager = NewManager();

            Assert.Equal(ExtenderManager.Result.Ok, manager.Initialize(false));
            // Renderer's Init runs before Editor's because Editor depends on Renderer; Stubborn's
            // Init logs nothing, so only its PostInit shows.
            Assert.Equal(new[] { "Init Renderer", "Init Editor", "PostInit Editor", "PostInit Renderer", "PostInit Stubborn" }, Journal.Calls);
            // While initialized, setting Folder or Pattern throws.
            Assert.Throws<InvalidOperationException>(() => manager.Folder = "elsewhere");
            Assert.Throws<InvalidOperationException>(() => manager.Pattern = "*.dll");

            Journal.Calls.Clear();
            Assert.Equal(ExtenderManager.Result.Ok, manager.Shutdown());
            // Shutdown runs in reverse Init order; Stubborn keeps the default ShutDown and logs
            // nothing.
            Assert.Equal(new[] { "ShutDown Editor", "ShutDown Renderer" }, Journal.Calls);
            // After Shutdown the Pattern setter works again.
            manager.Pattern = "TestExtenders.dll";
        }

        [Fact]
        public void EndlessRetryFailsOrPartlyFailsAndAFailureShutsDownWhatStarted()
        {
            Journal.StubbornAnswer = ExtenderRegistration.Error.Retry;
            try
            {
                var manager = NewManager();
                // With Stubborn answering Retry forever, a full start fails.
                Assert.Equal(ExtenderManager.Result.Failed, manager.Initialize(false));
                manager.Folder = AppContext.BaseDirectory;
                // Setting Folder did not throw, and the journal shows the two started extenders
                // were shut down in reverse after the failure.
                Assert.Equal(new[] { "Init Renderer", "Init Editor", "ShutDown Editor", "ShutDown Renderer" }, Journal.Calls);

                Journal.Calls.Clear();
                // Allowing partial start gives PartlyFailed and PostInits only the extenders that
                // started.
                Assert.Equal(ExtenderManager.Result.PartlyFailed, manager.Initialize(true));
                Assert.Equal(new[] { "Init Renderer", "Init Editor", "PostInit Editor", "PostInit Renderer" }, Journal.Calls);
            }
            finally
            {
                Journal.StubbornAnswer = ExtenderRegistration.Error.OK;
            }
        }

        [Fact]
        public void FailedInitCountsAsAFailureAndGetsNoPostInit()
        {
            Journal.StubbornAnswer = ExtenderRegistration.Error.Fail;
            try
            {
                Assert.Equal(ExtenderManager.Result.Failed, NewManager().Initialize(false));
                // A Fail answer behaves like endless Retry: the partial start still PostInits
                // Editor but never Stubborn.
                Assert.Equal(ExtenderManager.Result.PartlyFailed, NewManager().Initialize(true));
                Assert.Contains("PostInit Editor", Journal.Calls);
                Assert.DoesNotContain("PostInit Stubborn", Journal.Calls);
            }
            finally
            {
                Journal.StubbornAnswer = ExtenderRegistration.Error.OK;
            }
        }

        [Fact]
        public void ExtendersLoadFromAFolderOutsideTheProgramsOwn()
        {
            Journal.StubbornAnswer = ExtenderRegistration.Error.OK;
            var folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // The copy is named 3D_Extenders.dll.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "TestExtenders.dll"), Path.Combine(folder, "3D_Extenders.dll"));
                Journal.Calls.Clear();
                // Pattern is left at its default, so that default must match 3D_Extenders.dll for
                // this start to succeed.
                var manager = new ExtenderManager { Folder = folder };

                Assert.Equal(ExtenderManager.Result.Ok, manager.Initialize(false));
                Assert.Contains("PostInit Renderer", Journal.Calls);
                manager.Shutdown();
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
