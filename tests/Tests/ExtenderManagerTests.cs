using System;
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
            return new ExtenderManager { Folder = AppContext.BaseDirectory, Pattern = "TestExtenders.dll" };
        }

        [Fact]
        public void ExtendersStartInDependencyOrderAndStopInReverse()
        {
            Journal.RetryForever = false;
            var manager = NewManager();

            Assert.Equal(ExtenderManager.Result.Ok, manager.Initialize(false));
            Assert.Equal(new[] { "Init Renderer", "Init Editor", "PostInit Editor", "PostInit Renderer" }, Journal.Calls);
            Assert.Throws<InvalidOperationException>(() => manager.Folder = "elsewhere");
            Assert.Throws<InvalidOperationException>(() => manager.Pattern = "*.dll");

            Journal.Calls.Clear();
            Assert.Equal(ExtenderManager.Result.Ok, manager.Shutdown());
            Assert.Equal(new[] { "ShutDown Editor", "ShutDown Renderer" }, Journal.Calls);
            manager.Pattern = "TestExtenders.dll";
        }

        [Fact]
        public void EndlessRetryFailsOrPartlyFails()
        {
            Journal.RetryForever = true;
            try
            {
                var manager = NewManager();
                Assert.Equal(ExtenderManager.Result.Failed, manager.Initialize(false));
                manager.Folder = AppContext.BaseDirectory;
                Assert.Empty(Journal.Calls.FindAll(call => call.StartsWith("PostInit")));

                Assert.Equal(ExtenderManager.Result.PartlyFailed, NewManager().Initialize(true));
                Assert.Contains("PostInit Editor", Journal.Calls);
            }
            finally
            {
                Journal.RetryForever = false;
            }
        }
    }
}
