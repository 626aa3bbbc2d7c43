/*
 * Energy wheel that updates its fill and number. Once Init has supplied a map view, it also spawns
 * a pooled floating number showing each change in energy.
 */
using UnityEngine;
using TMPro;

public class MapUIEnergyWheel : MonoBehaviour 
{
    public EnergyWheelEnergyFillRenderer energyFillRenderer;
    public TextMeshPro textRenderer;
    RMView mapView;

    public void Init(RMView mapView)
    {
        this.mapView = mapView;
    }

    public void SetEnergy(int energy)
    {
        // The difference is taken before the renderer updates; for example, going from 3 to 5
        // passes 2 to the floating number.
        int deltaEnergy = energy - energyFillRenderer.currentEnergy;
        
        if (mapView != null && deltaEnergy != 0)
        {
            GameObject floatNumberObject = mapView.model.poolManager.retrievePoolInstance("FloatNumber_UI").gameObject;
            // The number starts 50 units above the wheel at z -10, then is parented to the scene
            // UI view.
            floatNumberObject.transform.position = transform.position.AddY(50).SetZ(-10);
            floatNumberObject.transform.SetParent(mapView.sceneUIView.transform);
            FloatNumber floatNumber = floatNumberObject.GetComponent<FloatNumber>();
            floatNumber.Init(deltaEnergy);
        }
        
        energyFillRenderer.SetEnergy(energy);
        textRenderer.text = energy.ToString();
    }
    
    public void setSpendEnergy(int spendEnergy)
    {
        // Only the fill renderer receives the energy to spend; the text keeps showing the current
        // energy.
        energyFillRenderer.SetSpendEnergy(spendEnergy);
    }

}
