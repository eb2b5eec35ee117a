using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Api
{
    /// <summary>
    /// Base class for all ExtenderRegistration classes.
    /// </summary>
    public class ExtenderRegistration
    {
        /// <summary>
        /// Return codes for initiation functions.
        /// </summary>
        public enum Error
        {
            /// <summary>
            /// Everything is OK.
            /// </summary>
            OK = 0,
            /// <summary>
            /// Initiation failed.
            /// </summary>
            Fail = 1,
            /// <summary>
            /// Initiation failed, but extender recommends retrying initiation.
            /// May happen on Init function, when InitSecond call needed.
            /// </summary>
            Retry = 2,
        }

        /// <summary>
        /// Overide needs to set path and names of dependig and publishing extenders. Depending extenders are necessary for this extender. Publishing extenders are provided by this extender.
        /// </summary>
        public virtual Error GetDependencies(out string[] depending, out string[] publishing)
        {
            // The default reports Fail with no dependencies. LoadExtenders ignores the returned
            // code, so a registration that keeps this default is still loaded and initialised like
            // one without dependencies.
            depending = null;
            publishing = null;

            return ExtenderRegistration.Error.Fail;
        }

        /// <summary>
        /// Overide needs to register all services provided by the Extender. 
        /// </summary>
        public virtual Error Init()
        {
            return ExtenderRegistration.Error.OK;
        }

        /// <summary>
        /// Overide is called, when all extender or those who published Extenders had their Init called.
        /// </summary>
        public virtual Error PostInit()
        {
            return ExtenderRegistration.Error.OK;
        }

        /// <summary>
        /// Overide needs unregister all services provided by the Extender.
        /// </summary>
        public virtual Error ShutDown()
        {
            return ExtenderRegistration.Error.OK;
        }
    }

    /// <summary>
    /// Helper class for initialisation of the complete system of interchangeable parts
    /// </summary>
    public class ExtenderManager
    {
        /// <summary>
        /// Type of Event occuring in Result event.
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// Extenders are loaded and initialised.
            /// </summary>
            Ok,
            /// <summary>
            /// Extenders are loaded and initialisation failed.
            /// </summary>
            Failed,
            /// <summary>
            /// There are Extenders that failed to initialise.
            /// </summary>
            PartlyFailed
        }

        /// <summary>
        /// Structure holding all needed information for Register, like name,Assembly,Initaiation states and so on.
        /// </summary>
        private class RegInfo
        {
            /// <summary>
            /// Initialisation done.
            /// </summary>
            public bool bInitDone;
            /// <summary>
            /// Initialisation should be retried.
            /// </summary>
            public bool bInitRetry;
            /// <summary>
            /// Initialisation failed; it is not tried again.
            /// </summary>
            public bool bInitFailed;
            /// <summary>
            /// Registry object.
            /// </summary>
            public ExtenderRegistration xReg;
            /// <summary>
            /// List of needed extenders.
            /// </summary>
            public string[] depends;
            /// <summary>
            /// List of extenders this extender provides.
            /// </summary>
            public string[] publish;
            /// <summary>
            /// Full path to Extender Assembly.
            /// </summary>
            public string dllName;
        }

        /// <summary>
        /// _initOrder holds indexes into _regInfo in the order Init completed. Shutdown walks it
        /// backwards, so both lists must stay in step and be cleared together.
        /// </summary>
        private List<RegInfo> _regInfo = new List<RegInfo>();
        private List<int> _initOrder = new List<int>();

        private string _extenderFolder;
        private string _extenderPattern = "3D_*.dll";
        private bool _isInitialized;
        private bool _bCustomerReleaseBuild;

        public string LoadTiming;
        public string InitTiming;
        public double LoadTime = 0;
        public double InitTime = 0;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern uint MessageBox(IntPtr hWnd, string text, string caption, uint type);

        /// <summary>
        /// Constructor. Sets the extender folder to the folder of the entry assembly or the current directory.
        /// </summary>
        public ExtenderManager()
        {
            // GetEntryAssembly is null when the process was started from unmanaged code. In that
            // case the current directory is the fallback.
            Assembly ass = Assembly.GetEntryAssembly();
            if (ass != null)
            {
                _extenderFolder = System.IO.Path.GetDirectoryName(ass.Location);
            }
            else
            {
                _extenderFolder = Directory.GetCurrentDirectory();
            }            
        }

        /// <summary>
        /// Folder where Extenders are searched for.Setable before call to Initialize.
        /// </summary>
        public string Folder
        {
            get
            {
                return _extenderFolder;
            }
            set
            {
                // Locked only between a successful Initialize and Shutdown. A failed Initialize
                // leaves Folder and Pattern settable.
                if (_isInitialized)
                {
                    throw new InvalidOperationException("Folder must be set before initialize.");
                }
                _extenderFolder = value;
            }
        }

        /// <summary>
        /// File name pattern that match Extender Assemblies. Setable before call to Initialize.
        /// </summary>
        public string Pattern
        {
            get
            {
                return _extenderPattern;
            }
            set
            {
                if (_isInitialized)
                {
                    throw new InvalidOperationException("Pattern must be set before initialize.");
                }

                _extenderPattern = value;
            }
        }

        public bool bCustomerReleaseBuild
        {
            get { return _bCustomerReleaseBuild; }
            set { _bCustomerReleaseBuild = value; }
        }

        /// <summary>
        /// Loads all Extenders, initialises them and calls their PostInit.
        /// </summary>
        /// <param name="allowPartlyFailed">If set, a partly failed initialisation still counts as initialised.</param>
        /// <returns>The result of the initialisation.</returns>
        public Result Initialize(bool allowPartlyFailed)
        {
            // Any exception from loading or PostInit ends here as Failed. A failure shuts down
            // the extenders whose Init ran and empties the lists, so nothing stays started.
            Result ret = Result.Failed;
            try
            {
                LoadExtenders();
                ret = InitExtenders(allowPartlyFailed);
                if (ret == Result.Ok || (allowPartlyFailed && ret == Result.PartlyFailed))
                {
                    // PostInit runs only after the whole Init phase, so every Init has finished
                    // before any PostInit starts.
                    PostInitExtenders();
                    _isInitialized = true;
                }
            }
            catch
            {
                ret = Result.Failed;
            }
            if (!_isInitialized)
            {
                _isInitialized = true;
                Shutdown();
            }
            return ret;
        }

        /// <summary>
        /// Clean up all Extenders. Call first all ShutDown calls in reverse order of the init calls.
        /// </summary>
        /// <returns></returns>
        public Result Shutdown()
        {
            // Without a successful Initialize nothing is left started: a failed one has already
            // shut down what it started and emptied the lists.
            if (!_isInitialized)
            {
                return Result.Ok;
            }

            // Cleared first, so a second Shutdown call returns at once, even one made from inside
            // an extender's ShutDown.
            _isInitialized = false;

            Result ret = Result.Failed;
            try
            {
                // This is the reverse of Init order, so an extender is shut down before the
                // extenders it depended on.
                for (int i = _initOrder.Count - 1; i >= 0; i--)
                {
                    // Each ShutDown is isolated. Neither an exception nor a non-OK code from one
                    // extender stops the rest.
                    try
                    {
                        _regInfo[_initOrder[i]].xReg.ShutDown();
                    }
                    catch
                    {
                    }
                }
                ret = Result.Ok;
            }
            catch
            {
            }
            // Cleared so that a later Initialize starts from empty lists instead of appending to
            // them.
            _regInfo.Clear();
            _initOrder.Clear();
            return ret;
        }

        /// <summary>
        /// Helper function for error message.
        /// </summary>
        /// <param name="msg">The error string to display.</param>
        [Conditional("DEBUG")]
        private void ErrorMessage(string msg)
        {
            // Marked Conditional("DEBUG"), so calls to this method and their argument expressions
            // exist only in builds that define DEBUG.
            ExtenderManager.MessageBox(System.IntPtr.Zero, msg, "ExtenderManager", 0);
        }

        /// <summary>
        /// Load all Extender Assemblies in to memory.
        /// </summary>
        private void LoadExtenders()
        {
            DirectoryInfo di = new DirectoryInfo(Folder);
            // Pattern may hold several masks separated by commas, each trimmed. For example,
            // "3D_*.dll, Ext*.dll" searches both. A file matching two masks is processed twice and
            // its registrations are added twice.
            string[] mPattern = Pattern.Split(',');

            foreach (string pat in mPattern)
            {
                FileInfo[] dlls = di.GetFiles(pat.Trim());
                foreach (FileInfo fi in dlls)
                {
                    try
                    {
                        // The assembly is loaded from its file in Folder.
                        Assembly a = Assembly.LoadFrom(fi.FullName);

                        Type candidate = typeof(ExtenderRegistration);
                        // Every concrete type assignable to ExtenderRegistration becomes an entry,
                        // in the order GetTypes returns them. An exception from any type abandons
                        // the rest of that assembly, but entries already added stay.
                        foreach (Type t in a.GetTypes())
                        {
                            if (candidate.IsAssignableFrom(t) && !t.IsAbstract)
                            {
                                RegInfo ri = new RegInfo();
                                ri.dllName = fi.Name;
                                ri.xReg = Activator.CreateInstance(t) as ExtenderRegistration;
                                // A null depends never makes this entry wait, and a null publish
                                // never holds back other entries.
                                ri.xReg.GetDependencies(out ri.depends, out ri.publish);
                                _regInfo.Add(ri);
                            }
                        }
                    }
                    catch
                    {
                        // ma well, its not an extender we need. so ignore it.
                    }
                }
            }
        }

        /// <summary>
        /// Initialise all loaded ExtenderRegistries.It tries to order them according to the provided dependencies.
        /// </summary>
        /// <param name="allowPartlyFailed">If set and not all extenders could be initialised, it returns PartlyFailed, else it returns Failed.</param>
        /// <returns></returns>
        private Result InitExtenders(bool allowPartlyFailed)
        {
            Result initok = Result.Ok;
            int nInitDone = 0;
            // Passes repeat. Each pass starts every pending extender whose dependencies are not
            // published by a still-pending extender. Within a pass, an extender started earlier in
            // the list already counts as done for the ones after it.
            do
            {
                int nRestart = 0;

                ExtenderRegistration.Error err;
                for (int i = 0; i < _regInfo.Count; i++)
                {
                    RegInfo ri = _regInfo[i];
                    if (ri.bInitDone || ri.bInitFailed)
                    {
                        continue;
                    }
                    // A dependency name that no extender publishes never blocks. Only names
                    // published by pending extenders cause a wait.
                    if (ri.depends != null)
                    {
                        bool bWait = false;
                        foreach (string s in ri.depends)
                        {
                            if (IsRegisterPending(s))
                            {
                                bWait = true;
                                break;
                            }
                        }
                        if (bWait)
                        {
                            continue;
                        }
                    }
                    try
                    {

                        err = ri.xReg.Init();
                    }
                    catch
                    {
                        err = ExtenderRegistration.Error.Fail;
                    }
                    // Only OK marks an extender done and adds its index to the init order, so it
                    // later gets PostInit and ShutDown. Retry leaves it pending; Fail and an
                    // exception leave it failed, so what it publishes stays pending too.
                    if (err == ExtenderRegistration.Error.OK)
                    {
                        ri.bInitDone = true;
                        nRestart++;
                        nInitDone++;
                        _initOrder.Add(i);
                    }
                    else if (err == ExtenderRegistration.Error.Retry)
                    {
                        ri.bInitRetry = true;
                    }
                    else
                    {
                        ri.bInitFailed = true;
                    }
                }
                // If no extender started in this pass, further passes would change nothing. A
                // Retry extender is retried only if another extender completed in the same pass.
                // Example: A at index 0 depends on "X", published by B at index 1. Pass 1 skips A
                // and starts B, pass 2 starts A, and the init order is 1, 0.
                if (nRestart == 0)
                {
                    break;
                }
            } while (nInitDone < _regInfo.Count);

            // With no extenders loaded, the single pass starts nothing and 0 equals 0, so the
            // result is Ok.
            bool bok = nInitDone == _regInfo.Count;
            if (!bok)
            {
                if (allowPartlyFailed)
                {
                    initok = Result.PartlyFailed;
                }
                else
                {
                    initok = Result.Failed;
                }
            }
            return initok;
        }

        /// <summary>
        /// Calls PostInit on all initialised extenders in load order.
        /// </summary>
        private void PostInitExtenders()
        {
            // This runs in load order, not Init order. An exception from one PostInit stops the
            // remaining ones and reaches the catch in Initialize.
            for (int i = 0; i < _regInfo.Count; i++)
            {
                RegInfo ri = _regInfo[i];
                if (ri.bInitDone)
                {
                    ri.xReg.PostInit();
                }
            }
        }

        /// <summary>
        /// Checks if an extender is published by an extender that is not yet initialised.
        /// </summary>
        /// <param name="val">The name of the extender to be checked.</param>
        /// <returns>Whether extender is pending.</returns>
        private bool IsRegisterPending(string val)
        {
            for (int i = 0; i < _regInfo.Count; i++)
            {
                RegInfo ri = _regInfo[i];
                if (!ri.bInitDone && ri.publish != null)
                {
                    foreach (string s in ri.publish)
                    {
                        // Names are compared with ordinal, case-sensitive equality.
                        if (s == val)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void EMMessResult(double Time, string Details, object Name)
        {
            string act = Name as string;
            switch (act)
            {
                case "Load":
                    LoadTiming = Details;
                    LoadTime = Time;
                    break;
                case "Init":
                    InitTiming = Details;
                    InitTime = Time;
                    break;
            }
        }
    }
}
