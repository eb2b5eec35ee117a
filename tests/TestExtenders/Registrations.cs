using System.Collections.Generic;
using Api;

namespace TestExtenders
{
    /// <summary>
    /// What the registrations were called for, in order, and how the stubborn one answers Init.
    /// </summary>
    public static class Journal
    {
        public static readonly List<string> Calls = new List<string>();

        public static ExtenderRegistration.Error StubbornAnswer = ExtenderRegistration.Error.OK;
    }

    /// <summary>
    /// Loaded first, but depends on what Renderer publishes.
    /// </summary>
    public class Editor : ExtenderRegistration
    {
        public override Error GetDependencies(out string[] depending, out string[] publishing)
        {
            depending = new[] { "Renderer" };
            publishing = new[] { "Editor" };
            return Error.OK;
        }

        public override Error Init() { Journal.Calls.Add("Init Editor"); return Error.OK; }
        public override Error PostInit() { Journal.Calls.Add("PostInit Editor"); return Error.OK; }
        public override Error ShutDown() { Journal.Calls.Add("ShutDown Editor"); return Error.OK; }
    }

    public class Renderer : ExtenderRegistration
    {
        public override Error GetDependencies(out string[] depending, out string[] publishing)
        {
            depending = null;
            publishing = new[] { "Renderer" };
            return Error.OK;
        }

        public override Error Init() { Journal.Calls.Add("Init Renderer"); return Error.OK; }
        public override Error PostInit() { Journal.Calls.Add("PostInit Renderer"); return Error.OK; }
        public override Error ShutDown() { Journal.Calls.Add("ShutDown Renderer"); return Error.OK; }
    }

    /// <summary>
    /// Keeps the default dependencies; answers every Init with StubbornAnswer.
    /// </summary>
    public class Stubborn : ExtenderRegistration
    {
        public override Error Init() { return Journal.StubbornAnswer; }
        public override Error PostInit() { Journal.Calls.Add("PostInit Stubborn"); return Error.OK; }
    }
}
