/*
 * Creates one RMGuardController for each guard model, numbered from 1. When a guard's OnDied
 * fires, its model and controller are dropped from both lists. CheckIsHidden tells each remaining
 * guard whether its current hex is dark.
 */
using System;
using System.Collections.Generic;

public class RMGridGuardController
{
    private RMGridGuardModel guardModel;

    public RMGridGuardController(RMGridGuardModel guardModel)
    {
        this.guardModel = guardModel;
        this.guardControllerList = new List<RMGuardController>();
        for (int i = 0; i < guardModel.guardModelList.Count; i++)
        {
            // Numbering starts at 1, so the first guard logs as Guard 1.
            int index = i + 1;
            RMGuardController rmguardController = new RMGuardController(guardModel.guardModelList[i], index);
            this.guardControllerList.Add(rmguardController);
            rmguardController.OnDied += new Action<RMGuardController>(this.HandleOnGuardDied);
        }
    }

    public List<RMGuardController> guardControllerList { get; private set; }

    private void HandleOnGuardDied(RMGuardController guardController)
    {
        // Both lists are trimmed together, so guardModelList and guardControllerList keep holding
        // the same live guards.
        this.guardModel.guardModelList.Remove(guardController.guardModel);
        this.guardControllerList.Remove(guardController);
    }

    public void CheckIsHidden()
    {
        for (int i = 0; i < this.guardControllerList.Count; i++)
        {
            RMGuardController rmguardController = this.guardControllerList[i];
            HexData hexData = rmguardController.guardModel.gridModel.RetrieveHexData(rmguardController.guardModel.hexCoord);
            // Each guard model receives its hex's IsDark value through DispatchOnHide.
            this.guardControllerList[i].guardModel.DispatchOnHide(hexData.IsDark);
        }
    }
}
