/*
 * Abstract base of the serialized optimization model. Every entity has an Id and shares one list
 * of known concrete types for polymorphic serialization. It also offers two hooks: GetDependencies
 * lists referenced entities for checking, and OnModelLoaded is called after loading to rebuild
 * references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Name = "Entity", Namespace = OptimizationConsts.DataContractNamespace)]
    [KnownType("get_KnownTypes")]
    [DebuggerDisplay("{Id}")]
    public abstract class Entity
    {
        /// <summary>
        /// KnownType("get_KnownTypes") names this property's getter, so any new concrete entity
        /// type must be added here to be read or written as an Entity.
        /// </summary>
        public static Type[] KnownTypes => new[]
                                           {
                                               typeof(ModelDomain),
                                               typeof(Node), typeof(Inlet), typeof(FinalOutput),
                                               typeof(Conduit), typeof(GateRegulator),
                                               typeof(PumpRegulator), typeof(UnmanagedGate),
                                           };

        [DataMember]
        public string Id { get; set; }

        public virtual IEnumerable<Entity> GetDependencies()
        {
            // The base yields a single null, which the repository's dependency check skips.
            yield return null;
        }

        public virtual void OnModelLoaded(OptimizationRepository model)
        {
        }
    }
}
