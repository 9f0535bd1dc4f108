/*
 * Splits the network into nested domains. DomainAnalyzer starts at the single FinalOutput and
 * walks links upstream. Nodes reached through non-regulator links stay in the current domain,
 * while a regulator's upstream node opens a sub-domain. That sub-domain is kept as a child only if
 * it contains a regulator itself. Only Id and SubDomains are data members, so RootNode and
 * Entities are filled by decomposition, not by deserialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using FendaVia.Em2s;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Namespace = OptimizationConsts.DataContractNamespace)]
    public class ModelDomain : Entity
    {
        private const string DomainIdentifierPrefix = "DOMAIN_";

        public ModelDomain(Node rootNode)
        {
            // The id is "DOMAIN_" plus the root node's id, e.g. node "N1" gives "DOMAIN_N1".
            Id = DomainIdentifierPrefix + rootNode.Id;
            RootNode = rootNode;
            SubDomains = new Collection<ModelDomain>();
            Entities = new Collection<Entity>();
        }

        public Node RootNode { get; private set; }

        [DataMember]
        public Collection<ModelDomain> SubDomains { get; private set; }

        public Collection<Entity> Entities { get; private set; }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors, so the collections are
            // created here before members are read.
            SubDomains = new Collection<ModelDomain>();
            Entities = new Collection<Entity>();
        }

        public static ModelDomain GetRootDomain(IEnumerable<Entity> modelEntities)
        {
            var analyzer = new DomainAnalyzer(modelEntities);
            return analyzer.DecomposeInDomains();
        }

        #region Nested type: DomainAnalyzer

        private class DomainAnalyzer
        {
            private readonly List<Entity> entities;

            public DomainAnalyzer(IEnumerable<Entity> modelEntities)
            {
                // Works on its own copy, because entities are removed as they are visited.
                entities = new List<Entity>(modelEntities);
            }

            public ModelDomain DecomposeInDomains()
            {
                // Single throws unless exactly one FinalOutput exists.
                var finalOutputNode = entities.OfType<FinalOutput>().Single();

                var rootDomain = new ModelDomain(finalOutputNode);
                ProcessNode(rootDomain, finalOutputNode);

                // Anything left other than a domain was never reached upstream from the final
                // output, so decomposition fails.
                if (entities.Where(e => e.GetType() != typeof(ModelDomain)).Count() > 0)
                {
                    throw new InvalidOperationException();
                }

                return rootDomain;
            }

            private void ProcessNode(ModelDomain domain, Node node)
            {
                // The node is removed before its input links (links whose downstream is this node)
                // are gathered and removed, so no later scan collects them again.
                entities.Remove(node);
                List<Link> inputs = (from l in entities.OfType<Link>()
                                            where l.DownstreamNode == node
                                            select l).ToList();
                foreach (var input in inputs)
                {
                    entities.Remove(input);
                }

                domain.Entities.Add(node);
                domain.Entities.AddRange(inputs);
                // A link with no upstream node ends the walk along that branch.
                foreach (Link link in inputs.Where(l => l.UpstreamNode != null))
                {
                    if (link is Regulator)
                    {
                        var subDomain = new ModelDomain(link.UpstreamNode);
                        ProcessNode(subDomain, link.UpstreamNode);
                        // The regulator's upstream node is also added to the parent domain.
                        // Example: F fed by regulator R from node A, with A fed by conduit C from
                        // inlet I. The root domain then holds F, R and A. DOMAIN_A holds A, C and
                        // I, but it has no regulator and is dropped.
                        domain.Entities.Add(link.UpstreamNode);
                        if (subDomain.Entities.OfType<Regulator>().Count() > 0)
                        {
                            domain.SubDomains.Add(subDomain);
                        }
                    }
                    else
                    {
                        // A non-regulator link keeps its upstream node in the same domain.
                        ProcessNode(domain, link.UpstreamNode);
                    }
                }
            }
        }

        #endregion
    }
}
