using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// Holds one instance of every <see cref="ITarget"/> found in the assemblies loaded into it:
    /// the controller's own assembly first, then the executable's folder and the assemblies the
    /// preferences list.
    /// </summary>
    public class TargetCatalog
    {
        #region Member variables
        private static readonly ILog log = LogManager.GetLogger("TargetCatalog");
        private List<ITarget> _targets = new List<ITarget>();
        private int _nEmbeddedMark;
        #endregion

        #region constructor
        public TargetCatalog()
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// The targets loaded so far, in loading order.
        /// </summary>
        public ITarget[] LoadedTargets
        {
            get { return _targets.ToArray(); }
        }

        /// <summary>
        /// The number of targets that came from the controller's own assembly; the targets from
        /// this index onward were loaded from outside it.
        /// </summary>
        public int EmbeddedMark
        {
            get { return _nEmbeddedMark; }
            set { _nEmbeddedMark = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates and adds one instance of each public, concrete ITarget type in the assembly
        /// that has a parameterless constructor.
        /// </summary>
        /// <param name="asm">The assembly to search</param>
        public void LoadTargetsInAssembly(Assembly asm)
        {
            foreach (Type t in asm.GetExportedTypes())
            {
                if (t.IsClass && !t.IsAbstract && typeof(ITarget).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    _targets.Add((ITarget)Activator.CreateInstance(t));
                }
            }
        }

        /// <summary>
        /// Loads the assembly file and adds its targets.
        /// </summary>
        /// <param name="path">The path of the assembly file</param>
        public void LoadTargetsInAssembly(string path)
        {
            LoadTargetsInAssembly(Assembly.LoadFrom(path));
        }

        /// <summary>
        /// Adds the targets of every assembly in the executable's folder other than the
        /// controller's own. Files that are not loadable .NET assemblies are skipped.
        /// </summary>
        public void LoadLocalTargets()
        {
            string own = Path.GetFullPath(Assembly.GetExecutingAssembly().Location);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                if (string.Equals(Path.GetFullPath(file), own, StringComparison.OrdinalIgnoreCase))
                    continue;
                try
                {
                    LoadTargetsInAssembly(file);
                }
                catch (Exception ex)
                {
                    if (ex is BadImageFormatException || ex is FileLoadException || ex is ReflectionTypeLoadException || ex is TypeLoadException || ex is FileNotFoundException)
                        log.InfoFormat("No targets loaded from {0}: {1}", file, ex.Message);
                    else
                        throw;
                }
            }
        }
        #endregion
    }
}
