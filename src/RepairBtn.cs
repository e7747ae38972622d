/*
 * Fully repairs the player car's vehicle damage on a button press.
 */
using UnityEngine;

public class RepairBtn : BaseUIButtonScript{
    
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData){
        GameHud.Instance.playercar.currentSkin.GetComponent<BRIDAVEX.VehicleDamage>().Repair();
    }
}
