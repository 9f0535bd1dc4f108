/*
 * Builds the engine's executable graph from a repository of model entities. The repository's root
 * model domain is converted recursively: each domain gets a RegulationNode for its root, engine
 * copies of its other entities, and links resolved to engine nodes by Id. Each sub-domain is
 * attached to the single regulator in its parent whose upstream node Id matches the sub-domain's
 * root node Id. Initialize runs on each domain only after its sub-domains are attached, and
 * Entities is then flattened across all domains.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FendaVia.Em2s;
using Model = FendaVia.Influx.GlobalControl.Optimization.Model;

namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
	public class ExecutableModel : IOptimizationModel
	{
		public ExecutableModel(Model.OptimizationRepository repository, TimeSpan routingTimeStep)
		{
			RoutingTimeStep = routingTimeStep;

			InitializeModel(repository);
		}

		public TimeSpan RoutingTimeStep { get; private set; }
		public Collection<Entity> Entities { get; private set; }
		public ExecutableDomain RootDomain { get; private set; }
		/// <summary>
		/// Built on every read: root domain first, then the descendants returned by
		/// RecursiveSelect.
		/// </summary>
		public IReadOnlyList<ExecutableDomain> AllDomains
		{
			get
			{
				var result = RootDomain.SubDomains.RecursiveSelect(d => d.SubDomains).ToList();
				result.Insert(0, RootDomain);
				return result;
			}
		}

		private void InitializeModel(Model.OptimizationRepository repository)
		{
			var rootDomain = Model.ModelDomain.GetRootDomain(repository.Entities);

			RootDomain = ProcessDomain(rootDomain);
			Entities = new Collection<Entity>(RootDomain.GetAllEntities().ToList());
		}

		private ExecutableDomain ProcessDomain(Model.ModelDomain modelDomain)
		{
			// The domain root always becomes a RegulationNode, even when the model gives it as a
			// plain Node, so it carries target and delta flow series.
			var rootNode = new RegulationNode(this, modelDomain.RootNode);
			var domain = new ExecutableDomain(this, modelDomain.Id, rootNode);
			domain.Entities.Add(rootNode);

			// The root is skipped here because it was already added above.
			foreach (var entity in modelDomain.Entities.Where(e => e != modelDomain.RootNode))
			{
				var exEntity = CreateEntity(entity);
				domain.Entities.Add(exEntity);
			}

			foreach (var link in domain.Entities.OfType<Link>())
			{
				if (link.OriginalUpstreamNode != null)
				{
					// Single requires exactly one node with that Id in this same domain; an
					// endpoint that matches no node in the domain throws.
					link.UpstreamNode = domain.Entities.OfType<Node>().Single(e => e.Id == link.OriginalUpstreamNode.Id);
				}

				if (link.OriginalDownstreamNode != null)
				{
					link.DownstreamNode = domain.Entities.OfType<Node>().Single(e => e.Id == link.OriginalDownstreamNode.Id);
				}
			}

			foreach (var subModelDomain in modelDomain.SubDomains)
			{
				var subDomain = ProcessDomain(subModelDomain);

				// The parent's regulator and the sub-domain's root are separate node instances
				// that share an Id. No match, or more than one, makes Single throw.
				var regulator = domain.Entities.OfType<Regulator>().Where(r => r.UpstreamNode != null).Single(r => r.UpstreamNode.Id == subDomain.RootNode.Id);
				regulator.SubDomain = subDomain;

				domain.SubDomains.Add(subDomain);
			}

			domain.Initialize();

			return domain;
		}

		/// <summary>
		/// Matches exact runtime types only, so a subclass of a listed model type falls through to
		/// NotSupportedException.
		/// </summary>
		private Entity CreateEntity(Model.Entity modelEntity)
		{
			if (modelEntity.GetType() == typeof(Model.Conduit))
				return new Conduit(this, (Model.Conduit)modelEntity);
			if (modelEntity.GetType() == typeof(Model.GateRegulator))
				return new GateRegulator(this, (Model.GateRegulator)modelEntity);
			if (modelEntity.GetType() == typeof(Model.PumpRegulator))
				return new PumpRegulator(this, (Model.PumpRegulator)modelEntity);
			if (modelEntity.GetType() == typeof(Model.UnmanagedGate))
				return new UnmanagedGate(this, (Model.UnmanagedGate)modelEntity);
			if (modelEntity.GetType() == typeof(Model.Inlet))
				return new Inlet(this, (Model.Inlet)modelEntity);
			if (modelEntity.GetType() == typeof(Model.Node))
				return new Node(this, (Model.Node)modelEntity);

			throw new NotSupportedException(modelEntity.GetType().FullName);
		}
	}
}
