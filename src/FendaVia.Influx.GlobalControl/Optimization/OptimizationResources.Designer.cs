namespace FendaVia.Influx.GlobalControl.Optimization {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OptimizationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OptimizationResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FendaVia.Influx.GlobalControl.Optimization.OptimizationResources", typeof(OptimizationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à End solving problem of domain {0}.
        /// </summary>
        internal static string EndSolveProblemOfDomain {
            get {
                return ResourceManager.GetString("EndSolveProblemOfDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Should not be here.
        /// </summary>
        internal static string EntitiesWithDuplicateNames {
            get {
                return ResourceManager.GetString("EntitiesWithDuplicateNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adding {0} . T = {2} {1}m3/s -&gt; A = {3}.
        /// </summary>
        internal static string InitialStateAddingFlow {
            get {
                return ResourceManager.GetString("InitialStateAddingFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Removing {0} . T = {1} {2}m3/s -&gt; A = {3}.
        /// </summary>
        internal static string InitialStateRemovingFlow {
            get {
                return ResourceManager.GetString("InitialStateRemovingFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compute percision for ratios of optimizations must be 0 or higher..
        /// </summary>
        internal static string InvalidComputePrecision {
            get {
                return ResourceManager.GetString("InvalidComputePrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numerical solving in progress ... [{0}]  M/M Error = {1:0.00}%  {0} {2} {3}.
        /// </summary>
        internal static string IterationTraceText {
            get {
                return ResourceManager.GetString("IterationTraceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Node &quot;{0}&quot; cannot have more than one output.
        /// </summary>
        internal static string NodeCantHaveMoreThanOneOutput {
            get {
                return ResourceManager.GetString("NodeCantHaveMoreThanOneOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A ratio must be a number between 0 and 2..
        /// </summary>
        internal static string RatioMustBeBetweenZeroAndTwo {
            get {
                return ResourceManager.GetString("RatioMustBeBetweenZeroAndTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Solving problem of domain {0}.
        /// </summary>
        internal static string StartSolveProblemOfDomain {
            get {
                return ResourceManager.GetString("StartSolveProblemOfDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Time.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
    }
}
