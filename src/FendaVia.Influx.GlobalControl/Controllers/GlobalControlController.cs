/*
 * Exposes two HTTP endpoints under api/globalcontrol, and both load a GlobalControlState from the
 * entity store by the Guid parsed from objectId. The GET returns that state's available
 * strategies, plus whether the caller holds the global control manager permission on the area's
 * children. The POST turns its request body into exactly one call on the global control manager.
 * The constructor supplies all dependencies, and the controller keeps no other state between
 * requests.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using FendaVia.Em2s.BuildingBlocks;
using FendaVia.Em2s.Execution;
using FendaVia.Influx.GlobalControl.Execution;
using FendaVia.Influx.Core.Model.GlobalControl;
using Lordetro.Em2s.Application.Authorization;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Influx.Security;
using FendaVia.Influx.Security.Permissions;
using FendaVia.Em2s;
using System;
using FendaVia.Influx.Entities;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Giving access to the Global Control State
/// </summary>
[Route("api/globalcontrol")]
[NewtonsoftJsonConvention]
[ApiExplorerSettings(GroupName = "UrbanDrainage")]
public class GlobalControlController : ControllerBase
{
    private readonly IEntityStore entityStore;
    private readonly IGlobalControlStateManager globalControlManager;
    private readonly IAuthorizationChecker authorizationChecker;
    private readonly IHierarchyService hierarchyService;

    /// <summary>
    /// Constructor
    /// </summary>
    public GlobalControlController (IEntityStore entityStore, IGlobalControlStateManager manager, IAuthorizationChecker authorizationChecker, IHierarchyService hierarchyService)
    {
        // Only the store and the manager go through the not-null check; the authorization checker
        // and hierarchy service are stored as given.
        ValidationHelper.IsNotNull(entityStore, null);
        ValidationHelper.IsNotNull(manager, null);
        this.entityStore = entityStore;
        this.globalControlManager = manager;
        this.authorizationChecker = authorizationChecker;
        this.hierarchyService = hierarchyService;
    }

    /// <summary>
    /// Method to return the set of strategies available for a given collection system.
    /// </summary>
    /// <returns></returns>
    [HttpGet("strategies")]
    public StrategiesResult GetStrategies(string objectId)
    {
        // The id names a GlobalControlState entity, not a collection system, and it must parse as
        // a Guid.
        var globalControlStateId = objectId.ParseGuidId(nameof(objectId));
        var globalControlState = this.entityStore.GetEntity<GlobalControlState>(globalControlStateId);
        // EnableChangeStrategy only tells the client whether to offer a change; ChangeStrategy is
        // gated separately by its Grant attribute.
        return new StrategiesResult()
        {
            Strategies = globalControlState.AvailableStrategies.ToList(),
            EnableChangeStrategy = this.authorizationChecker.HasPermissionOnAreaChildren(hierarchyService, globalControlStateId, InfluxHierarchicalPermissions.GlobalControlManager)
        };
    }

    /// <summary>
    /// Method to change the current management strategy.
    /// </summary>
    /// <returns></returns>
    [HttpPost("changeStrategy")]
    [Grant("GlobalControlManager")]
    public void ChangeStrategy(string objectId, [FromBody] ChangeStrategyQuery query)
    {
        var globalControlStateId = objectId.ParseGuidId(nameof(objectId));
        var globalControlState = this.entityStore.GetEntity<GlobalControlState>(globalControlStateId);


        // SystemStatus false turns control off whatever the other fields hold, and AutomaticSwitch
        // only matters when the system is on. StrategyCode is read only in the last branch.
        // Example: SystemStatus true, AutomaticSwitch false and StrategyCode 3 saves strategy 3 as
        // the user strategy.
        if (!query.SystemStatus)
            this.globalControlManager.TurnOffGlobalControl(globalControlState);
        else if (query.AutomaticSwitch)
            this.globalControlManager.TurnOnAutomaticSwitch(globalControlState);
        else
            this.globalControlManager.SaveUserStrategy(globalControlState, query.StrategyCode);
    }
}
