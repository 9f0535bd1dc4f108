/*
 * Abstract directed link from an upstream node to a downstream node. Node references are stored as
 * ids only. OnSerializing copies the ids into private fields before writing, and OnModelLoaded
 * resolves them back to Node instances from the repository after reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl.Optimization.Model
{
    [DataContract(Name = "Link", Namespace = OptimizationConsts.DataContractNamespace)]
    public abstract class Link : Entity
    {
        [DataMember(Name = "UpstreamNode")] private string upstreamNodeId;

        [DataMember(Name = "DownstreamNode")] private string downstreamNodeId;

        public Node UpstreamNode { get; set; }

        public Node DownstreamNode { get; set; }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // A missing node is written as an empty id, which OnModelLoaded treats as "no node"
            // and leaves unset.
            upstreamNodeId = UpstreamNode != null ? UpstreamNode.Id : string.Empty;
            downstreamNodeId = DownstreamNode != null ? DownstreamNode.Id : string.Empty;
        }

        public override IEnumerable<Entity> GetDependencies()
        {
            yield return UpstreamNode;
            yield return DownstreamNode;
        }

        public override void OnModelLoaded(OptimizationRepository model)
        {
            base.OnModelLoaded(model);

            // An id that matches no Node throws, with the missing id as the message;
            // SingleOrDefault also throws if two nodes share the id.
            if (!string.IsNullOrEmpty(upstreamNodeId))
            {
                UpstreamNode = model.Entities.OfType<Node>().SingleOrDefault(e => e.Id == upstreamNodeId);
                if (UpstreamNode == null)
                {
                    throw new InvalidOperationException(upstreamNodeId);
                }
            }

            if (!string.IsNullOrEmpty(downstreamNodeId))
            {
                DownstreamNode = model.Entities.OfType<Node>().SingleOrDefault(e => e.Id == downstreamNodeId);
                if (DownstreamNode == null)
                {
                    throw new InvalidOperationException(downstreamNodeId);
                }
            }
        }
    }
}
