/*
 * Holds the flat list of model entities and converts it to and from data contract XML text.
 * Serialize first checks that every referenced entity is in the list and that no node has more
 * than one outgoing link. It then replaces the domain tree in the list, rejects duplicate ids and
 * writes. Deserialize reads with Entity.KnownTypes, then runs OnModelLoaded on every entity so
 * links resolve node ids to instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using FendaVia.Em2s;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Namespace = OptimizationConsts.DataContractNamespace)]
    public class OptimizationRepository
    {
        [DataMember(Name = "Entities")]
        private List<Entity> entities = new List<Entity>();

        public List<Entity> Entities => entities;

        public static OptimizationRepository Deserialize(string content)
        {
            // Known types are needed because the list is declared with the abstract Entity type.
            var serializer = new DataContractSerializer(typeof(OptimizationRepository), Entity.KnownTypes);
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(content)))
            {
                var repository = (OptimizationRepository) serializer.ReadObject(ms);
                // References are resolved only after the whole list is read, since a link can come
                // before the nodes it points to.
                repository.OnModelLoaded();
                return repository;
            }
        }

        public string Serialize()
        {
            // Check
            CheckDependencies(this.entities);
            CheckNetworkStructure();
            // DetectDomains changes the entity list itself: old ModelDomain entries are replaced
            // by a fresh root domain, and this stays in effect even if the duplicate-id check
            // below throws.
            DetectDomains();

            if (GetEntitiesWithDuplicateId().Count() > 0)
            {
                throw new InvalidOperationException(OptimizationResources.EntitiesWithDuplicateNames);
            }

            var serializer = new DataContractSerializer(typeof(OptimizationRepository));
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, this);
                ms.Position = 0;
                // ToArray returns the whole stream content, whatever Position is set to.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public void AddEntity(Entity entity)
        {
            // Only entities without an id get one; an explicit id is kept even if another entity
            // has it, and Serialize then rejects the repository.
            if (string.IsNullOrEmpty(entity.Id))
            {
                AutoAssignIdentifier(entity);
            }

            this.entities.Add(entity);
        }

        public void AddEntity(params Entity[] entities)
        {
            entities.ForEach(e => AddEntity(e));
        }

        public void RemoveEntity(Entity entity)
        {
            this.entities.Remove(entity);
        }

        public void AutoAssignIdentifier(Entity entity)
        {
            string typeName = entity.GetType().Name;
            for (int i = 1; i<100000;i++)
            {
                // A Conduit, for example, gets "CONDUIT_00001" or the first free number up to
                // 99999, compared case-insensitively; if all are taken, Id stays unset.
                string identifier = $"{typeName}_{i:00000}".ToUpper();

                var existingEntity = entities.FirstOrDefault(e => e.Id != null && e.Id.Equals(identifier, StringComparison.OrdinalIgnoreCase));
                if (existingEntity == null)
                {
                    entity.Id = identifier;
                    return;
                }
            }
        }

        public IEnumerable<Entity> GetEntitiesWithDuplicateId()
        {
            // Groups entities by Id and returns every member of each group with more than one
            // entity, so two entities sharing "N1" both appear; null ids form one group too.
            return (from e in Entities
                    group e by e.Id into g
                    select new
                           {
                               Identifier = g.Key,
                               Count = g.Count(),
                               Entities = g.ToList(),
                           }
                        into g
                    where g.Count > 1
                    from e in g.Entities
                    select e).ToList();
        }

        private void CheckDependencies(IEnumerable<Entity> dependencies)
        {
            // Walks GetDependencies recursively, skipping nulls such as the base Entity's single
            // null; any referenced entity missing from Entities throws.
            foreach (Entity dependency in dependencies.Where(e => e != null))
            {
                if (!Entities.Contains(dependency))
                {
                    throw new InvalidOperationException();
                }

                CheckDependencies(dependency.GetDependencies());
            }
        }

        private void DetectDomains()
        {
            // ToList takes a snapshot, so the entity list can be changed during the loop.
            foreach (var existingDomain in entities.OfType<ModelDomain>().ToList())
            {
                entities.Remove(existingDomain);
            }

            var rootDomain = ModelDomain.GetRootDomain(this.entities);
            entities.Add(rootDomain);
        }

        private void CheckNetworkStructure()
        {
            // Check that nodes have only one output
            foreach (Node node in entities.OfType<Node>())
            {
                // Counts the links whose UpstreamNode is this node; more than one throws, with the
                // node id in the message.
                int outputCount = (from l in entities.OfType<Link>()
                                          where l.UpstreamNode == node
                                          select l).ToList().Count;
                if (outputCount > 1)
                {
                    throw new InvalidOperationException(StringHelper.FormatCurrentCulture(OptimizationResources.NodeCantHaveMoreThanOneOutput, node.Id));
                }
            }
        }

        private void OnModelLoaded()
        {
            foreach (Entity entity in entities)
            {
                entity.OnModelLoaded(this);
            }
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips field initializers, so the list is created here before entries
            // are read.
            entities = new List<Entity>();
        }
    }
}
